using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GimmickParamInfo
{
    public GimmickParamInfo(){}

    public GimmickParamInfo(GT type, Type script, Color materialColor)
    {
        mType = type;
        mScript = script;
        mColor = materialColor ;
    }

    public GT mType { get; set; }
    public Type mScript { get; set; }
    public Color mColor { get; set; }
}

/// <summary>
/// ゲームオブジェクトのインストラクション構造.
/// </summary>
public class GameObjectInfo
{
	public GameObjectInfo(){}

	/// <summary>
	/// Initializes a new instance of the <see cref="GameObjectInfo"/> class.
	/// </summary>
	/// <param name="tapAction">
	/// インスペクターで設定必須.タップ時に呼び出されるオブジェクト.RoomName.ClassName.FunctionName.
	/// <param name="longTapAction">
	/// インスペクターで設定必須.長押し時に呼び出されるオブジェクト.RoomName.ClassName.FunctionName.
	/// <param name="flickAction">
	/// インスペクターで設定必須.フリック時に呼び出されるオブジェクト.RoomName.ClassName.FunctionName.
	/// <param name="waitingAction">
	/// インスペクターで設定必須.ウェイト時に呼び出されるオブジェクト.RoomName.ClassName.FunctionName.
	/// <param name="fileName">
	/// インスペクターで設定必須.リソースのファイル名.プレハブやテキストのファイル名を記載.
	/// <param name="responseType">
	/// インスペクターで設定必須.当たり判定のタイプ.四角，円の別.
	/// <param name="posX">
	/// インスペクターで設定必須.当たり判定のX座標.8列11行.
	/// <param name="posY">
	/// インスペクターで設定必須.当たり判定のY座標.8列11行.
	/// <param name="posZ">
	/// インスペクターで設定必須.当たり判定のZ座標.
	/// <param name="width">
	/// インスペクター設定時により下位のプレハブが拡大される.当たり判定の横幅.
	/// <param name="height">
	/// インスペクター設定時により下位のプレハブが拡大される.当たり判定の縦幅.
	/// <param name="angle">
	/// インスペクター設定時により下位のプレハブが拡大される.当たり判定の回転.
	/// <param name="responsePosZ">
	/// インスペクターで設定必須.当たり判定が複数重なっているとき，重なりの表示順.Z値を規定する.
	/// <param name="responseWidth">
	/// インスペクターで設定任意.当たり判定の横幅.
	/// <param name="responseHeight">
	/// インスペクターで設定任意.当たり判定の縦幅.
	/// <param name="roomID">
	/// インスペクターで設定必須.部屋名のID.サーバー機器で採番.
	/// <param name="roomSubID">
	/// インスペクターで設定任意.遷移先の部屋ID.現状開放していない.
	/// <param name="animationTileX">
	/// インスペクターで設定任意.アニメーション時のタイル数X.現状使っていない.
	/// <param name="animationTileY">
	/// インスペクターで設定任意.アニメーション時のタイル数Y.現状使っていない.
	/// <param name="framesPerSecond">
	/// インスペクターで設定任意.アニメーション時のFPS. 現状使っていない.
	/// <param name="seFileName">
	/// インスペクターで設定任意.SEリソースのファイル名.
	/// <param name="generalFlag">
	/// インスペクターで設定任意.汎用フラグ.状態分岐制御に使用.
	/// <param name="generalMaxFlag">
	/// インスペクターで設定任意.汎用フラグ最大値.状態分岐制御に使用.
	/// </param>
	public GameObjectInfo
    (
        Action<GameObject> tapAction, 
        Action<GameObject> longTapAction, 
        Action<GameObject> flickAction, 
        Action<GameObject> waitingAction, 
        string fileName, 
        GT responseType, 
        float posX, 
        float posY,
        float posZ, 
        float width, 
        float height, 
        float angle, 
        float responsePosZ, 
        float responseWidth, 
        float responseHeight, 
        int roomID, 
        int roomSubID, 
        int animationTileX, 
        int animationTileY, 
        int framesPerSecond,
        string seFileName, 
        string generalFlag, 
        string generalMaxFlag, 
        string message,
        Color ? color,
        TextAnchor textAnchor
    )
	{
		mTapAction = tapAction;
		mLongTapAction = longTapAction; ;
		mFlickAction = flickAction;
		mWaitingAction = waitingAction;
		mFileName = fileName;
		mType = GT.general;
		// Only font and cover keep their own type in mType; every other hit type is stored as
		// general. mResponseType always keeps the value passed in.
		if ((responseType == GT.font) || (responseType == GT.cover))
        {
            //パラメータも何もいらない，
            mType = responseType;
        }
        mPosX = posX;
		mPosY = posY;
		mPosZ = posZ;
		mWidth  = width;
		mHeight = height;
		mDepth  = 1f;
		mAngle  = angle;
		mResponseType = responseType;
		// The hit area has no position arguments of its own and always starts at the object's X
		// and Y.
		mResponsePosX = posX;
		mResponsePosY = posY;
        mResponsePosZ = responsePosZ;
        // The hit area must sit strictly in front of the object on Z. If it is equal or behind, it
        // is moved to posZ minus CSGameObject.mDefaultDiffResponsePosZ, so posZ 10 with
        // responsePosZ 12 becomes 10 minus that difference.
        if (mResponsePosZ >= posZ)
        {
            mResponsePosZ = posZ - CSGameObject.mDefaultDiffResponsePosZ;
        }
        mResponseWidth = responseWidth;
        // A width of zero or less means not set, so the hit area takes the object's width; the
        // same applies to the height below.
        if (mResponseWidth <= 0)
        {
            mResponseWidth = width;
        }
        mResponseHeight = responseHeight;
        if (mResponseHeight <= 0)
        {
            mResponseHeight = height;
        }   
        mResponseDepth  = 1f;
		mResponseAngle  = angle;
		mRoomID = roomID;
		mRoomSubID = roomSubID;
		mAnimationTileX = animationTileX;
		mAnimationTileY = animationTileY;
		mFramesPerSecond = framesPerSecond;
        mExpandedAnimationInfo = null;
        mSEFileName = seFileName;
        mGameObject = null;
        mResponseGameObject = null;
        mGeneralFlag = generalFlag;
        mGeneralMaxFlag = generalMaxFlag;
		mMessage = message;
		mTextAnchor = textAnchor;
		//以下システムで採番.
		mGameObjectID = -1;
        mColor = color ; 
	}

	/// <summary>
	/// タップアクションを取得または設定します.
	/// </summary>
	/// <value>
	/// The m tap action.
	/// </value>
	public Action<GameObject> mTapAction { get; set; }

	/// <summary>
	/// 長押しアクションを取得または設定します.
	/// </summary>
	/// <value>
	/// The m long tap action.
	/// </value>
	public Action<GameObject> mLongTapAction { get; set; }

	/// <summary>
	/// フリックアクションを取得または設定します.
	/// </summary>
	/// <value>
	/// The m flick action.
	/// </value>
	public Action<GameObject> mFlickAction { get; set; }

	/// <summary>
	/// ウェイトアクションを取得または設定します.
	/// </summary>
	/// <value>
	/// The m waiting action.
	/// </value>
	public Action<GameObject> mWaitingAction { get; set; }

	/// <summary>
	/// 当たり判定のタイプを取得または設定します.
	/// </summary>
	/// <value>
	/// The type of the m response.
	/// </value>
	public GT mResponseType { get; set; }

	/// <summary>
	/// 当たり判定のX座標を取得または設定します.
	/// </summary>
	/// <value>
	/// The m response position x.
	/// </value>
	public float mResponsePosX { get; set; }

	/// <summary>
	/// 当たり判定のY座標を取得または設定します.
	/// </summary>
	/// <value>
	/// The m response position y.
	/// </value>
	public float mResponsePosY { get; set; }

	/// <summary>
	/// 当たり判定のZ座標を取得または設定します.
	/// </summary>
	/// <value>
	/// The m response position z.
	/// </value>
	public float mResponsePosZ { get; set; }

	/// <summary>
	/// 当たり判定の幅を取得または設定します.
	/// </summary>
	/// <value>
	/// The m width of the response.
	/// </value>
	public float mResponseWidth { get; set; }

	/// <summary>
	/// 当たり判定の高さを取得または設定します.
	/// </summary>
	/// <value>
	/// The m height of the response.
	/// </value>
	public float mResponseHeight { get; set; }

	/// <summary>
	/// 当たり判定の奥行を取得または設定します.全面に配置される.使用停止.
	/// </summary>
	/// <value>
	/// The m depth of the response.
	/// </value>
	public float mResponseDepth { get; set; }

	/// <summary>
	/// 当たり判定の回転率を取得または設定します.
	/// </summary>
	/// <value>
	/// The m response angle.
	/// </value>
	public float mResponseAngle { get; set; }

	/// <summary>
	/// 当たり判定のゲームオブジェクトを取得または設定します.シーンで当たり判定を使用する際は対象オブジェクトは必須.
	/// </summary>
	/// <value>
	/// The m response game object.
	/// </value>
	public GameObject mResponseGameObject { get; set; }

	/// <summary>
	/// リソースのファイル名を取得または設定します.
	/// </summary>
	/// <value>
	/// The name of the m file.
	/// </value>
	public string mFileName { get; set; }

	/// <summary>
	/// オブジェクトのタイプを取得または設定します.st_flagは「公開」のフラグ.
	/// </summary>
	/// <value>
	/// The type of the m.
	/// </value>
	public GT mType { get; set; }

	/// <summary>
	/// オブジェクトのX座標を取得または設定します.
	/// </summary>
	/// <value>
	/// The m position x.
	/// </value>
	public float mPosX { get; set; }

	/// <summary>
	/// オブジェクトのY座標を取得または設定します.
	/// </summary>
	/// <value>
	/// The m position y.
	/// </value>
	public float mPosY { get; set; }

	/// <summary>
	/// オブジェクトのZ座標を取得または設定します.
	/// </summary>
	/// <value>
	/// The m position z.
	/// </value>
	public float mPosZ { get; set; }

	/// <summary>
	/// オブジェクトの幅を取得または設定します.
	/// </summary>
	/// <value>
	/// The width of the m.
	/// </value>
	public float mWidth { get; set; }

	/// <summary>
	/// オブジェクトの高さを取得または設定します.
	/// </summary>
	/// <value>
	/// The height of the m.
	/// </value>
	public float mHeight { get; set; }

	/// <summary>
	/// オブジェクトの奥行き高さを取得または設定します.
	/// </summary>
	/// <value>
	/// The depth of the m.
	/// </value>
	public float mDepth { get; set; }

	/// <summary>
	/// オブジェクトの回転率を取得または設定します.
	/// </summary>
	/// <value>
	/// The m angle.
	/// </value>
	public float mAngle { get; set; }

	/// <summary>
	/// ゲームオブジェクトを取得または設定します.フリックの対象となるオブジェクト.使用は任意.
	/// </summary>
	/// <value>
	/// The m game object.
	/// </value>
	public GameObject mGameObject { get; set; }

	/// <summary>
	/// 部屋名のIDを取得または設定します.
	/// </summary>
	/// <value>
	/// The m room I.
	/// </value>
	public int mRoomID { get; set; }

	/// <summary>
	/// 遷移先の部屋IDを取得または設定します.使用停止.
	/// </summary>
	/// <value>
	/// The m destination I.
	/// </value>
	public int mRoomSubID { get; set; }

	/// <summary>
	/// Neither the constructor, the loader nor CopyGameObjectInfo sets these.
	/// </summary>
	public int mTransitionID { get; set; }
	public int mTransitionSubID { get; set; }

	/// <summary>
	/// アニメーション時のタイル数Xを取得または設定します.
	/// </summary>
	/// <value>
	/// The m animation tile x.
	/// </value>
	public int mAnimationTileX { get; set; }

	/// <summary>
	/// アニメーション時のタイル数Yを取得または設定します.
	/// </summary>
	/// <value>
	/// The m animation tile y.
	/// </value>
	public int mAnimationTileY { get; set; }

	/// <summary>
	/// アニメーション時のFPSを取得または設定します.
	/// </summary>
	/// <value>
	/// The m frames per second.
	/// </value>
	public int mFramesPerSecond { get; set; }

	/// <summary>
	/// テクスチャの大きさを取得または設定します.
	/// </summary>
	/// <value>
	/// The m size.
	/// </value>
	public Vector2 mSize { get; set; }

	/// <summary>
	/// アニメーション時のオフセットを取得または設定します.
	/// </summary>
	/// <value>
	/// The m offset.
	/// </value>
	public Vector2 mOffset { get; set; }

	/// <summary>
	/// アニメーション情報を取得または設定します.
	/// </summary>
	/// <value>
	/// The m expanded animation info.
	/// </value>
	public ExpandedAnimationInfo mExpandedAnimationInfo { get; set; }

	/// <summary>
	/// SEリソースのファイル名を取得または設定します.
	/// </summary>
	/// <value>
	/// The name of the m se file.
	/// </value>
	public string mSEFileName { get; set; }

	/// <summary>
	/// 汎用フラグを取得または設定します.
	/// </summary>
	/// <value>
	/// The m general flag.
	/// </value>
	public string mGeneralFlag { get; set; }

	/// <summary>
	/// 汎用フラグ最大値を取得または設定します.
	/// </summary>
	/// <value>
	/// The m general max flag.
	/// </value>
	public string mGeneralMaxFlag { get; set; }

	/// <summary>
	/// テキストを取得または設定します.
	/// </summary>
	/// <value>
	/// The m message.
	/// </value>
	public string mMessage { get; set; }

	/// <summary>
	/// オブジェクトIDを取得または設定します.
	/// </summary>
	/// <value>
	/// The m game object I.
	/// </value>
	public int mGameObjectID { get; set; }

	/// <summary>
	/// 色を取得または設定します.
	/// </summary>
	/// <value>
	/// The color optional.
	/// </value>
	public Color ? mColor { get; set; }

    /// <summary>
    /// TextメッシュのアンカーをCenter/Left/Rightで指定します。
    /// </summary>
    public TextAnchor mTextAnchor{ get; set; }


    /// \~japanese
    /// <summary>
    /// データファイルのロード処理.ディクショナリー型のゲームオブジェクトインスタンス生成.
    /// </summary>
    /// <param name="gameObjectInfo">ゲームオブジェクト情報.</param>
    /// <param name="filename">csvテキストのファイル名.</param>
    public static IEnumerator CreateGameObjectInfo(Dictionary<int, GameObjectInfo> gameObjectInfo, string filename)
    {
        List<string> gameObjectInfoText = new List<string>();

        MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
        CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
        
        // CachingLoad.mTextInfo is read only after this yield completes, because the load callback
        // fills it.
        yield return mono.StartCoroutine
        (
            cachingLoad.CachingLoadRequest
            (
                "DataFile", 1, filename, (assetBundle, filePath) => CachingLoad.CallbackTextLoadRequest(assetBundle, filePath)
            )
        ); 

        gameObjectInfoText = CachingLoad.mTextInfo;
        int len = gameObjectInfoText.Count;
        for (int i = 0; i < len; i++)
        {
            string[] stArrayData = gameObjectInfoText[i].Split('\t');

            GameObjectInfo goInfo = new GameObjectInfo();
            // Each row is tab-separated with at least 21 columns (0 to 20); a shorter row throws
            // IndexOutOfRangeException and ends the coroutine, leaving earlier rows already in the
            // dictionary.
            goInfo.mResponseType = (GT) System.Enum.Parse(typeof(GT), stArrayData[2]);
			// Background rows are not objects: column 12 is read as a TransitionID and column 1 is
			// stored as that transition's background in CSAtlas.mBackGroundDic. The row is then
			// skipped, so it gets no ID and no entry in gameObjectInfo.
			if (goInfo.mResponseType == GT.background)
            {
				TransitionID transitionId  = (TransitionID) (int.Parse(stArrayData[12]));
                CSAtlas.mBackGroundDic[transitionId] = stArrayData[1];
                continue; 
            }

            goInfo.mGameObjectID = int.Parse(stArrayData[0]);
            // Loaded rows get NullAction rather than null. The action lookup refuses NullAction,
            // so rows from the data file cannot be found by action, only by ID.
            goInfo.mTapAction = NullAction;
            goInfo.mLongTapAction = NullAction;
            goInfo.mFlickAction = NullAction;
            goInfo.mWaitingAction = NullAction;

            // For font rows, column 1 is the text to display, not a file name.
            if (goInfo.mResponseType == GT.font)
            {
                goInfo.mFileName = null;
                goInfo.mMessage = stArrayData[1];
            }
            else
            {
                goInfo.mFileName = stArrayData[1];
                goInfo.mMessage = null;
            }

            goInfo.mType = GT.general;
            if ((goInfo.mResponseType == GT.font) || (goInfo.mResponseType == GT.cover))
            {
                goInfo.mType = goInfo.mResponseType;
            }

            // float.Parse and int.Parse use the current culture, so the decimal separator in the
            // file must match it; a bad number throws and stops loading.
            goInfo.mPosX = float.Parse(stArrayData[3]);
            goInfo.mPosY = float.Parse(stArrayData[4]);
            goInfo.mPosZ = float.Parse(stArrayData[5]);
            goInfo.mWidth = float.Parse(stArrayData[6]);
            goInfo.mHeight = float.Parse(stArrayData[7]);
            goInfo.mDepth = 1f;
            goInfo.mAngle = float.Parse(stArrayData[8]);
            goInfo.mResponsePosX = goInfo.mPosX;
            goInfo.mResponsePosY = goInfo.mPosY;
            goInfo.mResponsePosZ = float.Parse(stArrayData[9]);
            // Same Z rule as the constructor: the hit area is kept strictly below mPosZ.
            if (goInfo.mResponsePosZ >= goInfo.mPosZ)
            {
                goInfo.mResponsePosZ = goInfo.mPosZ - CSGameObject.mDefaultDiffResponsePosZ;
            }

            goInfo.mResponseWidth = float.Parse(stArrayData[10]);
            if (goInfo.mResponseWidth <= 0)
            {
                goInfo.mResponseWidth = goInfo.mWidth;
            }
            goInfo.mResponseHeight = float.Parse(stArrayData[11]);
            if (goInfo.mResponseHeight <= 0)
            {
                goInfo.mResponseHeight = goInfo.mHeight;
            }   
            goInfo.mResponseDepth = 1f;
            goInfo.mResponseAngle = goInfo.mAngle;
            goInfo.mRoomID = int.Parse(stArrayData[12]);
            goInfo.mRoomSubID = int.Parse(stArrayData[13]);
            goInfo.mAnimationTileX = int.Parse(stArrayData[14]);
            goInfo.mAnimationTileY = int.Parse(stArrayData[15]);
            goInfo.mFramesPerSecond = int.Parse(stArrayData[16]);
            goInfo.mGeneralFlag = stArrayData[17];
            goInfo.mGeneralMaxFlag = stArrayData[18];

            // 色設定
            string[] colorParam = stArrayData[19].Replace(" ",string.Empty).Replace("\r",string.Empty).Split(',');
            if ( colorParam.Length == 4 )
            {
                float r = float.Parse(colorParam[0]);
                float g = float.Parse(colorParam[1]);
                float b = float.Parse(colorParam[2]);
                float a = float.Parse(colorParam[3]);
                goInfo.mColor = new Color(r,g,b,a);
            }
            else
            {
                goInfo.mColor = null ; 
            }

            // TextAnchor
            Dictionary<string,TextAnchor> textAnchorTable = new Dictionary<string, TextAnchor>()
            {
                {"C",TextAnchor.UpperCenter},
                {"L",TextAnchor.UpperLeft},
                {"R",TextAnchor.UpperRight},
                {"c",TextAnchor.UpperCenter},
                {"l",TextAnchor.UpperLeft},
                {"r",TextAnchor.UpperRight},
            };
            // Column 20 is the last one, so a CRLF file leaves "\r" on it; stripping it lets "L\r"
            // match. An empty or unknown value falls back to UpperLeft, and only the upper row of
            // anchors can be chosen.
            string textAnchor = stArrayData[20].Replace(" ",string.Empty).Replace("\r",string.Empty);
            if ( !textAnchorTable.ContainsKey( textAnchor ) )
            {
                goInfo.mTextAnchor = TextAnchor.UpperLeft ;                 
            }
            else
            {
                goInfo.mTextAnchor = textAnchorTable[textAnchor] ;                 
            }
            // A later row with the same ID replaces the earlier one.
            gameObjectInfo[goInfo.mGameObjectID] = goInfo;
        }
    }

	/// <summary>
	/// ゲームオブジェクトのインストラクションをコピーします.
	/// </summary>
	/// <param name="destination">
	/// コピー先のゲームオブジェクトインストラクション.
	/// <param name="source">
	/// コピー元のゲームオブジェクトインストラクション.
	/// </param>
	public static void CopyGameObjectInfo(GameObjectInfo destination, GameObjectInfo source)
    {
        // A null argument is logged and ignored instead of throwing, so the destination stays
        // unchanged.
        if ((destination == null) || (source == null))
        {
            //引き数が正常ではない.
            CSBaseParam.mCSError.ErrorMessage("argument is null.");
            return;
        }

        // Copies layout, flags, text, color and anchor only. The four actions, mGameObject,
        // mResponseGameObject, mSEFileName, mExpandedAnimationInfo, mSize, mOffset and the
        // transition IDs are left as they were on the destination.
        destination.mGameObjectID  = source.mGameObjectID;
        destination.mFileName      = source.mFileName;
        destination.mResponseType  = source.mResponseType;
        destination.mType          = source.mType;
        destination.mPosX          = source.mPosX;
        destination.mPosY          = source.mPosY; 
        destination.mPosZ          = source.mPosZ;
        destination.mWidth         = source.mWidth;
        destination.mHeight        = source.mHeight; 
        destination.mDepth         = source.mDepth;
        destination.mAngle         = source.mAngle;
        destination.mResponsePosX  = source.mResponsePosX;
        destination.mResponsePosY  = source.mResponsePosY; 
        destination.mResponsePosZ  = source.mResponsePosZ;
        destination.mResponseWidth = source.mResponseWidth;
        destination.mResponseHeight= source.mResponseHeight; 
        destination.mResponseDepth = source.mResponseDepth;
        destination.mResponseAngle = source.mResponseAngle;
        destination.mRoomID        = source.mRoomID;
        destination.mRoomSubID     = source.mRoomSubID; 
        destination.mAnimationTileX= source.mAnimationTileX;
        destination.mAnimationTileY= source.mAnimationTileY;
        destination.mFramesPerSecond= source.mFramesPerSecond;
        destination.mGeneralFlag   = source.mGeneralFlag;
        destination.mGeneralMaxFlag= source.mGeneralMaxFlag; 
        destination.mMessage       = source.mMessage;
        if ( source.mColor != null )
        {
            destination.mColor         = new Color( source.mColor.Value.r,source.mColor.Value.g,source.mColor.Value.b,source.mColor.Value.a );
        }
        else
        {
            destination.mColor     = null;
        }
        destination.mTextAnchor = source.mTextAnchor;
    }

	/// <summary>
	/// インストラクションを取得します.
	/// </summary>
	/// <returns>
	/// ゲームオブジェクトのインストラクション.
	/// </returns>
	/// <param name="gameObject">
	/// ゲームオブジェクト.
	/// </param>
	public static GameObjectInfo GetGameObjectInfo(GameObject gameObject)
    {
        // Returns null without logging, unlike the other lookups.
        if (gameObject == null)
        {
            return null;
        }
        //CSAbstractInterfaceにインストラクションを格納している.
        return gameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo;
    }

    /// \~japanese
    /// <summary>
    /// インストラクションを取得します.
    /// </summary>
    /// <param name="objectName">ゲームオブジェクトのToucAction名.</param>
    public static GameObjectInfo GetGameObjectInfo(Action<GameObject> objectName)
    {
        if (objectName == null)
        {
            //引き数が正常ではない.
            CSBaseParam.mCSError.ErrorMessage("argument is null.");
            return null;
        }

        // Every loaded row shares NullAction as its tap action, so without this check the search
        // would return whichever row the dictionary enumerates first.
        if (objectName == NullAction)
        {
            //引き数がNullAction.
            CSBaseParam.mCSError.ErrorMessage("argument is null.");
            return null;
        }

        // Linear search that returns the first entry whose tap action equals the argument.
        // Delegate equality compares both target and method, so two entries with the same action
        // cannot be told apart.
        foreach(GameObjectInfo goInfo in CSBaseParam.mGameObjectInfoBase.Values)
        {
            if (goInfo.mTapAction == objectName)
            {
                return goInfo;
            }
        }
        
        //指定したActionは見つからない．
        CSBaseParam.mCSError.ErrorMessage("対象が見つからなかった.");
        return null;
    }

	/// \~japanese
	/// <summary>
	/// インストラクションを取得します.
	/// </summary>
	/// <param name="gameObjectID">ゲームオブジェクトのToucAction名.</param>
	public static GameObjectInfo GetGameObjectInfo(int gameObjectID)
	{
		// Negative IDs return null without logging; only a non-negative ID that is missing gets an
		// error message.
		if (gameObjectID < 0)
		{
			//引き数が正常ではない.
			return null;
		}
		
		if (CSBaseParam.mGameObjectInfoBase.ContainsKey(gameObjectID))
		{
			return CSBaseParam.mGameObjectInfoBase[gameObjectID];
		}

		//指定したIDは見つからない．
		CSBaseParam.mCSError.ErrorMessage("対象が見つからなかった.");
		return null;
	}

	/// \~japanese
	/// <summary>
	/// オブジェクト名を取得します.
	/// </summary>
	/// <param name="gameObject">ゲームオブジェクト.</param>
	public static Action<GameObject> GetObjectName(GameObject gameObject)
    {
        if (gameObject == null)
        {
            //引き数が正常ではない.
            CSBaseParam.mCSError.ErrorMessage("argument is null.");
            return null;
        }

        // The tap action serves as the object's name for the action-based lookups.
        return gameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mTapAction;
    }

    /// \~japanese
    /// <summary>
    /// オブジェクトを取得します.
    /// </summary>
    /// <param name="objectName">ゲームオブジェクト名.</param>
    public static GameObject GetObject(Action<GameObject> objectName)
    {
        if (objectName == null)
        {
            //引き数が正常ではない.
            CSBaseParam.mCSError.ErrorMessage("argument is null.");
            return null;
        }
        GameObjectInfo goInfo = GetGameObjectInfo(objectName);
        // Null when no entry matches or when the entry's mGameObject has not been set.
        return (goInfo == null) ? null : goInfo.mGameObject;
    }
	/// \~japanese
	/// <summary>
	/// ヌルAction.
	/// </summary>
	public static void NullAction(GameObject gameObject){}

	/// <summary>
	/// ゲームオブジェクトID.
	/// </summary>
	public enum IdType
	{
		/// <summary>
		/// Members without an explicit value count up by one from the previous member, so
		/// ListSetGetItem is 202018. Inserting a member shifts every later one until the next
		/// explicit value.
		/// </summary>
		ItemFrameSet = 202010, ItemFrameSet_pos, ListContainerSet, ListContainerSet_pos, ListContainerSetFrame, ListContainerSetTitle,
		ListContainerSetPageText, ListContainerSetBackground, ListSetGetItem,
		ListSetGetItem_pos1 = 202021, ListSetGetItem_pos2, ListSetGetItem_pos3, ListSetGetItem_pos4,
		ListSetGetItem_pos5, ListSetGetItem_pos6, ListSetGetItem_pos7, ListSetGetItem_pos8,
		GetItemContainer = 202030, GetItemImage, GetItemPossessions, GetItemPossessionsNum,
		/// <summary>
		/// This group runs 514001 to 514006. Only 514007 to 514010 are free, and a fifth new member
		/// here would silently share 514011 with RedCircleSprite.
		/// </summary>
		ItemContainer = 514001, ItemFrame, ItemImage, ItemLockIcon, ItemName, ItemEmptyFrame,
		/// <summary>
		/// Runs 514011 to 514019, ending at SmallAluminumSprite.
		/// </summary>
		RedCircleSprite = 514011, GreenTriangleSprite, PurpleDiamondSprite, YellowStarSprite, OrangeOctagonSprite,
		SkyblueCrescentSprite, BlueSquareSprite, SmallCoalSprite, SmallAluminumSprite,
		/// <summary>
		/// ExpeditionSet_floorPos is 105021 and ExpeditionContainer is 105022.
		/// </summary>
		ExpeditionSet = 105020, ExpeditionSet_floorPos, ExpeditionContainer,
		MapAreaObject = 10401021, MapAreaObject_pos, MapAreaImage, MapAreaText,
	}
}
