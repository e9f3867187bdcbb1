/*
 * Settings screen that sends four tap targets to the player status, user registration, customize
 * and help flows. The registration tap has two outcomes. If an e-mail is already stored, a message
 * box shows it with an OK button. Otherwise it creates a CSSettingScreenGUI object, which edits
 * the static mUserRegistrationEmail, and shows a cancel/OK box. OK destroys that object and starts
 * a coroutine that sends a '::'-joined record of user id, password, e-mail, a 0 field and the
 * device identifier; a flag blocks further submissions until the next registration tap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画面：BackGroundを配置
/// </summary>
public class CSSettingScreen : CSCommonScreen {
	/// <summary>
	/// Set once a submission has started so later OK taps return early; cleared on each
	/// registration button tap.
	/// </summary>
	private bool mUserRegistrationConfirmationFlag;
	/// <summary>
	/// Static so the GUI component can read and write the typed text on every OnGUI pass; set to a
	/// placeholder each time the entry box opens.
	/// </summary>
	public static string mUserRegistrationEmail;
	/// <summary>
	/// Text-area object for the current entry box, destroyed by the OK and cancel handlers.
	/// </summary>
	private GameObject mTextGameObject;
	
	/// <summary>
	/// Tap handlers are assigned before the parent-child links are built and the objects activated,
	/// and the screen ends up hidden until View(true).
	/// </summary>
	public CSSettingScreen() : base (CSBaseParam.mGameObjectIDDic[TransitionID.setting], "SettingScreen") {
		//BaseObject-Tap処理
		mGameObjectInfoDic[113005].mTapAction = PlayerStatusButonTapActiton;
		mGameObjectInfoDic[113006].mTapAction = UserRegistrationButonTapActiton;
		mGameObjectInfoDic[113007].mTapAction = CustomizeButonTapActiton;
		mGameObjectInfoDic[113008].mTapAction = HelpButonTapActiton;
		
		//画像の親子情報をシーンに反映
		CreateParentChildRelationship(mGameObjectInfo);
		
		//全オブジェクトアクティブ化
		SetActiveAll(true);
		//初回は画面を非表示
		SetActive(false);
	}
	
	/// <summary>
	/// On hide it returns right after SetActive(false), leaving header and menu visibility as they
	/// were.
	/// </summary>
	public override void View(bool viewFlag) {
		//画面の見える、見えないを切り替える
		SetActive(viewFlag);
		//非表示化なら抜ける
		if(!viewFlag) { return; }
		
		//メインヘッダ　ユーザーヘッダ コインヘッダ 左メニュー表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);
		
		//サブメニュー　ソート　地名は非表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);
		
		//ページ遷移時に行う処理（例：データベースから取得した情報をUI表示へ反映）
		UpdateParameter();
	}
	
	/// <summary>
	/// ページ切り替え毎に一意に呼び出す関数
	/// </summary>
	public void UpdateParameter() {
		//一意の処理
	}
	
	private void PlayerStatusButonTapActiton(GameObject gameObject) {
		//プレーヤーステータスへ遷移
		CSTransit.Transition(TransitionID.playerStatus);
	}
	
	private void CustomizeButonTapActiton(GameObject gameObject) {
		//カスタマイズへ遷移
		CSTransit.Transition(TransitionID.customize);
	}
	
	private void HelpButonTapActiton(GameObject gameObject) {
		//ヘルプへ遷移
		CSTransit.Transition(TransitionID.help);
	}

	/// <summary>
	/// Any non-empty stored e-mail counts as already registered. In that case the box's OK runs the
	/// cancel handler, which only closes it; otherwise the entry box and a cancel/OK confirmation
	/// are opened.
	/// </summary>
	private void UserRegistrationButonTapActiton(GameObject gameObject) {
		//ユーザー情報登録へ遷移
		mUserRegistrationConfirmationFlag = false;
		
		//既に登録しているかチェック
		if(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EMAIL] != string.Empty) {
			((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(
				(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EMAIL] + CSBaseParam.mMessageBoxInfo[30].mMessage), 
				new List<string>{"", "system/b_ok", "", ""}, 
				new List<Action<GameObject>>{null, UserRegistrationConfirmationCancel, null}
			);
		} else {
			//TextArea実装
			mUserRegistrationEmail = "未登録";
			// The new GameObject's added component draws the text area in OnGUI on each GUI event
			// until the object is destroyed.
			mTextGameObject = new GameObject();
			mTextGameObject.AddComponent<CSSettingScreenGUI>();
			
			// Parenting under the screen root means deactivating that root also deactivates the
			// text area object.
			mTextGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;
			//確認画面RDM
			((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(
				("ユーザー登録<br>※事前登録キャンペーンで登録したメールアドレスか特典IDを入力すると初回特典を受け取ることができます。"), 
				new List<string>{"system/b_cancel", "", "system/b_ok"}, 
				new List<Action<GameObject>>{UserRegistrationConfirmationCancel, null, UserRegistrationConfirmation}
			);
		}
	}
	
	/// <summary>
	/// OK handler. It does nothing once a submission has started or when the field is empty;
	/// otherwise it removes the text area and sets the flag before building the request.
	/// </summary>
	private void UserRegistrationConfirmation(GameObject gameObject) {
		if(mUserRegistrationConfirmationFlag) { return; }
		if(mUserRegistrationEmail == string.Empty) { return; }
		else {
			// DestroyImmediate removes the text area at once, so it stops drawing before the
			// request starts.
			GameObject.DestroyImmediate(mTextGameObject);
			mUserRegistrationConfirmationFlag = true;
		}
		
		String deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		// StartCoroutine needs a MonoBehaviour, so the request runs on the component found on the
		// main camera object, and the request itself comes from the CSCommunication component
		// there.
		var monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		var communication = CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>();
		
		//リリース時のURL
		String requestData = CSBaseParam.mUserConfigInfo[UserConfigType.USR_ID] + "::" + CSBaseParam.mUserConfigInfo[UserConfigType.USR_PASSWD] + "::" + mUserRegistrationEmail + "::0::" + deviceUniqueIdentifier + "::";
		// Example: with id 12, password pw and e-mail text mail, the record is
		// 12::pw::mail::0::<device id>:: with a trailing separator.
		monoBehaviour.StartCoroutine(communication.UserEmailRegistrationRequest("https://app.example/usr/aiOp.php", requestData));
	}
	
	/// <summary>
	/// Cancel handler shared by both message boxes: destroys the text area object and hides the
	/// message box.
	/// </summary>
	private void UserRegistrationConfirmationCancel(GameObject gameObject) {
		GameObject.DestroyImmediate(mTextGameObject);
		CSMessageBox.mMessageBoxDic[TransitionID.messageBox].View(false);
	}
}
