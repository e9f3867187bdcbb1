/// <summary>
/// 遷移先ID.レイアウトデータ12列目(部屋ID)と同じ値.
/// </summary>
public enum TransitionID
{
	/// <summary>
	/// Every value is given explicitly and runs without gaps from 0 to 46, so an ID read from
	/// layout data maps to exactly one member, and renumbering a member changes which room that
	/// data points to.
	/// </summary>
	self = 0,	//起動直後(遷移前)
	title = 1,
	opening = 2,
	characterSelect = 3,
	home = 4,
	unitList = 5,
	equipmentList = 6,
	chapterList = 7,
	expedition = 8,
	missionList = 9,
	teamBuild = 10,
	treatment = 11,
	shop = 12,
	scout = 13,
	composeEquipment = 14,
	setting = 15,
	composeEquipmentConfirm = 16,
	playerStatus = 17,
	customize = 18,
	album = 19,
	help = 20,
	areaList = 21,
	investigateMap = 22,
	teamUnitBuild = 23,
	battle = 24,
	battleResult = 25,
	adv = 26,
	sample03 = 27,
	messageBox = 28,
	systemMainHeader = 29,
	systemUserBase = 30,
	systemCoinHeader = 31,
	systemMenu2 = 32,
	systemSubMenu2 = 33,
	systemAreaTitle = 34,
	detail = 35,
	unitDetail = 36,
	unitEquipmentDetail = 37,
	unitReinforcementDetail = 38,
	unitReinforcementResultDetail = 39,
	unitEvolutionDetail = 40,
	unitDeleteDetail = 41,
	unitTreatmentDetail = 42,
	equipmentDetail = 43,
	equipmentDeletedDetail = 44,
	getItemDetail = 45,
	getUnitDetail = 46,
}

/// <summary>
/// システムメニューID.
/// </summary>
public enum SystemMenuID { mainHeader, userHeader, coinsHeader, leftMenu, subMenu, sort, areaTitle }

/// <summary>
/// スクロールリストID.
/// </summary>
public enum ListViewID
{
	/// <summary>
	/// Values are implicit, 0 to 17 in declaration order, so inserting a member shifts every later
	/// one.
	/// </summary>
	verticalUnitListScreen, verticalEquipmentListScreen, verticalMapChapterListScreen, verticalMapAreaListScreen,
	verticalMapSpotListScreen, verticalExpeditionListScreen, verticalMissionListScreen, verticalTeamBuildListScreen,
	verticalShopListScreen, verticalPlayerStatusListScreen, verticalCustomizeListScreen, horizontalTreatmentUnitListScreen,
	treatmentListScreen, horizontalTeamUnitBuildListScreen, teamUnitBuildListScreen, rectangleUnitListScreen,
	battleUnitListScreen, battleEnemyListScreen,
}

/// <summary>
/// ユーザー設定キー.名前のままファイルに保存される.
/// </summary>
public enum UserConfigType
{
	/// <summary>
	/// Values are implicit, 0 to 30 across these four lines in declaration order.
	/// </summary>
	USR_ID, USR_PASSWD, USR_EMAIL, USR_NAME, USR_LV, USR_EXP, USR_UNIT_MAX, USR_EQUIP_MAX, USR_ITEM_MAX,
	USR_BED, USR_TEAM1, USR_TEAM2, USR_SOUND, USR_SORT, USR_TIME, USR_ALBUM,
	USR_WIN, USR_DRAW, USR_ANNIHILATED, USR_LOSE_AT_DRAW, USR_WIN_AT_DRAW, USR_BATTLE, CHAPTER_AREA_SPOT,
	TEAM1_NAME1, TEAM1_NAME2, TEAM1_NAME3, TEAM1_NAME4, TEAM2_NAME1, TEAM2_NAME2, TEAM2_NAME3, TEAM2_NAME4,
}

/// <summary>
/// ゲームオブジェクトのタイプ(レイアウトデータ2列目).
/// </summary>
public enum GT { general, font, cover, button, background }

/// <summary>
/// 属性.攻撃相性表は (int)属性 - 1 で引く.
/// </summary>
public enum AttributeType { fi = 1, wi, ea, wa, li, da }

/// <summary>
/// レア度.値は治療のHP1あたりの分数と戦闘のエネルギー消費に使う.
/// </summary>
public enum RareRankType { n = 1, r, hr, sr, ssr }

/// <summary>
/// 武器種(0はアクセサリ:全員装備可).
/// </summary>
public enum WeaponType
{
	/// <summary>
	/// accessories is 0 and the weapon kinds follow implicitly, up to guitar at 12.
	/// </summary>
	accessories, sword, greatsword, archery, scythes, lance, staff, grapple, gun, book, microphone, keyboard, guitar,
	/// <summary>
	/// all and none are set apart at 98 and 99, so weapon kinds added after guitar continue from 13
	/// without colliding with them.
	/// </summary>
	all = 98, none = 99,
}

/// <summary>
/// スキル対象.
/// </summary>
public enum SkillTargetType { fm, fs, fa, es, ea }

/// <summary>
/// スキル種別.
/// </summary>
public enum SkillCategoryType { p1 }

/// <summary>
/// アイテム種別.iron(HP回復 122),magicCrystal(ST回復 121)はアイテムIDとして使う.
/// </summary>
public enum ItemType { spItem, spItem2, unit, equipment, item, magicCrystal = 121, iron = 122 }

/// <summary>
/// アトラス種別.
/// </summary>
public enum AtlasType { system, background, adv, advDetail, unitPack }

/// <summary>
/// スポットのイベント種別.
/// </summary>
public enum EventType { none, start, normal, battle, talk, other, unknown, unmovable, nonSelect, falling }

/// <summary>
/// ミッション状態.名前のまま保存される.
/// </summary>
public enum MissionStateType { unknown, disable, able, ableStandby, requesting, complete, completed }

/// <summary>
/// ミッション周期.
/// </summary>
public enum MissionEventType { daily, weekly, monthly }

/// <summary>
/// ユニット状態.名前のまま保存される.
/// </summary>
public enum UnitUserStatusType { normal, treatment, expedition }

/// <summary>
/// 最後の戦闘結果.値はシナリオフラグに入る(0は未戦闘).
/// </summary>
public enum LastBattleResultType { win = 1, lost, draw }

/// <summary>
/// 攻撃種別.
/// </summary>
public enum AttackType { normal, critical, miss, skill }

/// <summary>
/// 移動アニメーション.
/// </summary>
public enum MoveFlag { invalid, stop, repeat, delete, stopFluctuation }

/// <summary>
/// 移動方向.値を横スケールに掛ける.
/// </summary>
public enum MoveDirectionFlag { continuation = 1 }

/// <summary>
/// 拡縮アニメーション.
/// </summary>
public enum ResizeFlag { invalid, stop }

/// <summary>
/// ベッドの状態.
/// </summary>
public enum BedStatusType { unitEmpty = 0, emptyBed = -1, noSpaceBed = -2, noChangeSpace = -99 }

/// <summary>
/// エフェクトID.
/// </summary>
public enum EffectID { battleEffects }

/// <summary>
/// ソート種別.値をUSR_SORTに保存する(0が既定).ソートボタンのある種別を先に並べる(CSSystemSortはボタンの数で巡回).
/// </summary>
public enum SortTypeUnitList { getDateDescending, getDateAscending, raritydDescending, raritydAscending, charNameAscending, levelDescending, leveAscending, attribute, maxHpDescending, stDescending }
/// <summary>
/// Same members in the same order as SortTypeUnitList, so a stored value means the same sort in
/// both enums.
/// </summary>
public enum SortTypeTeamUnitBuild { getDateDescending, getDateAscending, raritydDescending, raritydAscending, charNameAscending, levelDescending, leveAscending, attribute, maxHpDescending, stDescending }
/// <summary>
/// Also mirrors SortTypeUnitList member for member, keeping values 0 to 9 aligned.
/// </summary>
public enum SortTypeReinforcementDetail { getDateDescending, getDateAscending, raritydDescending, raritydAscending, charNameAscending, levelDescending, leveAscending, attribute, maxHpDescending, stDescending }
/// <summary>
/// The order differs from the unit list: weaponType takes 2, so raritydDescending is 3 here but 2
/// there, and a saved value cannot be reused across these enums.
/// </summary>
public enum SortTypeEquipment { getDateDescending, getDateAscending, weaponType, raritydDescending, raritydAscending, weaponName, levelDescending, levelAscending }

/// <summary>
/// ボタンのゲームオブジェクトID.
/// </summary>
public enum ButtonID
{
	/// <summary>
	/// IDs run consecutively from 100001 through 100012 across these two lines.
	/// </summary>
	navi_Inv = 100001, navi_Mission = 100002, navi_Exp = 100003, navi_Shop = 100004, navi_Tre = 100005, navi_Equip = 100006,
	navi_Pro = 100007, navi_Org = 100008, navi_Member = 100009, navi_Setting = 100010, navi_Album = 100011, _UnitIcon = 100012,
	/// <summary>
	/// Stands apart from the navigation run at 106001.
	/// </summary>
	b_GetCompleteAllButton = 106001,
}

/// <summary>
/// ユニット情報の読込元.
/// </summary>
public enum CreateUnitFlag { user = 0, asset = 1 }

/// <summary>
/// ユニット最大数.
/// </summary>
public enum MaxUnitDef { num = 100 }

/// <summary>
/// チーム人数.
/// </summary>
public enum TeamIndexDef { num = 4 }

/// <summary>
/// アイテムID.
/// </summary>
public static class ItemID
{
	/// <summary>
	/// Plain int constants rather than an enum, so they compare directly with integer item IDs
	/// without casts.
	/// </summary>
	public const int Coin = 101;
	/// <summary>
	/// Bed through Equipment run from 131 to 135; ItemType's 121 and 122 fall between Coin and
	/// these without overlap.
	/// </summary>
	public const int Bed = 131;
	public const int Unit = 132;
	public const int Team1 = 133;
	public const int Team2 = 134;
	public const int Equipment = 135;
	/// <summary>
	/// Single cards run from 1001 to 1006.
	/// </summary>
	public const int PostCard1 = 1001;
	public const int PostCard2 = 1002;
	public const int PostCard3 = 1003;
	public const int PostCard4 = 1004;
	public const int PostCard5 = 1005;
	public const int PostCard6 = 1006;
	/// <summary>
	/// Sets start at 1011, leaving a gap after the single cards.
	/// </summary>
	public const int PostCardSet1 = 1011;
	public const int PostCardSet2 = 1012;
}

/// <summary>
/// ミッション画面のゲームオブジェクトID.
/// </summary>
public static class UIMission
{
	/// <summary>
	/// IDs are grouped by tens within the 512000 range: panel and container here, then row parts at
	/// 512011 to 512013 and state parts at 512021 to 512023.
	/// </summary>
	public const int EPanel = 512001;
	public const int EContainer = 512002;
	public const int ETitle = 512011;
	public const int EReword = 512012;
	public const int EGuage = 512013;
	public const int ESelect = 512021;
	public const int ERequesting = 512022;
	public const int EReceipt = 512023;
}

/// <summary>
/// カスタマイズ画面のゲームオブジェクトID.
/// </summary>
public static class UICustomize
{
	/// <summary>
	/// Consecutive from 11302011 to 11302019: the name, then four investigate entries, then four
	/// expedition entries.
	/// </summary>
	public const int ESettlementName = 11302011;
	public const int EInvestigateNavi1 = 11302012;
	public const int EInvestigateNavi2 = 11302013;
	public const int EInvestigateNavi3 = 11302014;
	public const int EInvestigateNavi4 = 11302015;
	public const int EExpeditionNavi1 = 11302016;
	public const int EExpeditionNavi2 = 11302017;
	public const int EExpeditionNavi3 = 11302018;
	public const int EExpeditionNavi4 = 11302019;
}

/// <summary>
/// メッセージボックスのゲームオブジェクトID.
/// </summary>
public static class UIGeneralMessageBox
{
	/// <summary>
	/// The only message box ID defined here.
	/// </summary>
	public const int EOkCancel = 30005;
}
