/*
 * Keeps asset bundles in Unity's download cache in step with a server version list, then loads
 * single assets from the cached bundles through static callbacks. Init reads the locally saved
 * list into mLocalVersionInfo and fetches the server list into mVersionInfo through VersionInfo.
 * It then downloads every bundle that is new or has a newer timestamp, saving the local list after
 * each entry. Later load requests look up a bundle's CRC in mVersionInfo, so Init must have filled
 * it first. Each callback writes its result into a static field that the caller reads once the
 * coroutine ends. GetCRC is a separate pass: it rebuilds the list file for each platform and then
 * quits the application.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/*!	@brief	クラス詳細説明	キャッシングローダー
	@note	なし				
**/
public class CachingLoad : MonoBehaviour
{
    //------------------------

    private int mRetryCount = 0;
    //バージョン情報
	public static Dictionary<string, VersionInfo> mVersionInfo = new Dictionary<string, VersionInfo>();
    /// <summary>
    /// Entries read from the saved local list file; they are compared by timestamp and CRC against
    /// mVersionInfo, and only the server entry for a bundle that was downloaded, or for
    /// "AssetBundleVer", is copied in.
    /// </summary>
    public static Dictionary<string, VersionInfo> mLocalVersionInfo = new Dictionary<string,VersionInfo>();
    /// <summary>
    /// Text of the rebuilt version list that GetCRC writes out; GetCRCRequest appends one
    /// tab-separated line per bundle.
    /// </summary>
    public static string mVerInfoText;

    /// <summary>
    /// Static result slots filled by the Callback* methods; each callback clears or replaces its
    /// own slot before loading, so callers must read it right after the load finishes.
    /// </summary>
    public static List<string> mTextInfo = new List<string>();
    public static UnityEngine.Object mUnityEngineObject;
    public static GameObject mGameObject;
    public static AudioClip mAudioClip;
    public static byte[] mByteData;

    // --------------------------------------------

    void Start()
	{
	}

	/*!	@brief	メソッド詳細説明	キャッシングロードリクエスト
		@param	IN	assetBundleName	… 
		@param	IN	version	… 
		@param	IN	objectName	… 
		@param	IN	callBack	… 
		@return	なし
	**/
	public IEnumerator CachingLoadRequest(string assetBundleName, int version, string objectName, Func<AssetBundle, string, int> callBack)
	{
		// The platform directory is always Android; the suffix turns a base name such as "title"
		// into the "title.unity3d.android.unity3d" key used in mVersionInfo.
		string assetBundleUrl = @"http://bundles.example/ver/";
		string versionDir = CSCommunication.mMostNewVersion + @"/";
		string url = assetBundleUrl + versionDir + @"Android/" + assetBundleName + ".unity3d.android.unity3d";
		// An empty crc sends DownloadAndCache down its cache-lookup branch, which takes the CRC
		// from mVersionInfo.
		yield return StartCoroutine(DownloadAndCache(objectName, url, version, callBack, string.Empty));
	}

	/*!	@brief	メソッド詳細説明	キャッシングロードリクエスト
		@param	IN	assetBundleName	… 
		@param	IN	version	… 
		@param	IN	objectNameDic	… 
		@return	なし
	**/
	public void CachingSyncLoadRequest(string assetBundleName, int version, Dictionary<string, Func<AssetBundle, string, int>> objectNameDic)
	{
		// Same URL layout as CachingLoadRequest, but it runs without yielding and hands one bundle
		// to several callbacks.
		string assetBundleUrl = @"http://bundles.example/ver/";
		string versionDir = CSCommunication.mMostNewVersion + @"/";
		string url = assetBundleUrl + versionDir + @"Android/" + assetBundleName + ".unity3d.android.unity3d";

		//プラットフォーム(Android,iOS)によって必要なCRCとファイル名を取得
		uint mCRC = Convert.ToUInt32(mVersionInfo[assetBundleName + ".unity3d.android.unity3d"].mCRC, 16);

		while (!Caching.ready) { }

		using (WWW www = WWW.LoadFromCacheOrDownload(url, version, mCRC))
		{
			if (www.error != null)
			{
				CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, @"キャッシュエラー：00");
				throw new Exception(@"WWWダウンロード（キャッシュ利用）にエラーがありました:" + www.error);
			}

			AssetBundle bundle = www.assetBundle;

			// Every callback receives the same bundle, each with its own asset name from the
			// dictionary key.
			foreach (KeyValuePair<string, Func<AssetBundle, string, int>> kvp in objectNameDic)
			{
				string objectName = kvp.Key;
				Func<AssetBundle, string, int> callBack = kvp.Value;

				callBack(bundle, objectName);
			}

			if (bundle != null)
			{
				// The bundle is unloaded together with all its loaded assets, so a callback must
				// instantiate anything it keeps.
				bundle.Unload(true);
			}
		}
	}

	/*!	@brief	メソッド詳細説明	ダウンロードしてキャッシュ
		@param	IN	assetName	… 
		@param	IN	url	… 
		@param	IN	version	… 
		@param	IN	callBack	… 
		@return	なし
	**/
	public IEnumerator DownloadAndCache(string assetName, string url, int version, Func<AssetBundle, string, int> callBack, string crc)
	{
		// In this mode the bundle is never fetched; the callback gets null and loads from
		// Resources or CSFile instead.
		if(CSBaseParam.CreateAtlasFlag)
		{
			callBack(null, assetName);
			yield break;
		}

		// A non-empty crc comes from Init's update pass, which downloads into the cache and
		// reports progress; an empty crc loads a bundle that is already listed and passes it to
		// the callback.
		if (crc != string.Empty)
		{
			while (!Caching.ready) yield return null;
			using (WWW www = WWW.LoadFromCacheOrDownload(url, version, 1))
			{
				// The load is driven by CSCommunication.TimeOutWWW with the limit 10000 and is not
				// handed to the callback.
				yield return StartCoroutine(CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>().TimeOutWWW(www, 10000));
			}

			while (!Caching.ready) yield return null;
			using (WWW www = WWW.LoadFromCacheOrDownload(url, version, Convert.ToUInt32(crc, 16)))
			{
				yield return StartCoroutine(CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>().TimeOutWWW(www, 10000));
				// Failure is either the timeout flag on the shared CSCommunication component or an
				// error on the request itself.
				if (CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>().mTimeOutFlag || www.error != null)
				{
					mRetryCount++;

					// mRetryCount is reset by Init before each bundle, so the fourth failure for
					// one bundle shows the error text, waits 20 seconds in total, quits and
					// throws.
					if (mRetryCount > 3)
					{
						CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, @"サーバに接続できません。(通信エラー:02)");
						yield return new WaitForSeconds(10.0F);
						CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, @"アプリを終了します。");
						yield return new WaitForSeconds(10.0F);
						Application.Quit();
						throw new Exception(@"Version UPが失敗しました:" + www.error);
					}

					// The count shown is the bundle being attempted, one past mProgress, because
					// progress rises only after a successful load.
					CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,
						@"新バージョンのダウンロード：" + (CSVocadol.mProgress + 1) + "（Retry:" + mRetryCount + "/" + 3 + "） / " + CSVocadol.mAssetCountMax);
					yield return new WaitForSeconds(10.0F);
					// The retry is a nested call with the same arguments; after it returns this
					// call stops, so progress is counted once, inside the successful nested run.
					yield return StartCoroutine(DownloadAndCache(assetName, url, version, callBack, crc));
					yield break;
				}
			}

			while (!Caching.ready) yield return null;

			CSVocadol.mProgress++;
			CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,
				@"新バージョンのダウンロード：" + (CSVocadol.mProgress) + " / " + CSVocadol.mAssetCountMax);
		}
		else
		{
			while (!Caching.ready) yield return null;
			// The cache key is the last URL segment, so the URL must end in the exact file name
			// listed in mVersionInfo.
			uint mCRC = Convert.ToUInt32(mVersionInfo[Path.GetFileName(url)].mCRC, 16);
			using (WWW www = WWW.LoadFromCacheOrDownload(url, version, mCRC))
			{
				if (www.error != null)
				{
					CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, @"キャッシュエラー：00");
					throw new Exception(@"WWWダウンロード（キャッシュ利用）にエラーがありました:" + www.error);
				}

				AssetBundle bundle = www.assetBundle;
				callBack(bundle, assetName);

				if (bundle != null)
				{
					// Delegate equality compares the method and its target, so a callback passed
					// as CallbackFontLoadRequest or CallbackGameObjectDataLoadRequest matches
					// here. These two keep the loaded assets alive with Unload(false), because
					// CallbackGameObjectDataLoadRequest stores the loaded object itself rather
					// than a copy.
					if (callBack == new Func<AssetBundle, string, int>(CallbackFontLoadRequest) ||
						callBack == new Func<AssetBundle, string, int>(CallbackGameObjectDataLoadRequest)) bundle.Unload(false);
					else bundle.Unload(true);
				}
			}
		}
	}

	/*!	@brief	メソッド詳細説明	初期化時キャッシングロードリクエスト
		@param	IN	assetBundleName	… 
		@param	IN	version	… 
		@param	IN	objectName	… 
		@param	IN	callBack	… 
		@return	なし
	**/
	public IEnumerator InitCachingLoadRequest(string assetBundleName, int version, string objectName, Func<AssetBundle, string, int> callBack, string crc)
	{
		string assetBundleUrl = @"http://bundles.example/ver/";
		string versionDir = CSCommunication.mMostNewVersion + @"/";
		// No suffix is added, because Init passes names straight from the version list, and these
		// already carry the full file name.
		string url = assetBundleUrl + versionDir + @"Android/" + assetBundleName;
		yield return StartCoroutine(DownloadAndCache(objectName, url, version, callBack, crc));
	}

	public IEnumerator Init()
	{
		VersionInfo versionInfo = new VersionInfo();

		// The newest version is expected as three dot-separated integers, for example "1.2.3"
		// giving parts 1, 2 and 3.
		string[] stArrayMostNewVersionData = CSCommunication.mMostNewVersion.Split('.');

		versionInfo.CreateLoacalVersionInfo(mLocalVersionInfo, @"DataFile/User/AssetBundle.bytes");
		if (mLocalVersionInfo.ContainsKey("AssetBundleVer"))
		{
			string[] stArrayLocalVersionData = mLocalVersionInfo["AssetBundleVer"].mAssetBundleName.Split('.');
			// When any of these three tests holds, control leaves the chain and runs the full
			// update below. Example: server "1.2.3" against local "1.2.2" fails the major and
			// minor tests but passes the third, since minors are equal and 3 > 2.
			if (int.Parse(stArrayMostNewVersionData[0]) > int.Parse(stArrayLocalVersionData[0]))
			{
			
			}
			else if (int.Parse(stArrayMostNewVersionData[1]) > int.Parse(stArrayLocalVersionData[1]))
			{
			
			}
			else if(int.Parse(stArrayMostNewVersionData[1]) == int.Parse(stArrayLocalVersionData[1]) && int.Parse(stArrayMostNewVersionData[2]) > int.Parse(stArrayLocalVersionData[2]))
			{
			
			}
			else
			{
				// When the local version is not older, only the server list is loaded into
				// mVersionInfo and no bundle is checked.
				yield return StartCoroutine(versionInfo.CreateVersionInfo(mVersionInfo, "AssetBundle.bytes"));
				yield break;
			}
		}

		// Reached when the local list has no version entry or an older version.
		yield return StartCoroutine(versionInfo.CreateVersionInfo(mVersionInfo, "AssetBundle.bytes"));

		foreach (KeyValuePair<string, VersionInfo> kvp in mVersionInfo)
		{
			string assetBundleName = kvp.Key;
			VersionInfo verInfo = kvp.Value;

			if (assetBundleName == "AssetBundleVer")
			{
				// The version entry has no bundle behind it and is simply copied, so the saved
				// file records the new version.
				mLocalVersionInfo[assetBundleName] = verInfo;
			}
			else if (!mLocalVersionInfo.ContainsKey(assetBundleName))
			{
				mRetryCount = 0;
				// Version 1 and an empty object name are passed, so the callback only destroys the
				// previous object and returns -1; the call serves to fill the cache.
				yield return StartCoroutine(InitCachingLoadRequest(assetBundleName, 1, string.Empty, CallbackUnityEngineObjectDataLoadRequest, verInfo.mCRC));
				mLocalVersionInfo[assetBundleName] = verInfo;
			}
			else if (verInfo.mDateTime > mLocalVersionInfo[assetBundleName].mDateTime)
			{
				mRetryCount = 0;
				yield return StartCoroutine(InitCachingLoadRequest(assetBundleName, 1, string.Empty, CallbackUnityEngineObjectDataLoadRequest, verInfo.mCRC));
				mLocalVersionInfo[assetBundleName] = verInfo;
			}
			else if (verInfo.mDateTime == mLocalVersionInfo[assetBundleName].mDateTime &&
					 verInfo.mCRC == mLocalVersionInfo[assetBundleName].mCRC)
			{
				CSVocadol.mProgress++;
				CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, @"新バージョンのダウンロード：" + (CSVocadol.mProgress) + " / " + CSVocadol.mAssetCountMax);
				yield return null;
			}

			// Saving after each entry keeps already finished downloads recorded if a later one
			// fails and the app quits.
			versionInfo.SaveLoacalVersionInfo(mLocalVersionInfo, @"DataFile/User/AssetBundle.bytes");
		}
	}

	public IEnumerator GetCRC()
	{
		string assetBundleUrl = @"http://bundles.example/ver/";
		string versionDir = CSCommunication.mMostNewVersion + @"/";

		//ダウンロード
		CSCommunication communication = CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>();

		// Maps each platform directory on the server to the file-name suffix of its bundles; only
		// the keys are used below.
		Dictionary<string, string> platformDic = new Dictionary<string, string>()
        {
            {"Android",".unity3d.android.unity3d"},
            {"iOS",".unity3d.iphone.unity3d"},
            {"WebPlayer",".unity3d.unity3d"},
        };
		foreach (KeyValuePair<string, string> kvp in platformDic)
		{
			string platform = kvp.Key;
			//各プラットフォームからバージョンファイルを取得
			yield return StartCoroutine(communication.DownlLoadVersionListRequest(assetBundleUrl + versionDir + platform + @"/AssetBundle.bytes"));
			// The header is reset for every platform, so each written file holds only that
			// platform's bundles.
			mVerInfoText = "// AssetBundle.bytes\n// " + @"ファイル名" + "\t" + @"タイムスタンプ" + "\t" + @"CRC" + "\n";
			List<string> versionInfoText = CSCommunication.mVersionInfoText;
			int length = versionInfoText.Count;
			for (int ii = 0; ii < length; ii++)
			{
				string[] stArrayData = versionInfoText[ii].Split('\t');
				VersionInfo verInfo = new VersionInfo();

				// A line with no tab is the version line; it is skipped here and the version is
				// appended at the end instead.
				if (stArrayData.Length == 1)
				{
					continue;
				}
				else
				{
					verInfo.mAssetBundleName = stArrayData[0];
					verInfo.mDateTime = DateTime.Parse(stArrayData[1]);
					verInfo.mCRC = stArrayData[2];

					mVersionInfo[verInfo.mAssetBundleName] = verInfo;

					yield return StartCoroutine(GetCRCRequest(assetBundleUrl, versionDir, platform, verInfo));
				}
			}

			// The version goes last with no newline, and it reads back as the single-field version
			// line.
			mVerInfoText += CSCommunication.mMostNewVersion;

			//ファイルに書き込む
			string fileFullPath;
			fileFullPath = Application.persistentDataPath + @"/AssetBundleList/" + platform + @"/AssetBundle.bytes";

			if (!Directory.Exists(Path.GetDirectoryName(fileFullPath)))
			{
				DirectoryInfo directoryInfo = Directory.CreateDirectory(Path.GetDirectoryName(fileFullPath));
			}
			CSFile.FileWrite(Encoding.UTF8.GetBytes(mVerInfoText), @"AssetBundleList/" + platform + @"/AssetBundle.bytes");
		}

		Debug.Log(@"-----------------終了-----------------");
		// The whole pass ends by quitting the application, so it runs on its own, not as part of
		// normal startup.
		Application.Quit();
	}

	public IEnumerator GetCRCRequest(string assetBundleUrl, string versionDir, string platform, VersionInfo verInfo)
	{
		//ファイル名、時間をそれぞれ入力
		string filename = verInfo.mAssetBundleName;
		DateTime dateTime = verInfo.mDateTime;
		// The "s" pattern writes a sortable ISO 8601 timestamp that DateTime.Parse reads back.
		string timeStamp = dateTime.ToString("s");

		//urlを作成
		string url = assetBundleUrl + versionDir + platform + "/" + filename;

		//バージョンの保存
		using (WWW www = WWW.LoadFromCacheOrDownload(url, 1, 1))
		{
			yield return www;
			if (www.error != null)
			{
				string frontWord = "calculated";
				string backWord = "from";

				int frontWordIndex = www.error.IndexOf(frontWord);
				int backWordIndex = www.error.IndexOf(backWord);

				// Takes the text between the character after "calculated" and the character before
				// "from". Example: "calculated" at index 10 gives start 21; "from" at 30 gives
				// length 30 - 1 - 21 = 8 characters.
				string crc = www.error.Substring(frontWordIndex + frontWord.Length + 1, (backWordIndex - 1) - (frontWordIndex + frontWord.Length + 1));

				Debug.Log(platform + ":" + filename + ":[" + crc + @"]");
				mVerInfoText += filename + "\t" + timeStamp + "\t" + crc + "\n";
			}
			else
			{
				// A load that returns no error leaves no CRC to extract, so the bundle gets no
				// line in the written file.
				Debug.Log(platform + ":" + filename + ":[CRC取得失敗]----------------------------------------------");
			}
		}
	}
	/*!	@brief	メソッド詳細説明	アセットバンドルからUnityEngine.Objectを取得するリクエスト
		@param	IN	assetBundle	… 
		@param	IN	assetName	… 
		@return	-1	… 
		@return	1	… 
	**/
	public static int CallbackUnityEngineObjectDataLoadRequest(AssetBundle assetBundle, string assetName)
	{
		//前回Object削除
		UnityEngine.Object.DestroyImmediate(mUnityEngineObject);
		// The previous instance is destroyed first, so at most one object is held; an empty name
		// returns -1 after that clearing.
		mUnityEngineObject = null;

		if (assetName == string.Empty)
		{
			return -1;
		}

		if(CSBaseParam.CreateAtlasFlag)
		{
			mUnityEngineObject = Resources.Load(assetName);
		}
		else
		{
			if (assetBundle == null) return -1;

			// Assets inside a bundle are looked up by base name, so "dir/enemy.prefab" loads
			// "enemy".
			string assetBundleBaseName = Path.GetFileNameWithoutExtension(assetName);
			mUnityEngineObject = UnityEngine.Object.Instantiate(assetBundle.LoadAsset(assetBundleBaseName));
		}

		return 1;
	}

	/*!	@brief	メソッド詳細説明	アセットバンドルからCSV(UE型)テキスト情報を取得するリクエスト
		@param	IN	assetBundle	… 
		@param	IN	assetName	… 
		@return	-1	… 
		@return	1	… 
	**/
	public static int CallbackTextLoadRequest(AssetBundle assetBundle, string assetName)
	{
		//Fileのバイナリ配列を動的配列に読み込む
		mTextInfo.Clear();
		
		if(CSBaseParam.CreateAtlasFlag)
		{
			CSFile.TextLoadRequest(mTextInfo, assetName);
			return 1;
		}
		else
		{
			if (assetBundle == null) return -1;
			string assetBundleBaseName = Path.GetFileNameWithoutExtension(assetName);
			TextAsset textAsset = UnityEngine.Object.Instantiate(assetBundle.LoadAsset(assetBundleBaseName)) as UnityEngine.TextAsset;

			if (textAsset != null)
			{
				//テキストアセットを動的配列に格納する
				Byte[] mData = textAsset.bytes;
				// Splitting on '\n' leaves a trailing '\r' on CRLF lines; a line that is only "\r"
				// is a blank CRLF line and is skipped, while other kept lines retain their '\r'.
				string[] text = System.Text.Encoding.UTF8.GetString(mData).Split('\n');
				// The instantiated copy is destroyed after its bytes are read, so only the parsed
				// lines remain in mTextInfo.
				UnityEngine.Object.DestroyImmediate(textAsset);

				foreach(string textTmp in text)
				{
					string checkText = textTmp;
					//コメントアウトならスルー
					if (checkText.StartsWith("//")) { continue; }

					//空行ならスルー
					if (checkText.Length == 0) { continue; }

					//改行なら距離を空けて読み込むので改行まで飛ばす
					if (checkText == "\r") { continue; }

					mTextInfo.Add(textTmp);
				}
			}
		}

		return 1;
	}

	/*!	@brief	メソッド詳細説明	アセットバンドルからGameObjectを取得するリクエスト
		@param	IN	assetBundle	… 
		@param	IN	assetName	… 
		@return	-1	… 
		@return	1	… 
	**/
	public static int CallbackGameObjectDataLoadRequest(AssetBundle assetBundle, string assetName)
	{
		mGameObject = null;

		if (assetName == string.Empty)
		{
			return -1;
		}

		if(CSBaseParam.CreateAtlasFlag)
		{
			mGameObject = Resources.Load(assetName) as GameObject;
		}
		else
		{
			if (assetBundle == null) return -1;
			string assetBundleBaseName = Path.GetFileNameWithoutExtension(assetName);
			// The loaded asset is stored without instantiating it, which is why DownloadAndCache
			// unloads bundles used with this callback with Unload(false).
			mGameObject = assetBundle.LoadAsset(assetBundleBaseName) as GameObject;
		}

		return 1;
	}

	/*!	@brief	メソッド詳細説明	アセットバンドルからFontを取得するリクエスト
		@param	IN	assetBundle	… 
		@param	IN	assetName	… 
		@return	-1	… 
		@return	1	… 
	**/
	public static int CallbackFontLoadRequest(AssetBundle assetBundle, string assetName)
	{
		if(CSBaseParam.CreateAtlasFlag)
		{
			// Material and font are loaded under the same resource name and told apart by the
			// requested type.
			CSTextGameObject.mFontMaterial = Resources.Load(CSBaseParam.FONT_FILE_NAME, typeof(Material)) as Material;
			CSTextGameObject.mFont = Resources.Load(CSBaseParam.FONT_FILE_NAME) as Font;
		}
		else
		{
			//前回FontMaterial削除
			UnityEngine.Object.DestroyImmediate(CSTextGameObject.mFontMaterial);
			// Old font objects are destroyed before the bundle check, so a null bundle returns -1
			// with both already destroyed.
			UnityEngine.Object.DestroyImmediate(CSTextGameObject.mFont);

			if (assetBundle == null) return -1;
			string assetBundleBaseName = Path.GetFileNameWithoutExtension(assetName);
			CSTextGameObject.mFontMaterial = UnityEngine.Object.Instantiate(assetBundle.LoadAsset(assetBundleBaseName, typeof(Material))) as Material;
			CSTextGameObject.mFont = UnityEngine.Object.Instantiate(assetBundle.LoadAsset(assetBundleBaseName)) as Font;
		}
		
		return 1;
	}

	/*!	@brief	メソッド詳細説明	アセットバンドルからAudioClipを取得するリクエスト
		@param	IN	assetBundle	… 
		@param	IN	assetName	… 
		@return	-1	… 
		@return	1	… 
	**/
	public static int CallbackSoundLoadRequest(AssetBundle assetBundle, string assetName)
	{
		mAudioClip = null;

		if (assetName == string.Empty)
		{
			return -1;
		}

		if(CSBaseParam.CreateAtlasFlag)
		{
			mAudioClip = Resources.Load(assetName) as AudioClip;
		}
		else
		{
			if (assetBundle == null) return -1;
			string assetBundleBaseName = Path.GetFileNameWithoutExtension(assetName);
			mAudioClip = UnityEngine.Object.Instantiate(assetBundle.LoadAsset(assetBundleBaseName)) as AudioClip;

		}
		return 1;
	}

	/*!	@brief	メソッド詳細説明	アセットバンドルからバイトデータを取得するリクエスト
		@param	IN	assetBundle	… 
		@param	IN	assetName	… 
		@return	-1	… 
		@return	1	… 
	**/
	public static int CallbackByteDataLoadRequest(AssetBundle assetBundle, string assetName)
	{
		mByteData = null;

		if(CSBaseParam.CreateAtlasFlag)
		{
			mByteData = CSFile.TextLoadRequest(assetName);
		}
		else
		{
			if (assetBundle == null) return -1;
			string assetBundleBaseName = Path.GetFileNameWithoutExtension(assetName);
			UnityEngine.Object textAssetNull = assetBundle.LoadAsset(assetBundleBaseName);
			if (textAssetNull == null)
			{
				mByteData = null;
				return -1;
			}

			TextAsset textAsset = UnityEngine.Object.Instantiate(textAssetNull) as UnityEngine.TextAsset;
			if (textAsset == null)
			{
				mByteData = null;
				return -1;
			}
			Byte[] mData = textAsset.bytes;
			//末尾の0を取り除く
            int mLength = mData.Length;
			int mLengthNull = 0;
			// Counts zero bytes from the end backwards, stopping at the first non-zero byte.
			// Example: {41, 42, 0, 0} gives mLengthNull 2 and is resized to {41, 42}; an all-zero
			// array becomes empty.
			for (int ii = mLength-1; ii >= 0; ii--)
			{
				if (mData[ii] == (Byte)0)
				{
					mLengthNull++;
				}
				else
				{
					break;
				}
			}
			Array.Resize<Byte>(ref mData, mLength - mLengthNull);
			mByteData = mData;
		}

		return 1;
	}

	/*!	@brief	メソッド詳細説明	ファイルをダウンロードして保存する
		@param	IN	assetBundle	… 
		@param	IN	assetName	… 
		@return	-1	… 
		@return	1	… 
	**/
	public static int CallbackDownLoadRequest(AssetBundle assetBundle, string assetName)
	{
		if (assetBundle == null) return -1;

		// The path is used only to create the target directory under persistentDataPath before
		// CSFile.FileWrite writes the bytes.
		string path = Application.persistentDataPath + "/" + assetName;
		string assetBundleBaseName = Path.GetFileNameWithoutExtension(assetName);
		TextAsset textAsset = UnityEngine.Object.Instantiate(assetBundle.LoadAsset(assetBundleBaseName)) as UnityEngine.TextAsset;
		if (textAsset != null)
		{
			DirectoryInfo directoryInfo = Directory.CreateDirectory(Path.GetDirectoryName(path));
			
			//ファイル書き込み
			CSFile.FileWrite(textAsset.bytes, assetName);
			UnityEngine.Object.DestroyImmediate(textAsset);
			// After the write, unused assets are unloaded and a collection is forced to free the
			// copied text asset.
			Resources.UnloadUnusedAssets();
			GC.Collect();
			return 1;
		}

		// A bundle without a TextAsset under the base name is reported through the shared error
		// handler and returns -1.
		CSBaseParam.mCSError.ErrorMessage(@"No File:" + assetName);
		return -1;
	}

	public void GetViersionJson()
	{

	}
}

/***********************<BO>***********************/
/*!	@brief	クラス詳細説明
	@note	なし				
**/
public class VersionInfo
{
	public VersionInfo()
	{
	}
	/// <summary>
	/// For the "AssetBundleVer" entry this holds the version string, such as "1.2.3", instead of a
	/// file name.
	/// </summary>
	public String mAssetBundleName { get; set; }
	public DateTime mDateTime { get; set; }
	/// <summary>
	/// CRC as hex text; null marks the version entry and makes SaveLoacalVersionInfo write it as a
	/// single field.
	/// </summary>
	public String mCRC { get; set; }

	/*!	@brief	メソッド詳細説明	self->変数->サーバーのVersionファイル->CRCとファイル名の格納
		@note	ファイル名、日時、crcの値を表す文字列データを格納する
		@param	versionInfo	… 
		@param	filename	… 
		@return	なし
	**/
	public IEnumerator CreateVersionInfo(Dictionary<string, VersionInfo> versionInfo, string filename)
	{
		//StartCoroutine呼び出し用
		MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		
		CSCommunication communication = CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>();

		string assetBundleUrl = @"http://bundles.example/ver/";
		assetBundleUrl += CSCommunication.mMostNewVersion + @"/";

		string fileName = "AssetBundle.bytes";
		// The server list is always read from the Android directory.
		string url = assetBundleUrl + @"Android/" + fileName;

		//ファイル取得
		yield return monoBehaviour.StartCoroutine(communication.DownlLoadVersionListRequest(url));

		List<string> versionInfoText = CSCommunication.mVersionInfoText;
		int length = versionInfoText.Count;
		for (int ii = 0; ii < length; ii++)
		{
			string[] stArrayData = versionInfoText[ii].Split('\t');
			VersionInfo verInfo = new VersionInfo();

			if (stArrayData.Length == 1)
			{
				// The single-field line is stored under the fixed key "AssetBundleVer", with a
				// default timestamp and null CRC, so Init can find the version.
				verInfo.mAssetBundleName = stArrayData[0];
				verInfo.mDateTime = new DateTime();
				verInfo.mCRC = null;

				versionInfo["AssetBundleVer"] = verInfo;
			}
			else
			{
				verInfo.mAssetBundleName = stArrayData[0];
				verInfo.mDateTime = DateTime.Parse(stArrayData[1]);
				verInfo.mCRC = stArrayData[2];

				// A repeated file name keeps the last line read.
				versionInfo[verInfo.mAssetBundleName] = verInfo;
			}
		}

		// Minus one leaves out the "AssetBundleVer" entry; the count comes from the static
		// mVersionInfo whatever dictionary was passed.
		CSVocadol.mAssetCountMax = CachingLoad.mVersionInfo.Count - 1;
	}

	/*!	@brief	メソッド詳細説明	ローカルのVersionファイルの読み込み
		@param	OUT		正常_読み込んだCRCとファイル名の格納	
		@param	IN		正常_ローカル参照先ファイル名
		@return	なし
	**/
	public void CreateLoacalVersionInfo(Dictionary<string, VersionInfo> versionInfo, string filename)
	{
		List<string> versionInfoText = new List<string>();

		// Uses the same line format as the server list, so the entries come out in the same form
		// for Init to compare.
		CSFile.FileRead(versionInfoText, filename);

		int length = versionInfoText.Count;
		for (int ii = 0; ii < length; ii++)
		{
			string[] stArrayData = versionInfoText[ii].Split('\t');
			VersionInfo verInfo = new VersionInfo();

			if (stArrayData.Length == 1)
			{
				verInfo.mAssetBundleName = stArrayData[0];
				verInfo.mDateTime = new DateTime();
				verInfo.mCRC = null;

				versionInfo["AssetBundleVer"] = verInfo;
			}
			else
			{
				verInfo.mAssetBundleName = stArrayData[0];
				verInfo.mDateTime = DateTime.Parse(stArrayData[1]);
				verInfo.mCRC = stArrayData[2];

				versionInfo[verInfo.mAssetBundleName] = verInfo;
			}
		}
	}

	/*!	@brief	メソッド詳細説明	ローカルのVersionファイルの保存
		@param	versionInfo	… 
		@param	filename	… 
		@return	なし
	**/
	public void SaveLoacalVersionInfo(Dictionary<string, VersionInfo> versionInfo, string filename)
	{
		string versionInfoText = "// AssetBundle.bytes\n// " + @"ファイル名" + "\t" + @"タイムスタンプ" + "\t" + @"CRC" + "\n";

		foreach (VersionInfo verInfo in versionInfo.Values)
		{
			if (verInfo.mCRC != null)
			{
				// Writes name, timestamp and CRC separated by tabs, the format that
				// CreateLoacalVersionInfo parses back.
				versionInfoText += verInfo.mAssetBundleName + "\t";
				versionInfoText += verInfo.mDateTime.ToString("s") + "\t";
				versionInfoText += verInfo.mCRC + "\n";
			}
			else
			{
				versionInfoText += verInfo.mAssetBundleName + "\n";
			}
		}

		string fileFullPath = Application.persistentDataPath + "/" + filename;
		// The directory is created under persistentDataPath when missing, so the first save on a
		// device does not fail.
		if (!Directory.Exists(Path.GetDirectoryName(fileFullPath)))
		{
			DirectoryInfo directoryInfo = Directory.CreateDirectory(Path.GetDirectoryName(fileFullPath));
		}

		CSFile.FileWrite(Encoding.UTF8.GetBytes(versionInfoText), filename);
	}
}
