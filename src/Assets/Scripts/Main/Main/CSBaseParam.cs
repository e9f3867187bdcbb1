using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 共通パラメータの基底クラス(固定のGameObjectID)
/// </summary>
public class CSBaseParamBase
{
	// レイアウト表のIDと一致させること
	public enum GameObjectID
	{
		setEquipCheckBox_1					= 102016,
		playerStatusUserLevel				= 11301003,
		playerStatusUserLevelValue			= 11301004,
		playerStatusUserExp					= 11301005,
		playerStatusUserExpValue			= 11301006,
		playerStatusUnitCount				= 11301007,
		playerStatusUnitCountValue			= 11301008,
		playerStatusEquipmentCount			= 11301009,
		playerStatusEquipmentCountValue		= 11301010,
		playerStatusTreatmentHp				= 11301011,
		playerStatusTreatmentHpValue		= 11301012,
		playerStatusTreatmentSt				= 11301013,
		playerStatusTreatmentStValue		= 11301014,
		playerStatusBedCount				= 11301015,
		playerStatusBedCountValue			= 11301016,
		playerStatusInvestigateTeam			= 11301017,
		playerStatusInvestigateTeamValue	= 11301018,
		playerStatusExpeditionTeam			= 11301019,
		playerStatusExpeditionTeamValue		= 11301020,
		playerStatusEmail					= 11301021,
		playerStatusEmailValue				= 11301022,
		playerStatusCode					= 11301023,
		playerStatusCodeValue				= 11301024,
		playerStatus						= 11301030,
	}
}

/// <summary>
/// 共通パラメータ(マスターデータ・ユーザーデータの保持)
/// </summary>
public class CSBaseParam : CSBaseParamBase
{
	// デバッグ・動作切り替え
	public static bool	CreateAtlasFlag				= false;	// trueでResourcesから読み込む(アセットバンドルを使わない)
	public static bool	GetCRCFlag					= false;	// trueでCRCリスト作成のみ行う
	public static bool	DEBUG_MODE					= false;
	public static bool	EncryptionFlag				= false;	// ユーザーデータの暗号化
	public static bool	ADVMessageSkipFlag			= false;
	public static bool	mForcedTerminationFlag		= false;

	public static float	DEFAULT_BGM_VOLUME			= 0.5f;
	public static float	FLICK_RECOGNITION_VALUE		= 10.0f;
	public static float	FONT_SIZE					= 1.0f;
	public static string FONT_FILE_NAME				= "Font/font";

	public static CSError mCSError = new CSError();

	// マスターデータ
	public static Dictionary<int, GameObjectInfo>				mGameObjectInfoBase		= new Dictionary<int, GameObjectInfo>();
	public static Dictionary<TransitionID, List<int>>			mGameObjectIDDic		= new Dictionary<TransitionID, List<int>>();
	public static Dictionary<GT, GimmickParamInfo>				mGimmickParamInfo		= new Dictionary<GT, GimmickParamInfo>();
	public static Dictionary<string, TextureInfo>				mTextureInfo			= new Dictionary<string, TextureInfo>();
	public static Dictionary<AtlasType, CSAtlas>				mAtlasList				= new Dictionary<AtlasType, CSAtlas>();
	public static Dictionary<string, Dictionary<string, TextureInfo>>	mAdvTextureInfo		= new Dictionary<string, Dictionary<string, TextureInfo>>();
	public static Dictionary<string, CSAtlas>					mADVAtlasList			= new Dictionary<string, CSAtlas>();
	public static Dictionary<string, Dictionary<string, TextureInfo>>	mUnitPackTextureInfo	= new Dictionary<string, Dictionary<string, TextureInfo>>();
	public static Dictionary<string, CSAtlas>					mUnitPackAtlasList		= new Dictionary<string, CSAtlas>();
	public static Dictionary<int, CharaInfo>					mCharaInfo				= new Dictionary<int, CharaInfo>();
	public static Dictionary<int, UnitBaseInfo>					mUnitBaseInfo			= new Dictionary<int, UnitBaseInfo>();
	public static Dictionary<int, UnitUserInfo>					mUnitEnemyInfo			= new Dictionary<int, UnitUserInfo>();
	public static Dictionary<int, UnitReinforcementInfo>		mUnitReinforcementInfo	= new Dictionary<int, UnitReinforcementInfo>();
	public static Dictionary<string, UnitDetailImageInfo>		mUnitDetailImageInfo	= new Dictionary<string, UnitDetailImageInfo>();
	public static Dictionary<string, UnitADVImageInfo>			mUnitADVImageInfo		= new Dictionary<string, UnitADVImageInfo>();
	public static Dictionary<int, EquipBaseInfo>				mEquipBaseInfo			= new Dictionary<int, EquipBaseInfo>();
	public static Dictionary<WeaponType, ComposeEquipInfo>		mComposeEquipInfo		= new Dictionary<WeaponType, ComposeEquipInfo>();
	public static Dictionary<int, SkillInfo>					mSkillInfo				= new Dictionary<int, SkillInfo>();
	public static Dictionary<int, ItemBaseInfo>					mItemBaseInfo			= new Dictionary<int, ItemBaseInfo>();
	public static Dictionary<int, ShopItemBaseInfo>				mShopItemBaseInfo		= new Dictionary<int, ShopItemBaseInfo>();
	public static Dictionary<int, MapChapterInfo>				mMapChapterInfo			= new Dictionary<int, MapChapterInfo>();
	public static Dictionary<int, MapAreaInfo>					mMapAreaInfo			= new Dictionary<int, MapAreaInfo>();
	public static Dictionary<int, MapSpotInfo>					mMapSpotInfo			= new Dictionary<int, MapSpotInfo>();
	public static Dictionary<int, SpotEnemyInfo>				mSpotEnemyInfo			= new Dictionary<int, SpotEnemyInfo>();
	public static List<DropUnitInfo>							mDropUnitInfo			= new List<DropUnitInfo>();
	public static Dictionary<int, MessageBoxInfo>				mMessageBoxInfo			= new Dictionary<int, MessageBoxInfo>();
	public static Dictionary<int, MissionBaseInfo>				mMissionBaseInfo		= new Dictionary<int, MissionBaseInfo>();
	public static Dictionary<int, ExpeditionBaseInfo>			mExpeditionBaseInfo		= new Dictionary<int, ExpeditionBaseInfo>();
	public static Dictionary<int, List<ScenarioTextureInfo>>	mScenarioTextureInfo	= new Dictionary<int, List<ScenarioTextureInfo>>();
	public static Dictionary<int, ScenarioInfo>					mScenarioInfo			= new Dictionary<int, ScenarioInfo>();
	public static List<int>										mNextExp				= new List<int>();
	public static Dictionary<AttributeType, float[]>			mAttributeAttackTable	= new Dictionary<AttributeType, float[]>();

	// ユーザーデータ
	public static Dictionary<UserConfigType, string>			mUserConfigInfo			= new Dictionary<UserConfigType, string>();
	public static Dictionary<int, UnitUserInfo>					mUnitUserInfo			= new Dictionary<int, UnitUserInfo>();
	public static Dictionary<int, EquipUserInfo>				mEquipUserInfo			= new Dictionary<int, EquipUserInfo>();
	public static Dictionary<int, ItemUserInfo>					mItemUserInfo			= new Dictionary<int, ItemUserInfo>();
	public static List<TeamInfo>								mInvestigateTeamInfo	= new List<TeamInfo>();
	public static List<TeamInfo>								mExpeditionTeamInfo		= new List<TeamInfo>();
	public static List<TreatmentSpaceInfo>						mTreatmentSpaceInfo		= new List<TreatmentSpaceInfo>();
	public static Dictionary<int, MapChapterUserInfo>			mMapChapterUserInfo		= new Dictionary<int, MapChapterUserInfo>();
	public static Dictionary<int, MapAreaUserInfo>				mMapAreaUserInfo		= new Dictionary<int, MapAreaUserInfo>();
	public static Dictionary<int, MapSpotUserInfo>				mMapSpotUserInfo		= new Dictionary<int, MapSpotUserInfo>();
	public static Dictionary<int, ScenarioFlagInfo>				mScenarioFlagInfo		= new Dictionary<int, ScenarioFlagInfo>();
	public static Dictionary<int, MissionUserInfo>				mMissionUserInfo		= new Dictionary<int, MissionUserInfo>();
	public static Dictionary<int, ExpeditionUserInfo>			mExpeditionUserInfo		= new Dictionary<int, ExpeditionUserInfo>();

	// 進行中の状態
	public static List<int>				mTeamUserUUID		= new List<int>();
	public static List<int>				mTeamEnemyUUID		= new List<int>();
	public static int					mEnemyTeamID		= -1;	// -1:スポットの出現確率で決める
	public static int					mEnemyExp;
	public static int					mMapAreaID;
	public static int					mMapSpotID;
	public static LastBattleResultType	mLastBattleResult;
	public static CSMessage				mScenarioMessage;

	const string SYSTEM_DIR	= "DataFile/System/";
	const string USER_DIR	= "DataFile/User/";
	const string USER_REGIST_URL = "https://user.example/usr/aiOp.php";

	/// <summary>
	/// マスターデータ・ユーザーデータの読み込み
	/// </summary>
	public IEnumerator Init()
	{
		// 読み込むファイル("DataFile"バンドル内のアセット名は拡張子を除いたファイル名)
		//  マスター(DataFile/System/) : GameObjectInfo, TextureInfo, CharaInfo, UnitBaseInfo, UnitEnemyInfo, UnitReinforcementInfo,
		//    UnitDetailImageInfo, UnitADVImageInfo, EquipBaseInfo, ComposeEquipInfo, SkillInfo, ItemBaseInfo, ShopItemBaseInfo,
		//    MapChapterInfo, MapAreaInfo, MapSpotInfo, SpotEnemyInfo, DropUnitInfo, MessageBoxInfo, MissionBaseInfo,
		//    ExpeditionBaseInfo, ScenarioTextureInfo, Scenario/<chapterID>, NextExpInfo(0 Lv, 1 次のLvまでの経験値),
		//    AttributeAttackInfo(0 AttributeType名, 1-6 防御側AttributeTypeの値1..6への倍率)
		//  ユーザー(DataFile/User/、無ければバンドルの<名前>_txtをコピー) : UserConfigInfo_txt, UnitUserInfo_txt, EquipUserInfo_txt,
		//    ItemUserInfo_txt, InvestigateTeamInfo_txt, ExpeditionTeamInfo_txt, TreatmentSpaceInfo_txt, MapChapterUserInfo_txt,
		//    MapAreaUserInfo_txt, MapSpotUserInfo_txt, ScenarioFlagInfo_txt, MissionUserInfo_txt, ExpeditionUserInfo_txt
		//  レイアウトの列12(roomID)ごとにIDをまとめ、同じ値のTransitionIDの画面を構成する
		MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		// Both components must exist on the main camera object; every load below runs through
		// them.
		CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();

		// レイアウト
		yield return mono.StartCoroutine(GameObjectInfo.CreateGameObjectInfo(mGameObjectInfoBase, SYSTEM_DIR + "GameObjectInfo.bytes"));
		// Every TransitionID gets a list, so lookups for screens with no layout rows return an
		// empty list, not a missing key.
		foreach (TransitionID transitionID in Enum.GetValues(typeof(TransitionID)))
		{
			mGameObjectIDDic[transitionID] = new List<int>();	// 行の無い画面は空
		}
		foreach (GameObjectInfo goInfo in mGameObjectInfoBase.Values)
		{
			// roomID values that are not declared TransitionID members still get their own list.
			if (!mGameObjectIDDic.ContainsKey((TransitionID)goInfo.mRoomID))
			{
				mGameObjectIDDic[(TransitionID)goInfo.mRoomID] = new List<int>();
			}
			mGameObjectIDDic[(TransitionID)goInfo.mRoomID].Add(goInfo.mGameObjectID);
		}
		yield return mono.StartCoroutine(new TextureInfo().CreateTextureInfo(mTextureInfo, SYSTEM_DIR + "TextureInfo.bytes"));

		// ユニット
		yield return mono.StartCoroutine(new CharaInfo().CreateChara(mCharaInfo, SYSTEM_DIR + "CharaInfo.bytes"));
		// Unit data builds on the character table loaded just above, and the enemy units on the
		// unit table. This order must hold.
		yield return mono.StartCoroutine(new UnitBaseInfo().CreateUnit(mUnitBaseInfo, mCharaInfo, SYSTEM_DIR + "UnitBaseInfo.bytes"));
		yield return mono.StartCoroutine(new UnitUserInfo().CreateUnitUserInfo(mUnitEnemyInfo, mUnitBaseInfo, SYSTEM_DIR + "UnitEnemyInfo.bytes", (int)CreateUnitFlag.asset));
		yield return mono.StartCoroutine(new UnitReinforcementInfo().CreateUnitReinforcementInfo(mUnitReinforcementInfo, SYSTEM_DIR + "UnitReinforcementInfo.bytes"));
		yield return mono.StartCoroutine(new UnitDetailImageInfo().CreateUnitDetailImageInfo(mUnitDetailImageInfo, SYSTEM_DIR + "UnitDetailImageInfo.bytes"));
		yield return mono.StartCoroutine(new UnitADVImageInfo().CreateUnitADVImageInfo(mUnitADVImageInfo, SYSTEM_DIR + "UnitADVImageInfo.bytes"));

		// 装備・スキル・アイテム・ショップ
		yield return mono.StartCoroutine(new EquipBaseInfo().CreateEquipBaseInfo(mEquipBaseInfo, SYSTEM_DIR + "EquipBaseInfo.bytes"));
		yield return mono.StartCoroutine(new ComposeEquipInfo().CreateComposeEquipInfo(mComposeEquipInfo, SYSTEM_DIR + "ComposeEquipInfo.bytes"));
		yield return mono.StartCoroutine(new SkillInfo().CreateSkillInfo(mSkillInfo, SYSTEM_DIR + "SkillInfo.bytes"));
		yield return mono.StartCoroutine(new ItemBaseInfo().CreateItemBaseInfo(mItemBaseInfo, SYSTEM_DIR + "ItemBaseInfo.bytes"));
		yield return mono.StartCoroutine(new ShopItemBaseInfo().CreateShopItem(mShopItemBaseInfo, SYSTEM_DIR + "ShopItemBaseInfo.bytes"));

		// マップ
		yield return mono.StartCoroutine(new MapChapterInfo().CreateMapChapter(mMapChapterInfo, SYSTEM_DIR + "MapChapterInfo.bytes"));
		// Chapters, areas and spots load in that order because each builds on the table before it.
		// Scenarios also use the chapter table.
		yield return mono.StartCoroutine(new MapAreaInfo().CreateMapArea(mMapAreaInfo, mMapChapterInfo, SYSTEM_DIR + "MapAreaInfo.bytes"));
		yield return mono.StartCoroutine(new MapSpotInfo().CreateMapSpot(mMapSpotInfo, mMapAreaInfo, SYSTEM_DIR + "MapSpotInfo.bytes"));
		yield return mono.StartCoroutine(new SpotEnemyInfo().CreateSpotEnemyInfo(mSpotEnemyInfo, SYSTEM_DIR + "SpotEnemyInfo.bytes"));
		yield return mono.StartCoroutine(new DropUnitInfo().CreateDropUnitInfo(mDropUnitInfo, SYSTEM_DIR + "DropUnitInfo.bytes"));

		// メッセージ・ミッション・遠征・シナリオ
		yield return mono.StartCoroutine(new MessageBoxInfo().CreateMessageBoxInfo(mMessageBoxInfo, SYSTEM_DIR + "MessageBoxInfo.bytes"));
		yield return mono.StartCoroutine(new MissionBaseInfo().CreateMissionBaseInfo(mMissionBaseInfo, SYSTEM_DIR + "MissionBaseInfo.bytes"));
		yield return mono.StartCoroutine(new ExpeditionBaseInfo().CreateExpeditionBaseInfo(mExpeditionBaseInfo, SYSTEM_DIR + "ExpeditionBaseInfo.bytes"));
		yield return mono.StartCoroutine(new ScenarioTextureInfo().CreateScenarioTextureInfo(mScenarioTextureInfo, SYSTEM_DIR + "ScenarioTextureInfo.bytes"));
		yield return mono.StartCoroutine(new ScenarioInfo().CreateScenarioInfo(mScenarioInfo, mMapChapterInfo));

		// 経験値テーブル
		yield return mono.StartCoroutine(cachingLoad.CachingLoadRequest("DataFile", 1, SYSTEM_DIR + "NextExpInfo.bytes", CachingLoad.CallbackTextLoadRequest));
		// CachingLoad.mTextInfo is shared and replaced by the next load, so each table must be
		// read before the next request. Column 1 is appended in line order, so list index equals
		// line order. A malformed number throws.
		foreach (string line in CachingLoad.mTextInfo)
		{
			mNextExp.Add(int.Parse(line.Split('\t')[1]));
		}

		// 属性相性テーブル
		yield return mono.StartCoroutine(cachingLoad.CachingLoadRequest("DataFile", 1, SYSTEM_DIR + "AttributeAttackInfo.bytes", CachingLoad.CallbackTextLoadRequest));
		foreach (string line in CachingLoad.mTextInfo)
		{
			string[] stArrayData = line.Split('\t');
			// One multiplier per column after the name, e.g. 7 columns give 6 values. An unknown
			// name makes Enum.Parse throw, and a repeated name overwrites the earlier row.
			float[] correction = new float[stArrayData.Length - 1];
			for (int i = 0; i < correction.Length; i++)
			{
				correction[i] = float.Parse(stArrayData[i + 1]);
			}
			mAttributeAttackTable[(AttributeType)Enum.Parse(typeof(AttributeType), stArrayData[0])] = correction;
		}

		// ギミック(タイプごとの付与スクリプトと色)
		mGimmickParamInfo[GT.general]		= new GimmickParamInfo(GT.general, typeof(CSGeneralObject), Color.white);
		mGimmickParamInfo[GT.font]			= new GimmickParamInfo(GT.font, typeof(CSFont), Color.white);
		mGimmickParamInfo[GT.cover]			= new GimmickParamInfo(GT.cover, typeof(CSCover), Color.white);
		mGimmickParamInfo[GT.button]		= new GimmickParamInfo(GT.button, typeof(CSButton), Color.white);
		mGimmickParamInfo[GT.background]	= new GimmickParamInfo(GT.background, typeof(CSBackground), Color.white);

		// ユーザー設定と端末登録
		new UserConfigInfo().CreateUserConfigInfo(mUserConfigInfo, USER_DIR + "UserConfigInfo_txt.bytes");
		CSTimer.LoadDateTimeInfo();
		// User data below is read only after this registration coroutine finishes.
		yield return mono.StartCoroutine(CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>().UserRegistrationRequest(USER_REGIST_URL));

		// ユーザーデータ
		yield return mono.StartCoroutine(new UnitUserInfo().CreateUnitUserInfo(mUnitUserInfo, mUnitBaseInfo, USER_DIR + "UnitUserInfo_txt.bytes", (int)CreateUnitFlag.user));
		new EquipUserInfo().CreateEquipUserInfo(mEquipUserInfo, mEquipBaseInfo, USER_DIR + "EquipUserInfo_txt.bytes");
		new ItemUserInfo().CreateItemUserInfo(mItemUserInfo, mItemBaseInfo, USER_DIR + "ItemUserInfo_txt.bytes");
		new TeamInfo().CreateInvestigateTeam(mInvestigateTeamInfo, (int)TeamIndexDef.num, USER_DIR + "InvestigateTeamInfo_txt.bytes");
		new TeamInfo().CreateInvestigateTeam(mExpeditionTeamInfo, (int)TeamIndexDef.num, USER_DIR + "ExpeditionTeamInfo_txt.bytes");
		new TreatmentSpaceInfo().CreateInvestigateTeam(mTreatmentSpaceInfo, (int)TeamIndexDef.num, USER_DIR + "TreatmentSpaceInfo_txt.bytes");
		new MapChapterUserInfo().CreateMapChapterUserInfo(mMapChapterUserInfo, mMapChapterInfo, USER_DIR + "MapChapterUserInfo_txt.bytes");
		new MapAreaUserInfo().CreateMapAreaUserInfo(mMapAreaUserInfo, mMapAreaInfo, USER_DIR + "MapAreaUserInfo_txt.bytes");
		new MapSpotUserInfo().CreateMapSpotUserInfo(mMapSpotUserInfo, mMapSpotInfo, USER_DIR + "MapSpotUserInfo_txt.bytes");
		new ScenarioFlagInfo().CreateScenarioFlagInfo(mScenarioFlagInfo, USER_DIR + "ScenarioFlagInfo_txt.bytes");
		new MissionUserInfo().CreateMissionUserInfo(mMissionUserInfo, mMissionBaseInfo, USER_DIR + "MissionUserInfo_txt.bytes");
		new ExpeditionUserInfo().CreateExpeditionUserInfo(mExpeditionUserInfo, mExpeditionBaseInfo, USER_DIR + "ExpeditionUserInfo_txt.bytes");

		// 選択中の探索チーム
		mTeamUserUUID = mInvestigateTeamInfo[0].mUUIDList;
		// Starts from team 0, so an empty team list throws. If several teams are flagged, the last
		// one wins. The team's own list is assigned, not a copy.
		foreach (TeamInfo teamInfo in mInvestigateTeamInfo)
		{
			if (teamInfo.mSelectedFlag)
			{
				mTeamUserUUID = teamInfo.mUUIDList;
			}
		}
	}
}
