/*
 * Boots the game from a Unity scene and then drives per-frame screen updates. Start makes a
 * "Loading" text object under BackgroundQuad, positions the camera and starts MainInit as a
 * coroutine. MainInit waits on a version request, then either starts the CRC check and stops, or
 * runs caching load, base parameters and Init in order. Init loads fonts, sound, atlas cache,
 * wallpaper and the menu, message, modal, common-screen and effect dictionaries, then opens the
 * opening transition. The static progress-text info is shared by all these stages, which write
 * loading dots into it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Ionic.Zlib;
using Ionic.Zip;
using System.Resources;
using System.Security.Cryptography;
using Ionic.Crc;

public class CSVocadol : MonoBehaviour 
{
	/// <summary>
	/// Reset to 0 before the caching-load stage and again before the base-parameter stage in
	/// MainInit.
	/// </summary>
	public static int mProgress;
	public static int mAssetCountMax;
	/// <summary>
	/// Created once in Start; MainInit and Init update its text, and MainInit hides it when loading
	/// ends.
	/// </summary>
	public static GameObjectInfo mProgressTextGameObjectInfo;
	public static int mParam1;
	public static string mParam2;
	public static string mErrString;
	public CSBattleMessage mBattleMessage;

	public static Vector3 mMax = new Vector3(0, 0, 0);
	public static float mEncryptTimeStart = 0f;
	public static float mEncryptTimeEnd = 0f;
	public static float mDecryptTimeStart = 0f;
	public static float mDecryptTimeEnd = 0f;
	
	/// <summary>
	/// A targetFrameRate of -1 leaves the platform's default rate in place until MainInit sets 60
	/// after loading.
	/// </summary>
	private void	Start()
	{	
		// FPSを上げる
		Application.targetFrameRate = -1;

		mProgressTextGameObjectInfo = new GameObjectInfo(
			GameObjectInfo.NullAction, // Awake
			GameObjectInfo.NullAction, // Start
			GameObjectInfo.NullAction, // InitAction
			GameObjectInfo.NullAction, // UpdateAction
			string.Empty,	//	name
			GT.font,
			9,
			-4.75f,
			-1.0f,
			1.6f,
			1.0f,
			0.0f,
			0.0f,
			0.0f,
			0.0f,
			0,
			0,
			0,
			0,
			0,
			string.Empty,  // modelDataNameFrame
			string.Empty,  // modelDataNameButtonMain
			string.Empty,  // ModelDataNameAmmoUI 
			"Loading",  // text
			null,	//	color
			TextAnchor.UpperRight	//	textAnchor
        );
		mProgressTextGameObjectInfo.mGameObjectID = 0;
		// The object must be instantiated before it can be parented or have its text updated
		// below.
		CSTextGameObject.InstantGameObject(mProgressTextGameObjectInfo);
		// Requires a scene object named BackgroundQuad; the text then moves with that background.
		mProgressTextGameObjectInfo.mGameObject.transform.parent = GameObject.Find("BackgroundQuad").transform;
		
		CSGameObject.SetActive(mProgressTextGameObjectInfo.mGameObject, true);
		CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading");
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	//	スリープしない
		// カメラを中央に寄せる(OnPostRenderでメインカメラの投影位置を変更している)
		CSView.SetCameraPos();
		CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading.");
		RenderSettings.fog				= false;
		RenderSettings.ambientLight	= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		// MainInit runs as a coroutine, so Start returns at once while loading continues over
		// later frames.
		StartCoroutine( MainInit() );
	}
        	public static DateTime mDateTime;

	/**
	 * Description	:マスターデータ生成処理
	 * @param 	:none
	 * @return	:none
	 */
	public	IEnumerator	MainInit()
	{
		CSBaseParam	cs_baseparam = new CSBaseParam();
		
        // バージョンチェック
        CSCommunication mCSCommunication = CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>();
        // Awaited, so the version request finishes before the CRC flag is read.
        yield return StartCoroutine(mCSCommunication.DownlLoadVersionRequest("http://vg01ver.version.example/ver/bhy5GHaqs.php"));
		
        // クライアントのCRCチェックを行っている場合はここで処理終了
        if (CSBaseParam.GetCRCFlag)
        {
            CachingLoad cs_crc = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
            StartCoroutine(cs_crc.GetCRC());
            yield break;
        }
        
        // 文字をセット
        CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading..");
        mProgress = 0;
		// Resourcesからコンポーネント組み込まず、直freadでCachesにデータ転送
		CachingLoad	cs_cachingload	= CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		// Each stage is awaited, so caching load, base parameters and Init run strictly one after
		// another.
		yield return StartCoroutine(cs_cachingload.Init());	
				
        // 文字をセット
        CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading...");
        mProgress = 0;
		yield return StartCoroutine(cs_baseparam.Init());
		yield return StartCoroutine(Init());
		
        // Hidden only after Init has finished, including its transition to the opening.
        CSGameObject.SetActive(mProgressTextGameObjectInfo.mGameObject, false);
        
		Application.targetFrameRate = 60;
    }
    
    /// <summary>
	 /// Description	:
	 /// @param 	:none
	 /// @return	:none
	 /// </summary>	
	public	IEnumerator	Init()
	{
		Test();

        // 文字をセット
		CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading");
		// フォントの初期化
		yield return StartCoroutine(CSTextGameObject.InitText());
		
		// サウンドの読み込み
        CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading.");
		yield return StartCoroutine(CSSound.InitSound());
        CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading..");
		
		//	アトラスのキャッシュを生成する
		//	全角ひらがな、全角カタカナ、半角英数、・、→、：、%を事前にキャッシュしておく
		if( CSBaseParam.CreateAtlasFlag ) {
			CSAtlas.CreateAtlasDebug();
		}
		yield return StartCoroutine(CSAtlas.PreCreateCache());
        CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading");
		
		CSView.CreateWallpaper();    
		
		yield return null;
        CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading.");
		
		// システムメニュー生成
		yield return StartCoroutine(CSSystemMenu.CreatemSystemMenuDic());
		
        // A fresh dictionary replaces any earlier one before the screens below are built.
        CSListView.mScrollListDic = new Dictionary<ListViewID, CSListView>();
		yield return StartCoroutine(CSMessageBox.CreatemMessageBoxDic());
		yield return StartCoroutine(CSModalScreen.CreatemModalScreenDic());
		yield return StartCoroutine(CSCommonScreen.CreateCommonScreenDic());
		yield return StartCoroutine(CSEffect.CreateEffectListDic());
        
        // 文字をセット
		CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading");
		yield return null;
		
		// Runs only after every dictionary above has been created.
		CSTransit.Transition(TransitionID.opening);
        
        CSTextGameObject.UpdateText(mProgressTextGameObjectInfo, "Loading.");
        yield break;
    }

	/**
	 * Description	:フレーム単位で実行されるコールバック
	 * @param 	:none
	 * @return	:none
	 */
	private	void	Update()
	{
		// While forced termination is set, none of the per-frame screen updates run.
		if(CSBaseParam.mForcedTerminationFlag)
		{
			return;
		}

		CSInvestigateMapScreen.NextSpot();
        CSVerticalExpeditionListScreen.UpdateTimerTexts();
		CSADVScreen.UpdateViewingMessage();
		CSClockScreenAnimation.OnUpdate();
		CSTreatmentScreen.UpdateHPText();
	}	
	
	/**
	 * Description	:
	 * @param 	:none
	 * @return	:none
	 */
	public	void	Test()
	{
	}
	
	//	解凍テスト
	private	void	TestCSDotNetZip()
	{
		CSDotNetZip cSDotNetZip = new CSDotNetZip();
		
		CSDotNetZip.CreateZipFile(new List<string>(){"C:\\ZipSample\\ファイル1.txt", "C:\\ZipSample\\ファイル2.bmp"}, "C:\\ZipSample\\サンプル.zip");
		CSDotNetZip.UnZipFile("C:\\ZipSample\\サンプル.zip", "C:\\ZipSample\\サンプル解凍後");
	}
	
	//	解像度を変えて実行速度テストするためのテストコード
	private	void TestRenderingResolution()
	{
		// ターゲットとなる縦幅
		float	targetSize = 1024;
		
		// 指定する解像度  
		float	percent = targetSize / Screen.height;
    	// Scales the resolution down to a height of 1024 but never up. For a height of 2048,
    	// percent is 0.5, so 1536x2048 becomes 768x1024. For a height of 768, percent is 1.33 and
    	// is clamped to 1. The last argument is the preferred refresh rate.
    	percent = percent > 1 ? 1 : percent;
    	int width	= (int)(Screen.width * percent); 
        int height	= (int)(Screen.height * percent);

        Screen.SetResolution(width, height, true, 15);
	}	
	
	//	フレームレート制限テスト
	private	void	TestSetFPS()
	{
		// vSync is turned off because a targetFrameRate has no effect while vSync is on.
		QualitySettings.vSyncCount = 0;

		Application.targetFrameRate = 5;
	}	
	
	//	HTTP通信テスト
	private	void	TestHttpCommunication()
	{
		CSCommunication cs_communication = CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>();
		cs_communication.DownlLoadHTMLRequest("http://www.studio.example/");
		cs_communication.DownLoadRequest("ss01.jpg", "http://app00.studio.example/god_room/img/ss01.jpg");
	}
}
