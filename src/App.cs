/*
 * App keeps the game's master data tables and the current play data in one component, reached
 * through the static Instance. Awake sets that instance and makes the save directory, and Start
 * hands control to DownloadingScene, set up to go on to TitleScene. Each table is filled and
 * emptied through its own Add and Clear methods; lookups search linearly and return null when
 * nothing matches. Unit icon atlases are loaded per unit by the LoadUnitIcon coroutine once units
 * are present, and clearing units also throws away those icons and the loaded flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// アプリケーション（最初のシーンが持つ。マスターデータとプレイデータを保持する）
/// </summary>
public class App : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is null before any App has woken and again after that App is destroyed.
	/// </summary>
	private static App s_Instance;
	public static App Instance { get { return s_Instance; } }

	/// <summary>
	/// Stays null until LoadPlayData runs; SavePlayData dereferences it, so that method needs
	/// LoadPlayData first.
	/// </summary>
	private PlayData m_PlayData = null;
	public PlayData PlayData { get { return m_PlayData; } }

	/// <summary>
	/// セーブデータの保存先
	/// </summary>
	public string SAVEDATA_DIRECTORYNAME { get { return Application.persistentDataPath + "/SaveData"; } }

	// マスターデータ
	private List<Profile> m_Profiles = new List<Profile>();
	private List<Unit> m_Units = new List<Unit>();
	private List<Item> m_Items = new List<Item>();
	/// <summary>
	/// A dictionary keyed by ID, so adding a skill with an existing ID replaces the old one; the
	/// lists keep duplicates and Find returns the first match.
	/// </summary>
	private Dictionary<uint, SpecialSkill> m_SpecialSkills = new Dictionary<uint, SpecialSkill>();	// 通常スキルとは別に持つ（ClearAllDefaultSkillsで消さない）
	private List<Skill> m_Skills = new List<Skill>();
	private List<Equip> m_Equips = new List<Equip>();
	private List<Scenario> m_Scenarios = new List<Scenario>();
	private List<Expedition> m_Expeditions = new List<Expedition>();
	private List<Mission> m_Missions = new List<Mission>();
	private List<PlayerExp> m_PlayerExps = new List<PlayerExp>();
	private UnitExpTable m_UnitExpTable = new UnitExpTable();
	private List<UnitStrengtheingTable> m_UnitStrengtheingTables = new List<UnitStrengtheingTable>();
	private List<Reward> m_Rewards = new List<Reward>();
	private List<GachaTable> m_GachaTables = new List<GachaTable>();
	private List<ShopItem> m_ShopItems = new List<ShopItem>();

	// ユニットアイコンのアトラス（ユニットID → アトラス）
	private Dictionary<uint, UIAtlas> m_UnitIcons = new Dictionary<uint, UIAtlas>();
	/// <summary>
	/// Becomes true only when LoadUnitIcon has gone through every unit; ClearAllDefaultUnits sets
	/// it back to false.
	/// </summary>
	private bool m_IsLoadedUnitIcons = false;

	void Awake()
	{
		s_Instance = this;
		// CreateDirectory does nothing if the folder exists, and it ensures that files written
		// under it, such as the asset version file, have a folder to go in.
		System.IO.Directory.CreateDirectory(SAVEDATA_DIRECTORYNAME);
	}

	void Start()
	{
		// マスターデータの取得からタイトルへ（SceneManagerが表示し、タイトルへの切り替えで隠す）
		Scene.FindScene<DownloadingScene>().Setup(typeof(TitleScene));
		// Setup runs before ChangeScene, so the follow-on scene type is set before the change
		// starts.
		SceneManager.Instance.ChangeScene<DownloadingScene>();
	}

	void OnDestroy()
	{
		// Awake overwrites the instance unconditionally, so this check keeps a destroyed older App
		// from clearing the reference a newer one holds.
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	#region PlayData
	public void LoadPlayData()
	{
		// The existing PlayData object is reused, so a second call loads into the same instance.
		if (m_PlayData == null)
		{
			m_PlayData = new PlayData();
		}
		m_PlayData.Load();
	}

	public void SavePlayData()
	{
		m_PlayData.Save();
	}

	public void SaveAsserBundleVersion(string version, int revision)
	{
		// The file holds the version and the revision separated by a tab.
		Define.WriteText(SAVEDATA_DIRECTORYNAME + "/assetversion.txt", version + "\t" + revision);
	}
	#endregion

	#region UnitIcon
	public bool IsLoadedUnitIcons()
	{
		return m_IsLoadedUnitIcons;
	}

	// 各ユニットのアトラス（units/u<ID> の <ID>_atlas、アイコンは <ID>_21）を読み込む
	public IEnumerator LoadUnitIcon()
	{
		// Units are handled in list order, one bundle at a time, each load awaited before the next
		// starts.
		for (int i = 0; i < m_Units.Count; i++)
		{
			uint id = m_Units[i].ID;
			AssetBundlesLoader loader = new AssetBundlesLoader("units/u" + id);
			yield return StartCoroutine(loader.Load());

			AssetBundleRef assetRef = loader.GetAssetBundle(0);
			// A unit whose bundle did not load is skipped, so GetUnitIconAtlasFromID returns null
			// for it.
			if (assetRef == null) continue;

			GameObject atlasObject = assetRef.LoadAsset<GameObject>(id + "_atlas.prefab");
			if (atlasObject != null)
			{
				m_UnitIcons[id] = atlasObject.GetComponent<UIAtlas>();
			}
			// The bundle is unloaded after each unit whether or not its atlas prefab was found.
			assetRef.UnloadBundle();
		}
		m_IsLoadedUnitIcons = true;
	}

	public UIAtlas GetUnitIconAtlasFromID(uint id)
	{
		UIAtlas atlas = null;
		// TryGetValue leaves atlas null when the ID has no entry.
		m_UnitIcons.TryGetValue(id, out atlas);
		return atlas;
	}
	#endregion

	#region Profile
	public void AddProfile(Profile profile) { m_Profiles.Add(profile); }
	public void ClearProfile() { m_Profiles.Clear(); }
	public Profile FindProfile(uint id) { return m_Profiles.Find(p => p.ID == id); }
	#endregion

	#region Unit
	public int DefaultUnitsCount { get { return m_Units.Count; } }
	public void AddDefaultUnit(Unit unit) { m_Units.Add(unit); }
	/// <summary>
	/// Icons and the flag go with the units, so LoadUnitIcon must be run again after new units are
	/// added.
	/// </summary>
	public void ClearAllDefaultUnits() { m_Units.Clear(); m_UnitIcons.Clear(); m_IsLoadedUnitIcons = false; }
	public Unit FindUnit(uint id) { return m_Units.Find(u => u.ID == id); }
	/// <summary>
	/// Indexes the list directly; an index outside 0..DefaultUnitsCount-1 throws.
	/// </summary>
	public Unit GetUnit(int index) { return m_Units[index]; }
	public Unit[] GetUnitAll() { return m_Units.ToArray(); }
	// 図鑑に載るユニット
	public Unit[] GetUnitUseAlbumData() { return m_Units.FindAll(u => u.AlbumID != 0).ToArray(); }
	#endregion

	#region Item
	public void AddDefaultItem(Item item) { m_Items.Add(item); }
	public void ClearAllDefaultItems() { m_Items.Clear(); }
	public Item FindItem(uint id) { return m_Items.Find(i => i.ID == id); }
	#endregion

	#region Skill
	public void AddSpecialSkill(SpecialSkill skill) { m_SpecialSkills[skill.ID] = skill; }
	public SpecialSkill FindSpecialSkill(uint id) { SpecialSkill skill = null; m_SpecialSkills.TryGetValue(id, out skill); return skill; }
	public SpecialSkill[] GetSpecialSkillAll() { return m_SpecialSkills.Values.ToArray(); }

	public void AddDefaultSkill(Skill skill) { m_Skills.Add(skill); }
	public void ClearAllDefaultSkills() { m_Skills.Clear(); }
	public Skill FindSkill(uint id) { return m_Skills.Find(s => s.ID == id); }
	#endregion

	#region Equip
	public void AddDefaultEquipo(Equip equip) { m_Equips.Add(equip); }
	public void ClearAllDefaultEquips() { m_Equips.Clear(); }
	public Equip FindEquip(uint id) { return m_Equips.Find(e => e.ID == id); }
	/// <summary>
	/// Both level bounds are inclusive: minLv 1 and maxLv 10 take equips of that type with Lv 1
	/// through 10.
	/// </summary>
	public Equip[] FindEquips(Define.EQUIP_TYPE type, int minLv, int maxLv) { return m_Equips.FindAll(e => e.Type == type && minLv <= e.Lv && e.Lv <= maxLv).ToArray(); }
	#endregion

	#region Scenario
	public int DefaultScenarioCount { get { return m_Scenarios.Count; } }
	public void AddDefaultScenario(Scenario scenario) { m_Scenarios.Add(scenario); }
	public void ClearAllDefaultScenarios() { m_Scenarios.Clear(); }
	public Scenario FindScenario(int id) { return m_Scenarios.Find(s => s.ID == id); }
	public Scenario GetScenario(int index) { return m_Scenarios[index]; }
	#endregion

	#region Expedition
	public void AddDefaultExpedition(Expedition expedition) { m_Expeditions.Add(expedition); }
	public void ClearDefaultExpedition() { m_Expeditions.Clear(); }
	public Expedition FindExpedition(uint id) { return m_Expeditions.Find(e => e.ID == id); }
	public Expedition[] GetExpeditionAll() { return m_Expeditions.ToArray(); }
	#endregion

	#region Mission
	public void AddDefaultMission(Mission mission) { m_Missions.Add(mission); }
	public void ClearDefaultMission() { m_Missions.Clear(); }
	public Mission FindMission(uint id) { return m_Missions.Find(m => m.ID == id); }
	public Mission[] GetAllMission() { return m_Missions.ToArray(); }
	#endregion

	#region Exp
	public void AddPlayerExpTable(PlayerExp exp) { m_PlayerExps.Add(exp); }
	public void ClearPlayExpTable() { m_PlayerExps.Clear(); }
	public PlayerExp FindPlayerExp(int lv) { return m_PlayerExps.Find(e => e.Lv == lv); }
	public UnitExpTable UnitExpTable { get { return m_UnitExpTable; } }
	#endregion

	#region UnitStrengtheingTable
	public void AddUnitStrengtheingTable(UnitStrengtheingTable table) { m_UnitStrengtheingTables.Add(table); }
	public void ClearUnitStrengtheingTables() { m_UnitStrengtheingTables.Clear(); }

	// 強化テーブルの最大レベルのデータ
	public UnitStrengtheingTable.StrengtheingData GetUnitStrengthMaxLvData(uint unitId)
	{
		// int.MaxValue as the level asks the table for its top entry; unitId must name a loaded
		// unit, since FindUnit's result is dereferenced.
		return FindStrengtheingData(FindUnit(unitId).StrengtheingID, int.MaxValue);
	}

	// ユニットのレベル以下で一番近いデータ
	public UnitStrengtheingTable.StrengtheingData GetUnitStrengthNearestData(PlayData.UnitData unitData)
	{
		// Looks up by the unit's base strengthening table and its current level.
		return FindStrengtheingData(unitData.BaseUnit.StrengtheingID, unitData.Lv);
	}

	private UnitStrengtheingTable.StrengtheingData FindStrengtheingData(uint tableId, int lv)
	{
		UnitStrengtheingTable table = m_UnitStrengtheingTables.Find(t => t.ID == tableId);
		// An unknown table ID yields null rather than throwing.
		return table != null ? table.FindNearestData(lv) : null;
	}
	#endregion

	#region Reward
	public void AddRewardData(Reward reward) { m_Rewards.Add(reward); }
	public void ClearRewardData() { m_Rewards.Clear(); }
	public Reward FindReward(uint id) { return m_Rewards.Find(r => r.ID == id); }
	#endregion

	#region Gacha
	public void AddGachaTable(GachaTable table) { m_GachaTables.Add(table); }
	public void ClearGachaTables() { m_GachaTables.Clear(); }
	public GachaTable FindGachaTable(uint id) { return m_GachaTables.Find(g => g.ID == id); }
	public GachaTable GetGachaTableAt(int index) { return m_GachaTables[index]; }
	#endregion

	#region Shop
	public void AddShopItem(ShopItem item) { m_ShopItems.Add(item); }
	public void ShopItemClearAll() { m_ShopItems.Clear(); }
	/// <summary>
	/// Returns the matching items in the order they were added.
	/// </summary>
	public ShopItem[] GetShopItemsFromCategory(ShopItem.ProductCategory category) { return m_ShopItems.FindAll(s => s.Category == category).ToArray(); }
	#endregion
}
