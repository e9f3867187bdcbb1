/*
 * Sends Unity WWW POST requests from coroutines for version checks, a version list, account and
 * e-mail registration, purchase logging and file downloads. Each public request method builds a
 * WWWForm body, sets mRetryCount to 0 and starts Access. Access waits on TimeOutWWW, retries a
 * failed request after a 10 second pause, and passes a successful WWW to the matching private
 * receive method. The receive methods write the reply into static fields,
 * CSBaseParam.mUserConfigInfo, the saved user config file, message boxes or local files.
 * mRetryCount is one instance field, so requests running at the same time on one component share
 * and reset one retry count.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CSCommunication : MonoBehaviour
{
	/// <summary>
	/// Retries allowed after the first failure. Access increments mRetryCount and gives up only
	/// when it is greater than this, so the request is abandoned on the fourth failure in a row.
	/// </summary>
	const Int32 Retry_Count = 3;
	const string WEB_USER_REGISTRATE_UY = "YOUR_USER_REGISTRATE_UY";
	const string USERCONFIG_FILE = "DataFile/User/UserConfigInfo_txt.bytes";
	const string CIPHER_KEY = "VOCADOLCHRONICLE-local-key-12345";
	const string CIPHER_IV = "VOCADOLCHRONICLE-local-iv-123456";
	const string USER_REGIST_URL = "https://user.example/usr/aiOp.php";
	/// <summary>
	/// Item granted once, when UserEmailRegistrationReceive gets status 12.
	/// </summary>
	public const Int32 USER_REGIST_ITEM_ID = 12136;

	/// <summary>
	/// Failures in a row for the current request. Every request method sets it to 0 before starting
	/// Access, and Access sets it to 0 again after a success.
	/// </summary>
	Int32 mRetryCount = 0;
	/// <summary>
	/// Version string from the last version-check reply. It is cleared before each check, so it
	/// stays empty until a reply arrives, or if the reply has no ver field.
	/// </summary>
	public static string mMostNewVersion;

	/// <summary>
	/// Set when a tap starts an e-mail request and cleared when a status 1 or 2 reply opens the
	/// next box, so repeated taps start only one request.
	/// </summary>
	bool mUserEmailRegistrationButtonFlag = false;	//ユーザーメールアドレス登録ボタンタップフラグ

	/// <summary>
	/// Set by DownLoadRequest and read by DownLoadReceive, so these fields describe one download at
	/// a time; a second call before the reply replaces them.
	/// </summary>
	public string mFileFullPath;	//ファイルフルパス
	public string mFilePath;		//ファイルパス

	/// <summary>
	/// Replaced by a new list on every version-list reply.
	/// </summary>
	public static List<string> mVersionInfoText = new List<string>();	//バージョン情報リスト

	public static string ReceiveText {
		get;
		set;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	void Start ()
	{
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update ()
	{
		
	}

	/// <summary>
	/// コルーチン
	/// </summary>
	/// <param name="url">指定URL</param>
	/// <param name="rawData">送信データ</param>
	/// <param name="headers">ヘッダ</param>
	/// <param name="callBack">コールバック</param>
	IEnumerator Access (string url, byte[] rawData, Dictionary<string, string> headers, Action<WWW> callBack)
	{
		// Passing rawData makes WWW send a POST, and the request starts as soon as the object is
		// constructed.
		WWW url_object = new WWW (url, rawData, headers );
		WWWForm form = new WWWForm ();
		// 10000 is in milliseconds, which TimeOutWWW turns into 10 seconds. The timeout runs on
		// the main camera object's CSCommunication component and sets that component's flag.
		yield return StartCoroutine ( CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication> ().TimeOutWWW ( url_object, 10000 ) );
		
		if ( mTimeOutFlag || url_object.error != null ) {
			mRetryCount++;
			// Trace with Retry_Count 3: failures one to three show Retry:1/3 to 3/3 and retry. The
			// fourth failure makes the count 4, which is greater than 3, so the app quits.
			if ( mRetryCount > Retry_Count ) {
				CSTextGameObject.UpdateText ( CSVocadol.mProgressTextGameObjectInfo, "サーバに接続できません。(通信エラー:00)" );
				yield return new WaitForSeconds ( 10.0f );
				CSTextGameObject.UpdateText ( CSVocadol.mProgressTextGameObjectInfo, "アプリを終了します。" );
				yield return new WaitForSeconds ( 10.0f );
				Application.Quit ();
				// The exception ends the coroutine after the quit request and carries the WWW
				// error text.
				throw new Exception ( "通信エラー:" + url_object.error );
			}

			CSTextGameObject.UpdateText ( CSVocadol.mProgressTextGameObjectInfo, "通信エラー（Retry:" + mRetryCount + "/" + Retry_Count + "）" );
			yield return new WaitForSeconds ( 10.0f );
			// A retry nests a new Access call with the same arguments. The yield break keeps this
			// level from also running the callback, so only the innermost successful call runs it.
			yield return StartCoroutine ( Access ( url, rawData, headers, callBack ) );
			yield break;
		}

		// Both are reset so the next request starts with no leftover timeout or failure count.
		mTimeOutFlag = false;
		mRetryCount = 0;

		if ( callBack != null ) {
			callBack ( url_object );
		}
	}

	public Boolean mTimeOutFlag{
		get;
		set;
	}

	/// <summary>
	/// Polls once per frame until the WWW is done. Time.time is scaled game time, so the allowed
	/// wait follows Time.timeScale. When time runs out, the flag is set and waiting stops while the
	/// request is still unfinished.
	/// </summary>
	public IEnumerator TimeOutWWW ( WWW www, float timeout ) {
		float requestTime = Time.time;
		// Clearing first means a timeout from an earlier request is not counted against this one.
		mTimeOutFlag = false;
		while ( !www.isDone ){
			if ( ( Time.time - requestTime ) < timeout/1000.0f ) {
				yield return null;
			} else {
				mTimeOutFlag = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// 送信.
	/// </summary>
	/// <param name="url">指定URL</param>
	public void Send (string url)
	{
		WWWForm form = new WWWForm ();
		Dictionary<string, string>	headers = form.headers;
		// The empty field gives the form a body, so Access sends a POST even though this request
		// needs no data.
		form.AddField (string.Empty, string.Empty);
		byte[] rawData = form.data;
		mRetryCount = 0;

		StartCoroutine (Access (url, rawData, headers, Receive));
	}

	/// <summary>
	/// 受信
	/// </summary>
	/// <param name="www">受信リクエスト</param>
	private void Receive (WWW www)
	{
	}

	/// <summary>
	/// コルーチン：ダウンロードバージョンチェック
	/// </summary>
	/// <param name="url">指定URL</param>
	public IEnumerator DownlLoadVersionRequest (string url)
	{
		WWWForm form = new WWWForm ();
		Dictionary<string, string> headers = form.headers;
		form.AddField (string.Empty, string.Empty);
		byte[] rawData = form.data;
		// Cleared before the request so callers can tell when no version was received.
		mMostNewVersion = string.Empty;
		mRetryCount = 0;
		// Waits for Access and all its retries, so a caller yielding on this coroutine resumes
		// after DownlLoadVersionReceive has run.
		yield return StartCoroutine (Access (url, rawData, headers, DownlLoadVersionReceive));
		
	}

	/// <summary>
	/// 受信
	/// </summary>
	/// <param name="www">受信リクエスト</param>
	private void DownlLoadVersionReceive (WWW www)
	{
		JSONObject jsonObj = new JSONObject(www.text);
		
		string mostNewVersion = string.Empty;
		string versionUpLink  = string.Empty;
		
		// A missing field leaves the value as an empty string.
		if ( jsonObj.GetField("ver") != null ) {
			mostNewVersion = jsonObj.GetField("ver").str;
		}
		
		if ( jsonObj.GetField("update") != null ) {
			versionUpLink = jsonObj.GetField("update").str;
		}
		
		mMostNewVersion = mostNewVersion;

		// Only the first two dot-separated parts are compared. Server 1.3 with app 1.2 asks for an
		// update, server 2.0 with app 1.9 asks for an update, and server 1.2 with app 1.2.5
		// returns here.
		String[] mostNewVersionSplit = mostNewVersion.Split('.');
		String[] nowVersionSplit = Application.version.Split('.');

		if ( Int32.Parse(mostNewVersionSplit[0]) < Int32.Parse(nowVersionSplit[0]) )
		{
			return;
		} else if ( Int32.Parse(mostNewVersionSplit[0]) == Int32.Parse(nowVersionSplit[0]) && Int32.Parse(mostNewVersionSplit[1]) <= Int32.Parse(nowVersionSplit[1]) )
		{
			return;
		}
		
		//システムメッセージにバージョン情報を更新する為のメッセージを表示する
		CSTextGameObject.UpdateText ( CSVocadol.mProgressTextGameObjectInfo, "アプリケーションを最新のものへ更新してください" );
		
		//ゲーム終了
		throw new Exception ( "より新しいアプリケーションがある" );
	}
	
	/// <summary>
	/// コルーチン：ダウンロードバージョンリストチェック
	/// </summary>
	/// <param name="url">指定URL</param>
	public IEnumerator DownlLoadVersionListRequest (string url)
	{
		WWWForm form = new WWWForm ();
		Dictionary<string, string> headers = form.headers;
		form.AddField (string.Empty, string.Empty);
		byte[] rawData = form.data;
		mRetryCount = 0;
		yield return StartCoroutine (Access (url, rawData, headers, DownlLoadVersionListReceive));
		
	}

	/// <summary>
	/// Keeps every line of the reply except comment lines and blank lines, in order.
	/// </summary>
	private void DownlLoadVersionListReceive (WWW www)
	{
		// The list is replaced before the null check, so a reply with no bytes leaves it empty.
		mVersionInfoText = new List<string>();

		if ( www.bytes == null ) {
			return;
		}
		
		string[] splitChar = new string[1];
		splitChar [0] = "\n";
		
		// Splits on \n only, so a CRLF reply keeps \r at the end of each line. For example,
		// "a\r\n// c\r\n\r\nb" keeps "a\r" and "b".
		String[] txtFileLines = Encoding.UTF8.GetString (www.bytes).Split (splitChar, StringSplitOptions.None);
		
		foreach (String txtFileLine in txtFileLines) {
			
			if ( txtFileLine.StartsWith ( "//" ) == true ) {
				continue;
			}
			
			if ( txtFileLine.Length == 0 ) {
				continue;
			}
			
			// Blank lines from CRLF text arrive as a lone \r.
			if ( txtFileLine == "\r" ) {
				continue;
			}

			mVersionInfoText.Add ( txtFileLine );
		}
	}
	
	/// <summary>
	/// コルーチン：ユーザ登録
	/// </summary>
	/// <param name="url">指定URL</param>
	public IEnumerator UserRegistrationRequest (string url)
	{
		// Registration runs again if either the ID or the password is empty.
		if ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_ID] != string.Empty && CSBaseParam.mUserConfigInfo[UserConfigType.USR_PASSWD] != string.Empty ) {
			yield break;
		}

		WWWForm form = new WWWForm ();
		Dictionary<string, string> headers = form.headers;
		form.AddField ( "key", SystemInfo.deviceUniqueIdentifier );
		form.AddField ( "uy", WEB_USER_REGISTRATE_UY );
		byte[] rawData = form.data;
		mRetryCount = 0;
		yield return StartCoroutine (Access (url, rawData, headers, UserRegistrationReceive ));
		
	}
	
	private void UserRegistrationReceive (WWW www)
	{
		// A missing uid or pass is saved as an empty string, so the next UserRegistrationRequest
		// registers again.
		JSONObject jsonObj = new JSONObject(www.text);

		string userID = string.Empty;
		string userPW = string.Empty;
		
		if ( jsonObj.GetField ( "uid" ) != null ) {
			userID = jsonObj.GetField("uid").str;
		}
		
		if ( jsonObj.GetField("pass") != null ) {
			userPW = jsonObj.GetField("pass").str;
		}

		//ユーザIDとパスワードを登録する
		( CSBaseParam.mUserConfigInfo )[UserConfigType.USR_ID] = userID;
		( CSBaseParam.mUserConfigInfo )[UserConfigType.USR_PASSWD] = userPW;

		//ユーザー設定ファイルを保存する
		new UserConfigInfo().SaveUserConfigInfo ( CSBaseParam.mUserConfigInfo, USERCONFIG_FILE );
	}

	/// <summary>
	/// コルーチン：ユーザメール登録
	/// </summary>
	/// <param name="url">指定URL</param>
	/// <param name="key">暗号化情報</param>
	public IEnumerator UserEmailRegistrationRequest (string url, string key )
	{
		WWWForm	form = new WWWForm ();
		Dictionary<string, string> headers = form.headers;
		string	keyField;
		CSCipher csCipher = new CSCipher ( CIPHER_KEY, CIPHER_IV );
		// The key text is encrypted with the class cipher constants and then percent-encoded
		// before it goes into the key field.
		string encryptText = csCipher.EncryptRJ256 ( key );
		keyField = System.Uri.EscapeDataString ( encryptText );

		form.AddField ( "key", keyField );
		byte[] rawData = form.data;
		mRetryCount = 0;
		
		yield return StartCoroutine ( Access ( url, rawData, headers, UserEmailRegistrationReceive ) );
	}
	
	private void UserEmailRegistrationReceive (WWW www)
	{
		JSONObject jsonObj = new JSONObject(www.text);
		
		float 	status = 0;
		string 	mes = string.Empty;
		
		if ( jsonObj.GetField ( "status" ) != null ) {
			// Casting to int truncates the status, so 1.7 is handled as 1.
			status = (int)jsonObj.GetField("status").n;
		}

		if ( jsonObj.GetField("mes") != null ) {
			mes = jsonObj.GetField("mes").str;
		}

		if ( status == 1 ) { //メールアドレス更新or登録メッセージ
			mUserEmailRegistrationButtonFlag = false;
			// Index into CSBaseParam.mMessageBoxInfo for the confirmation text and buttons. The
			// left button starts the next request through UserEmailRegistrationButtonTapAction.
			Int32 successfulMessageNum = 31;

			( CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox ).View ( CSSettingScreen.mUserRegistrationEmail+CSBaseParam.mMessageBoxInfo[successfulMessageNum].mMessage
			                                                                                   , new List<String>(){ 	CSBaseParam.mMessageBoxInfo[successfulMessageNum].mLeftButtonImageName
			                                                                                   ,CSBaseParam.mMessageBoxInfo[successfulMessageNum].mCenterButtonImageName
			                                                                                   ,CSBaseParam.mMessageBoxInfo[successfulMessageNum].mRightButtonImageName }
			                                                                                   , new List<Action<GameObject>>(){ UserEmailRegistrationButtonTapAction, null, null } );

		} else if ( status == 2 ) { //パスワード再送付メッセージ
			mUserEmailRegistrationButtonFlag = false;
			// Same box as status 1, using the password re-send entry.
			Int32 successfulMessageNum = 37;
			
			( CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox ).View ( CSSettingScreen.mUserRegistrationEmail+CSBaseParam.mMessageBoxInfo[successfulMessageNum].mMessage
			                                                                                   , new List<String>(){ 	CSBaseParam.mMessageBoxInfo[successfulMessageNum].mLeftButtonImageName
			                                                                                   ,CSBaseParam.mMessageBoxInfo[successfulMessageNum].mCenterButtonImageName
			                                                                                   ,CSBaseParam.mMessageBoxInfo[successfulMessageNum].mRightButtonImageName }
			                                                                                   , new List<Action<GameObject>>(){ UserEmailRegistrationButtonTapAction, null, null } );
			
		} else if ( status == 11 ) { //メールアドレスが変更になったこと通知
			//ユーザメールアドレスを登録する
			( CSBaseParam.mUserConfigInfo )[UserConfigType.USR_EMAIL] = CSSettingScreen.mUserRegistrationEmail;
			
			//ユーザー設定ファイルを保存する
			new UserConfigInfo().SaveUserConfigInfo ( CSBaseParam.mUserConfigInfo, USERCONFIG_FILE );

			( CSMessageBox.mMessageBoxDic[TransitionID.messageBox] ).View ( false );

		} else if ( status == 12 ) {
			
			//ユーザメールアドレスを登録する
			( CSBaseParam.mUserConfigInfo )[UserConfigType.USR_EMAIL] = CSSettingScreen.mUserRegistrationEmail;
			
			//ユーザー設定ファイルを保存する
			new UserConfigInfo().SaveUserConfigInfo ( CSBaseParam.mUserConfigInfo, USERCONFIG_FILE );

			( CSMessageBox.mMessageBoxDic[TransitionID.messageBox] ).View ( false );

			{
				// Pending drop items are cleared so the box shows only the registration reward,
				// one of USER_REGIST_ITEM_ID.
				DropItemInfo.DropItemInfoDic.Clear();
				DropItemInfo.AddItem ( CSCommunication.USER_REGIST_ITEM_ID, 1 );
				DropItemInfo.ViewNextGetItem ( null );
			}
			
		} else if ( mes == "email err" ) { //該当なし
			
			( CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox ).View ( CSBaseParam.mMessageBoxInfo, 34 );
			
		} else { //通信エラー
			
			( CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox ).View ( CSBaseParam.mMessageBoxInfo, 34 );
			
		}
		
	}

	/// <summary>
	/// Sends the e-mail registration request with the stored ID, password and entered address, then
	/// hides the message box.
	/// </summary>
	private void UserEmailRegistrationButtonTapAction (GameObject gameObject)
	{
		if ( mUserEmailRegistrationButtonFlag ) {
			return;
		}

		mUserEmailRegistrationButtonFlag = true;

		string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		
		// The coroutine is started on the CSVocadol component, so its lifetime depends on that
		// component rather than on the one handling this tap.
		MonoBehaviour  mb = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol> ();
		CSCommunication comm = CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication> ();
		// Builds ID::PASS::address::1::deviceId:: with a trailing separator. It is encrypted
		// inside UserEmailRegistrationRequest.
		string msg = CSBaseParam.mUserConfigInfo[UserConfigType.USR_ID]+"::"+CSBaseParam.mUserConfigInfo[UserConfigType.USR_PASSWD]+"::"+CSSettingScreen.mUserRegistrationEmail+"::"+"1"+"::"+deviceUniqueIdentifier+"::";
		mb.StartCoroutine (comm.UserEmailRegistrationRequest (USER_REGIST_URL, msg ));

		( CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox ).View ( false );

	}	

	/// <summary>
	/// コルーチン：プレミアムアイテム購入ログ登録
	/// </summary>
	/// <param name="url">指定URL</param>
	/// <param name="key">暗号化情報</param>
	public IEnumerator SavePurchasedLogRequest (string url, string key )
	{
		WWWForm	form = new WWWForm ();
		Dictionary<string, string> headers = form.headers;
		string	keyField;
		// Encrypts and encodes the key the same way as UserEmailRegistrationRequest.
		CSCipher csCipher = new CSCipher ( CIPHER_KEY, CIPHER_IV );
		string encryptText = csCipher.EncryptRJ256 ( key );
		keyField = System.Uri.EscapeDataString ( encryptText );
		
		form.AddField ( "key", keyField );
		byte[] rawData = form.data;
		mRetryCount = 0;
		
		yield return StartCoroutine ( Access ( url, rawData, headers, SavePurchasedLogReceive ) );
	}
	
	private void SavePurchasedLogReceive (WWW www)
	{
		// Reads status and mes the same way as UserEmailRegistrationReceive.
		JSONObject jsonObj = new JSONObject(www.text);
		
		float 	status = 0;
		string 	mes = string.Empty;
		
		if ( jsonObj.GetField ( "status" ) != null ) {
			status = (int)jsonObj.GetField("status").n;
		}
		
		if ( jsonObj.GetField("mes") != null ) {
			mes = jsonObj.GetField("mes").str;
		}
	}

	/// <summary>
	/// ダウンロードHTML確認
	/// </summary>
	/// <param name="url">指定URL</param>
	public void DownlLoadHTMLRequest (string url)
	{
		WWWForm form = new WWWForm ();
		Dictionary<string, string> headers = form.headers;
		form.AddField (string.Empty, string.Empty);
		byte[] rawData = form.data;
		mRetryCount = 0;
		
		StartCoroutine (Access (url, rawData, headers, DownlLoadHTMLReceive ) );

	}

	/// <summary>
	/// 受信
	/// </summary>
	/// <param name="www">受信リクエスト</param>
	private void DownlLoadHTMLReceive (WWW www)
	{
		// The text is encrypted, written, read back and decrypted, so both the encrypted and the
		// decrypted file can be compared.
		CSCipher csCipher = new CSCipher ( CIPHER_KEY, CIPHER_IV );
		String encryptStr = csCipher.EncryptRJ256 ( www.text );
		CSFile.FileWrite ( Encoding.UTF8.GetBytes ( encryptStr ), "downloadEncryptText.txt" );

		byte[] bytes = CSFile.FileRead ( "downloadEncryptText.txt" );
		string encryptStr2 = Encoding.UTF8.GetString ( bytes );

		string csText = csCipher.DecryptRJ256 ( encryptStr2 );
		CSFile.FileWrite ( Encoding.UTF8.GetBytes ( csText ), "downloadDecryptcsText.txt" );

		// The plain reply is also saved for comparison with the decrypted copy.
		CSFile.FileWrite ( Encoding.UTF8.GetBytes ( www.text ), "downloadText.txt" );
	}

	/// <summary>
	/// ダウンロード確認
	/// </summary>
	/// <param name="url">指定URL</param>
	public void DownLoadRequest (string filename, string url)
	{
		WWWForm form = new WWWForm ();
		Dictionary<string, string> headers = form.headers;
		// The full path is used for the existence check and the directory. CSFile.FileWrite is
		// given only the relative filename.
		mFileFullPath = Application.persistentDataPath + "/" + filename;
		mFilePath = filename;
		
		// If the file exists, no request is sent and DownLoadReceive never runs, so this
		// GameObject is not destroyed.
		if ( !File.Exists ( mFileFullPath ) ) {
			form.AddField (string.Empty, string.Empty);
			byte[] rawData = form.data;
			mRetryCount = 0;
			
			StartCoroutine (Access (url, rawData, headers, DownLoadReceive));
		}
	}
	
	/// <summary>
	/// 受信
	/// </summary>
	/// <param name="www">受信リクエスト</param>
	private void DownLoadReceive (WWW www)
	{
		// Creates any missing parent folders of the target. It does nothing if they already exist.
		DirectoryInfo dirInfo = Directory.CreateDirectory ( Path.GetDirectoryName ( mFileFullPath ) ) ;

		CSFile.FileWrite ( www.bytes, mFilePath );
		
		// Destroys the whole GameObject this component is on, which also stops any coroutines
		// still running on it.
		GameObject.Destroy( gameObject );
	}
}
