using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;

/// <summary>
/// Holds all local save state for one player. Each part is kept in memory and written to its own
/// tab-separated text file under App.Instance.SAVEDATA_DIRECTORYNAME. When a new-format file is
/// missing, most loaders fall back to a legacy file under
/// Application.persistentDataPath/DataFile/User.
/// </summary>
public class PlayData 
{
	/// <summary>
	/// Stays false until Load has run to the end. While false, Save writes nothing and returns
	/// true, so a partly loaded state never overwrites the files.
	/// </summary>
	private bool m_IsAllowSave = false;
	private PlayInfoData m_Info = null;
	private AlbumData m_AlbumData = null;
	private TutorialData m_Tutorial = null;
	private Dictionary<uint,UnitData> m_Units = null;
	private Dictionary<uint,UnitTeam> m_Teams = null;
	private Dictionary<uint, UnitTeam> m_ExpeditionTeams = null;		// 遠征チームデータ
	private List<ItemData> m_Items = null;
	private Dictionary<uint,EquipData> m_Equips = null;
	private List<ScenarioData> m_Scenarios = null;
	private Dictionary<uint, ExpeditionData> m_Expeditions = null;		// 遠征データ
	private Dictionary<uint, MissionData> m_Missions = null;

	// プレイヤー情報
	private int m_Lv = 0;		// レベル
	private string m_Name;		// 名前
	private int m_Stamina = 0;		// スタミナ
	/// <summary>
	/// Stamina above the maximum is kept here because m_Stamina itself is always clamped to
	/// m_MaxStamina.
	/// </summary>
	private int m_OverStamina = 0;		// オーバースタミナ	csvのスタミナは最大値を超えません
	private int m_MaxStamina = 0;		// 最大スタミナ	
	private ulong m_Exp = 0;		// トータル経験値
	private ulong m_NextLvExp = 0;		// 次レベルアップまでの経験値
	/// <summary>
	/// These four slot fields are set during default setup and team loading. The public slot
	/// properties do not read them; they recompute from item counts each call.
	/// </summary>
	private int m_UnitListSlot = 0;     // ユニット所持可能数
	private int m_EquipListSlot = 0;    // 装備所持可能数
	private int m_TeamSlotOperation = 0;    // 捜査チーム保持数
	private int m_TeamSlotExpedition = 0;   // 遠征チーム保持数
	private int m_SelectOperationTeamIndex = 0;		// 現在選択している捜査チーム
	private int m_SelectExpeditionTeamIndex = 0;		// 現在選択している遠征チーム
    private DateTime m_LastLoginDate;								// ログイン時間
    private DateTime m_LastStaminaRecoveryDate;                     // 最終スタミナ回復日時
	private float m_VolumeSE = 1f;
	private float m_VolumeBGM = 1f;
	private Define.UnitSortMode m_UnitSortMode = Define.UnitSortMode.GET_DATE;            // ユニットのソートモード
    private Define.EquipSortMode m_EquipSortMode = Define.EquipSortMode.GET_DATE;          // 装備のソートモード
	private bool m_IsBirthdayAreStored = false;                                           // 誕生日が格納されているか
    private DateTime m_Birthday;																// 誕生日
    private bool m_IsFirstPlay = false;											// 初回起動
    private bool m_IsOldDataConvert = false;                                    // 旧セーブデータを変換したか
    private DateTime m_AccountingChangeMonth;                               // 課金額を初期問う月
    private ulong m_AccountingAmount;				// 課金総額
    private ulong m_AccountingMonthAmount;			// 月課金額
	private ulong m_AccountingCoinCount;			// 課金したコイン数

	private Dictionary<uint, PresentData> m_Presents = null;

	private Dictionary<uint, ServerPresentData> m_ServerPresentDatas = null;		// サーバープレゼント情報

	/// <summary>
	/// The collections must exist before DefaultSetting runs, because it stores stamina and loads
	/// userinfo.txt into Info. App.Instance and its player exp table must already be loaded before
	/// a PlayData is constructed.
	/// </summary>
	public PlayData()
	{
		m_Presents = new Dictionary<uint, PresentData>();
		m_ServerPresentDatas = new Dictionary<uint, ServerPresentData>();
		m_Units = new Dictionary<uint,UnitData>();
		m_Teams = new Dictionary<uint,UnitTeam>();
		m_ExpeditionTeams = new Dictionary<uint, UnitTeam>();
		m_Items = new List<ItemData>();
		m_Equips = new Dictionary<uint,EquipData>();
		m_Scenarios = new List<ScenarioData>();
		m_Expeditions = new Dictionary<uint, ExpeditionData>();
		m_Missions = new Dictionary<uint, MissionData>();
        m_VolumeSE = 1f;
        m_VolumeBGM = 1f;
        m_UnitSortMode = Define.UnitSortMode.GET_DATE;
        m_EquipSortMode = Define.EquipSortMode.GET_DATE;

		// Runs last, so the level 1 defaults are in place before any saved user info overwrites
		// them.
		DefaultSetting();
	}

	/// <summary>
	/// Created on first access, so Info is never null for callers.
	/// </summary>
	public PlayInfoData Info
	{
		get
		{
			if(m_Info == null)
				m_Info = new PlayInfoData();
			return m_Info;
		}
	}


	public AlbumData AlbumData
	{
		get
		{
			if(m_AlbumData == null)
			{
				m_AlbumData = new AlbumData();
			}

			return m_AlbumData;
		}
	}

	public TutorialData TutorialData
	{
		get
		{
			if(m_Tutorial == null)
			{
				m_Tutorial = new TutorialData();
			}

			return m_Tutorial;
		}
	}

	/// <summary>
	/// Each call builds a new array in dictionary enumeration order. Changing the array does not
	/// change the owned units, but the elements are the same UnitData objects.
	/// </summary>
	public UnitData[] Units
	{
		get
		{
			return m_Units.Values.ToArray<UnitData>();
		}
	}

	public UnitTeam[] Team
	{
		get
		{
			return m_Teams.Values.ToArray<UnitTeam>();
		}
	}

	public UnitTeam[] ExpeditionTeams
	{
		get
		{
			return m_ExpeditionTeams.Values.ToArray<UnitTeam>();
		}
	}

	public ItemData[] Items
	{
		get
		{
			return m_Items.ToArray();
		}
	}

	public EquipData[] Equips 
	{
		get 
		{
			return m_Equips.Values.ToArray<EquipData>();
		}
	}

	public ScenarioData[] Scenarios
	{
		get 
		{
			return m_Scenarios.ToArray();
		}
	}

	public ExpeditionData[] Expeditions
	{
		get
		{
			return m_Expeditions.Values.ToArray<ExpeditionData>();
		}
	}

	public MissionData[] Missions
	{
		get
		{
			return m_Missions.Values.ToArray<MissionData>();
		}
	}

	#region Prop

	public int Lv
	{
		get
		{
			return m_Lv;
		}
	}


	public string Name
	{
		get
		{
			return m_Name;
		}
	}

	public int OverStamina
	{
		get
		{
			return m_OverStamina;
		}
	}

	public int MaxStamina
	{
		get
		{
			return m_MaxStamina;
		}
	}

	public ulong Exp
	{
		get
		{
			return m_Exp;
		}
	}

	public ulong NextLvExp
	{
		get
		{
			return m_NextLvExp;
		}
	}

	/// <summary>
	/// 50 base unit slots plus one per held item 132. For example, holding 3 gives 53.
	/// </summary>
	public int UnitListSlot
	{
		get 
		{
			return 50 + this.GetItemCount(132);
		}
	}

	/// <summary>
	/// 50 base equipment slots plus one per held item 135.
	/// </summary>
	public int EquipListSlot
	{
		get
		{
			return 50 + this.GetItemCount(135);
		}
	}

	/// <summary>
	/// 2 base operation teams plus one per held item 133. LoadUserTeamData uses the same formula to
	/// grow or shrink m_Teams.
	/// </summary>
	public int TeamSlotOperation
	{
		get
		{
			return 2 + this.GetItemCount(133);
		}
	}

	/// <summary>
	/// 1 base expedition team plus one per held item 134.
	/// </summary>
	public int TeamSlotExpedition
	{
		get
		{
			return 1 + this.GetItemCount(134);
		}
	}
    public DateTime LastLoginDate
    {
        get
        {
            return m_LastLoginDate;
        }
        set
        {
            m_LastLoginDate = value;
        }
    }

    public DateTime LastStaminaRecoveryDate
    {
        get
        {
            return m_LastStaminaRecoveryDate;
        }
        set
        {
            m_LastStaminaRecoveryDate = value;
        }
    }

    public float VolumeSE
    {
        get
        {
            return m_VolumeSE;
        }
        set
        {
            m_VolumeSE = value;
        }
    }

    public float VoluemBGM
    {
        get
        {
            return m_VolumeBGM;
        }
        set
        {
            m_VolumeBGM = value;
        }
    }

    public Define.UnitSortMode UnitSortMode
    {
        get
        {
            return m_UnitSortMode;
        }
        set
        {
            m_UnitSortMode = value;
        }
    }

    public Define.EquipSortMode EquipSortMode
    {
        get
        {
            return m_EquipSortMode;
        }
        set
        {
            m_EquipSortMode = value;
        }
    }



	public bool IsBirthdayAreStored
	{
		get
		{
			return m_IsBirthdayAreStored;

		}
		set
		{
			m_IsBirthdayAreStored = value;
		}
	}

	public DateTime Birthday
	{
		get
		{
			return m_Birthday;
		}
		set
		{
			m_Birthday = value;
		}
	}

	public bool IsFirstPlay
	{
		get
		{
			return m_IsFirstPlay;

		}
		set
		{
			m_IsFirstPlay = value;
		}
	}

	public bool IsOldDataConvert
	{
		get
		{
			return m_IsOldDataConvert;
		}
		set
		{
			m_IsOldDataConvert = value;
		}
	}

	public ulong AccountingAmount
	{
		get
		{
			return m_AccountingAmount;
		}
	}

	public ulong AccountingMonthAmount
	{
		get
		{
			return m_AccountingMonthAmount;
		}
	}

	public ulong AccountingCoinCount
	{
		get
		{
			return m_AccountingCoinCount;
		}
	}

	#endregion

	#region 初期設定

	/// <summary>
	/// Resets the player to level 1 values. The maximum stamina comes from the level 1 row and the
	/// next-level exp from the level 2 row. If the level 1 row is missing, stamina and exp fields
	/// keep their previous values.
	/// </summary>
	private void DefaultSetting() 
	{
		// 初期値
		m_Lv = 1;
		m_Name = "無名のマネージャー";
        PlayerExp playerExp = App.Instance.FindPlayerExp(1);
        if (playerExp != null)
        {
            this.m_MaxStamina = playerExp.Stamina;
            // m_MaxStamina must be set first. SetPlayerStamina clamps to it, so the wrong order
            // would clamp stamina to 0.
            this.SetPlayerStamina(this.m_MaxStamina);
            this.m_OverStamina = 0;
            this.m_Exp = 0;
            playerExp = App.Instance.FindPlayerExp(2);
            if (playerExp != null)
            {
                this.m_NextLvExp = (ulong)playerExp.NextLvExp;
            }
        }
		m_UnitListSlot = 50;
		m_EquipListSlot = 50;
		m_TeamSlotOperation = 2;
		m_TeamSlotExpedition = 1;
        m_LastStaminaRecoveryDate = DateTime.Now;
        m_LastLoginDate = DateTime.Now;
		m_IsFirstPlay = true;
		m_AccountingChangeMonth = DateTime.Now;
		// Reads userinfo.txt into Info, or creates the file when it does not exist yet.
		LoadUserInfoData();	// プレイ情報がある場合は、プレイヤー情報を上書きします
    }

	// 現在オペレーション選択しているチームを取得
	public int SelectOperationTeamIndex
	{
		get
		{
			return m_SelectOperationTeamIndex;
		}
	}

	/// <summary>
	/// The selected index counts positions in the key enumeration order of m_Teams, not team IDs.
	/// </summary>
	public UnitTeam CurrentTeam
	{
		get
		{
			if(m_SelectOperationTeamIndex < 0 || m_Teams.Count <= m_SelectOperationTeamIndex)
			{
				return m_Teams[0];
			}

			// Converting the keys to an array turns the position into a key. The order follows the
			// dictionary, so removing a team can shift which team an index refers to.
			uint[] keys = m_Teams.Keys.ToArray();
			return m_Teams[keys[m_SelectOperationTeamIndex]];
		}
	}

	// 現在遠征選択しているチーム
	public int SelectExpeditionTeamIndex
	{
		get
		{
			return m_SelectExpeditionTeamIndex;
		}
	}

	/// <summary>
	/// Same position-based lookup as CurrentTeam, over the expedition teams.
	/// </summary>
	public UnitTeam CurrentExpeditionTeam
	{
		get
		{
			if(m_SelectExpeditionTeamIndex < 0 || m_ExpeditionTeams.Count <= m_SelectExpeditionTeamIndex)
			{
				return m_ExpeditionTeams[0];
			}

			uint[] keys = m_ExpeditionTeams.Keys.ToArray();
			return m_ExpeditionTeams[keys[m_SelectExpeditionTeamIndex]];
		}
	}

    // 年齢を調べます
    public int Age
    {
        get
        {
            // -1 means no birthday has been stored, so callers must treat negative values as
            // unknown.
            if (!m_IsBirthdayAreStored) return -1;
            DateTime now = DateTime.Now;
            DateTime birthday = m_Birthday;
            int age = now.Year - birthday.Year;
            // One is subtracted when this year's birthday has not come yet. For example, a
            // birthday of month 5 day 10, checked on month 5 day 9 exactly 24 years later, gives
            // 23.
            if (now.Month < birthday.Month || now.Month == birthday.Month && now.Day < birthday.Day)
            {
                age--;
            }
            return age;
        }
    }

	#endregion

	/// <summary>
	/// Returns true for lines a loader must skip: null lines, any line containing '#' anywhere, and
	/// lines with no tab. A record whose free-text field contains '#' is therefore dropped on load,
	/// and so is a single-column record.
	/// </summary>
	private bool CheckThrowLine(string lineStr)
	{
		bool isReturn = false;
		if (lineStr == null || 
		    lineStr.IndexOf("#") != -1 ||		// 該当好聖は除外
		    lineStr.IndexOf("\t") == -1			// 子の文字が入っていない文字列は除外
		    )
		{
			isReturn = true;
		}
		return isReturn;
	}

	// ユニットデータ（最初に入っているユニットで空になっているもの）
	public UnitData FirstUnit()
	{
		// Walks operation teams in key order and returns the first non-null slot it finds. Returns
		// null when every team is empty.
		uint[] keys = m_Teams.Keys.ToArray<uint>();

		for(int i = 0; i < m_Teams.Count; i++)
		{
			for(int j = 0; j < m_Teams[keys[i]].Units.Length; j++)
			{
				if(m_Teams[keys[i]].Units[j] != null)
				{
					return m_Teams[keys[i]].Units[j];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// True only when units strictly exceed the slots. Holding exactly UnitListSlot units is not
	/// over.
	/// </summary>
	public bool IsOverUnitBox()
	{
		if(UnitListSlot < Units.Length) 
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// True only when equipment strictly exceeds the slots.
	/// </summary>
	public bool IsOverEquipBox()
	{
		if (EquipListSlot < Equips.Length) 
		{
			return true;
		}
		
		return false;
	}

	#region 読み込みと保存

	/// <summary>
	/// Full load of every save file. The order matters because later steps resolve IDs created by
	/// earlier ones. The fileName argument is not used to choose a path.
	/// </summary>
	public bool Load(string fileName = "")
	{
		// Teams hold references to UnitData, so they are cleared together with the units before
		// anything is rebuilt.
		m_Teams.Clear();
		m_Units.Clear();
		m_Items.Clear();
		m_Equips.Clear();
		ClearPresetnData();

		// Albums are loaded first because unit loading marks album entries and saves the album
		// file.
		AlbumData.LoadUserAlbumData();		// アルバムは全データで共有

        // Puts level-derived stamina and exp in a known state before the player file or legacy
        // conversion sets them.
        this.SetPlayerLv(1);
		//import datas
		if(!Info.IsOldConvertPlayerInfo)
		{
			// Legacy player info is converted only once. The flag is stored in userinfo.txt, which
			// was already read during construction.
			if (this.LoadOldPlayerData()) 
            {
				this.SavePlayerData();
			}
			Info.IsOldConvertPlayerInfo = true;
			this.SaveUserInfoData();
		}
		// Loads after the optional conversion, so a converted player file is what ends up in
		// memory.
		this.LoadPlayerData();
		this.LoadUserItemData();		// アイテムより先に読み込んでおいて、プレイヤー情報を読みたい場合はTeamのLoadを先に行ってしまう
		this.LoadUserEquipData();		// 装備もユニットより先に読み込んでおいて、次のCheckの関係で紐づけだけ先に行っておく必要がある
		// Equipment must already be loaded here, because unit loading attaches equipment only when
		// its stored owner ID matches the unit.
		bool isSuccess = this.LoadUserUnitData();
		// Teams store unit unique IDs and resolve them through FindUnitData, so units must be
		// loaded first. Team count also depends on item 133, which is loaded above.
		this.LoadUserTeamData();
		// Expedition teams must exist before LoadUserExpeditionData, which resets expeditions
		// whose team ID no longer resolves.
		this.LoadUserExpeditionTeamData();

		// With no units at all, a starter unit is created and placed in slot 0 of every operation
		// team, so no operation team starts empty.
		if(!isSuccess || m_Units.Count == 0)
		{
			// 何も入ってない場合は初期ユニットを作成します。
			Unit unit = App.Instance.FindUnit(11101u);
			PlayData.UnitData data = new UnitData(unit);
			data.GetDate = DateTime.Now;
			AddUnitData(data);
			// SetOperationTeamUnit saves units and teams on every call. The explicit saves below
			// repeat that once more.
			for(int i = 0; i < m_Teams.Count; i++)
			{
				SetOperationTeamUnit(i, 0, data);
			}
			SaveUserUnitData();
			SaveUserTeamData();
		}


		// Repairs owner links between equipment and units after both sides are loaded, then saves
		// both files.
		CheckLinkUnitAndEquipAll();
		// プレゼント
		LoadUserPresentData();
		// Server present records are loaded separately from the present box and only track which
		// server IDs were already taken.
		LoadUserServerPresentData();
        // Scenarios must be loaded before missions, because MissionReChecks reads scenario clear
        // state for chapter missions.
        this.LoadScenarioListData();
		this.LoadUserExpeditionData();
		LoadUserMission();
		// Recomputes chapter, equipment and unit count missions from current data instead of
		// trusting stored counts.
		MissionReChecks();

		// A stored selection beyond the current team count falls back to the first team.
		m_SelectOperationTeamIndex = m_SelectOperationTeamIndex < m_Teams.Count ? m_SelectOperationTeamIndex : 0;
		m_SelectExpeditionTeamIndex = 0;		// 遠征はとりあえず0固定

		// Out-of-range indexes are ignored by SetCurrentTeam, so the clamp above is what keeps the
		// selection valid.
		SetCurrentTeam(m_SelectOperationTeamIndex);

		TutorialData.LoadUserTutorialData();
		// One-time conversion of legacy slot counts into slot items. The flag is saved in
		// userinfo.txt so it does not run again.
		if(!Info.IsOldSlotDataReCheck)
		{
			if(LoadOldSlotDataCheck())
			{
				SaveUserTeamData();
				// Reloading rebuilds the team list so its size follows the slot items granted by
				// the conversion.
				LoadUserTeamData();
				SaveUserItemData();
				SaveUserTeamData();
				SavePlayerData();
			}
			Info.IsOldSlotDataReCheck = true;
			SaveUserInfoData();
		}

		// One-time pass that adds equipment listed in the legacy unit file.
		if(!Info.IsOldUnitEquipCheck)
		{
			if(LoadOldUnitEquipCheck())
			{
				SaveUserEquipData();
			}
			Info.IsOldUnitEquipCheck = true;
			SaveUserInfoData();
		}
		// Saves become allowed only after every load and one-time conversion above has finished.
		m_IsAllowSave = true;
		return true;
	}

	/// <summary>
	/// Writes every save file in turn. The fileName argument does not change any path.
	/// </summary>
	public bool Save(string fileName = "")
	{
		try
		{
			// Returns true without writing when loading is still in progress, so callers cannot
			// tell a skipped save from a real one by the result.
			if (!m_IsAllowSave) 
			{
				Debug.Log("データを準備中なので保存はしません。");
				return true;
			}

			// Most of these Save methods catch and log their own failures and return false, and
			// that result is not checked here. Only an exception that escapes one of them makes
			// this method return false and stops the rest.
			SaveUserInfoData();
			AlbumData.SaveUserAlbumData();
			SaveUserUnitData();
			SaveUserTeamData();
			SaveUserExpeditionTeamData();
			SaveUserItemData();
			SaveUserPresentData();
			SaveUserServerPresentData();
			SaveUserEquipData();
			SaveScenarioListData();
			SaveUserExpeditionData();
			SaveUserMissionData();
			SavePlayerData();
			TutorialData.SaveUserTutorialData();
		}
		catch(Exception e)
		{
			Define.LogError(e.Message);
			return false;
		}
		return true;
	}

	#endregion

	#region プレイヤー情報操作
	
	// 経験値を追加する
	public void AddPlayerExp(ulong exp)
	{
        // Feeds the leftover exp back in until nothing is left over. Each pass can raise the level
        // by at most one.
        ulong newExp = exp;
        while (true)
        {
            newExp = AddPlayerExpAndReturn(newExp);
            if (newExp == 0)
            {
                break;
            }
        }
	}

    // もし経験値がMAXを超えたなら、余りの経験値を返します
    public ulong AddPlayerExpAndReturn(ulong exp)
    {
        // m_Exp is the total exp, compared directly with the table's NextLvExp for the next level.
        this.m_Exp += exp;
        // A missing row for the next level means the player cannot level further. The added exp
        // still stays in m_Exp.
        PlayerExp nextPlayerExp = App.Instance.FindPlayerExp(m_Lv + 1);

        if (nextPlayerExp == null)
        {
            return 0;
        }

        // Levels up only when the total reaches the next threshold and the new level would not
        // pass 500.
        if ((ulong)nextPlayerExp.NextLvExp <= this.m_Exp && this.m_Lv + 1 <= 500)
        {
            this.m_Lv++;
            // The excess over the threshold is returned and the total is pinned to the threshold.
            // For example, at level 1 with a level 2 threshold of 100, total 90 plus 30 gives
            // level 2, total 100, and 20 returned for the next pass.
            ulong differ = this.m_Exp - (ulong)nextPlayerExp.NextLvExp;
            this.m_Exp = (ulong)nextPlayerExp.NextLvExp;

            PlayerExp afterNextPlayerExp = App.Instance.FindPlayerExp(this.m_Lv + 1);
            if (afterNextPlayerExp == null)
            {
                // No row beyond the new level: the next threshold is set far out of reach and
                // stamina is not refilled.
                this.m_NextLvExp = 9999999999;
            }
            else
            {
                this.m_NextLvExp = (ulong)afterNextPlayerExp.NextLvExp;
                // Maximum stamina follows the row just reached. Refilling to the maximum does not
                // clear over stamina, because SetPlayerStamina resets it only for values below the
                // maximum.
                this.m_MaxStamina = nextPlayerExp.Stamina;
                this.SetPlayerStamina(this.m_MaxStamina);
            }

            return differ;
        }

        return 0;
    }

	// 課金額を増やし、コインを課金コインを増やします
	public void AddAccountingCoinCount(ulong addRealMoney, ulong addCoinCount)
	{
		// Adds to both the lifetime and monthly totals. The monthly total is reset in
		// LoadPlayerData.
		m_AccountingAmount += addRealMoney;
		m_AccountingMonthAmount += addRealMoney;
		m_AccountingCoinCount += addCoinCount;
	}

	// スタミナが最大値と一緒であるかを確認
	public bool IsMaxPlayerStamina()
	{
		// Compares base stamina only. Over stamina is not counted.
		return this.m_Stamina == this.m_MaxStamina;
	}

	// スタミナセット
	public void SetPlayerStamina(int stamina)
	{
        // Over stamina is cleared only when the requested value is below the maximum. Setting to
        // the maximum or above keeps it.
        if (stamina < m_MaxStamina)
        {
            m_OverStamina = 0;
        }
		// Clamps to the range 0 to m_MaxStamina. With a maximum of 50, a request of 60 stores 50
		// and keeps over stamina; a request of 40 stores 40 and clears it.
		this.m_Stamina = (stamina < 0) ? 0 : (this.m_MaxStamina < stamina) ? this.m_MaxStamina : stamina;
	}

	// スタミナプラス
	public void AddPlayerStamina(int v)
	{
		// The sum is taken before clamping so the excess can be measured.
		int addAfterStamina = m_Stamina + v;
		// The excess replaces any earlier over stamina rather than adding to it. With stamina 45,
		// maximum 50 and +10, over becomes 5 and stamina 50.
		if(m_MaxStamina < addAfterStamina)
		{
			// 超えた分だけをオーバースタミナに
			m_OverStamina = addAfterStamina - m_MaxStamina;
		}

		// Passes the unclamped sum. Because it is not below the maximum when there was excess, the
		// over stamina set just above is kept.
		this.SetPlayerStamina(this.m_Stamina + v);
		// Writes the whole player file on every change.
		this.SavePlayerData();	// stamina情報だけ保存
	}

    /// <summary>
    /// Includes over stamina unless over is false.
    /// </summary>
    public int GetPlayerStamina(bool over = true)
    {
        int stamina = m_Stamina;
        if(over)
        {
            stamina += m_OverStamina;
        }
        return stamina;
    }

    /// <summary>
    /// Unlike DefaultSetting, this takes NextLvExp from the row for lv itself, not lv + 1. It also
    /// refills stamina to the new maximum.
    /// </summary>
    private void SetPlayerLv(int lv)
    {
        this.m_Lv = lv;
        PlayerExp playerExp = App.Instance.FindPlayerExp(this.m_Lv);

        if (playerExp != null)
        {
            this.m_NextLvExp = (ulong)playerExp.NextLvExp;
            this.m_MaxStamina = playerExp.Stamina;
            this.SetPlayerStamina(playerExp.Stamina);
        }
    }

	// スタミナ使用
	public void UsePlayerStamina(int v)
	{
		// とりあえずオーバースタミナを優先的に使用
		int amount = v - m_OverStamina;
		// Over stamina is spent first. Only the part it cannot cover comes out of base stamina,
		// and only then is the recovery timer restarted. With over 5, stamina 30 and a cost of 8,
		// over becomes 0 and stamina 27.
		if(0 < amount)
		{
			this.m_OverStamina = 0;
			SetPlayerStamina(this.m_Stamina - amount);
			m_LastStaminaRecoveryDate = DateTime.Now;
        }

        // Runs in both cases. When base stamina was used, over was already 0 and goes negative
        // here before the clamp below. With over 5 and a cost of 3, over becomes 2 and base
        // stamina is untouched.
        m_OverStamina -= v;
		if(m_OverStamina < 0)
		{
			m_OverStamina = 0;
		}

		// Writes the whole player file on every use.
		SavePlayerData();	// stamina情報だけ保存
	}

	// 名前セット
	public void SetUserName(string name) 
	{
		// The name is later written raw into a tab-separated line, so tabs, line breaks or '#' in
		// it would change how the file reads back.
		this.m_Name = name;
	}

    // プレイヤー情報読込み
    public bool LoadPlayerData()
    {
        try
        {
            /**************************************/
            /* ここで読み込むデータ                 */
            /*　プレイヤー情報                     */
            /**************************************/
            SetPlayerLv(1);

            // The new-format player file. Its columns must stay in the order written by
            // SavePlayerData.
            string playerFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/playerdata.txt";

			//　セーブデータ有無チェック
			if (!File.Exists(playerFilePath))
			{
				// A missing file starts a fresh player and writes it, so the next load finds the
				// file.
				DefaultSetting();
				Define.LogCheck("プレイヤーデータ新規作成");
				return SavePlayerData();
			}

	        string readDatas = Define.ReadText(playerFilePath);
	        // Empty lines are dropped. The header line starts with '#' and is skipped by
	        // CheckThrowLine.
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

            foreach (string sdata in sdatas)
            {
                if(CheckThrowLine(sdata))
                {
                    continue;
                }

                // Every column up to the accounting coin count is read unconditionally. A line
                // with fewer columns throws, which is caught and returns false with the fields
                // read so far kept.
                string[] record = sdata.Split("\t".ToCharArray());
                int recordID = 0;

                // Level falls back to 1 when the column does not parse.
                m_Lv = Define.TryInt(record[recordID++] , 1);
                m_Name = record[recordID++];
                int stamina = Define.TryInt(record[recordID++], 1);
                this.m_Stamina = stamina;
                m_MaxStamina = Define.TryInt(record[recordID++], 1);

                // Maximum stamina always comes from the exp table for the loaded level when that
                // row exists. The stored value is used only when the row is missing.
                PlayerExp playerExp = App.Instance.FindPlayerExp(this.m_Lv);
                if (playerExp != null)
                {
                    this.m_MaxStamina = playerExp.Stamina;
                }

                // Stored exp values are taken as they are and are not checked against the table.
                m_Exp = Define.TryUlong(record[recordID++], 0);
                m_NextLvExp = Define.TryUlong(record[recordID++], 0);
                m_LastLoginDate = Define.TryDateTime(record[recordID++], DateTime.Now);
                this.m_LastStaminaRecoveryDate = Define.TryDateTime(record[recordID++], DateTime.Now);
                m_VolumeSE = Define.TryFloat(record[recordID++], 1f);
                // Volumes are pushed into SoundManager here. SavePlayerData reads them back from
                // SoundManager, so SoundManager holds the current value between loads.
                SoundManager.SEVolume = this.m_VolumeSE;
                m_VolumeBGM = Define.TryFloat(record[recordID++], 1f);
                SoundManager.BGMVolume = this.m_VolumeBGM;
                // Sort modes are stored as their integer values.
                this.m_UnitSortMode = (Define.UnitSortMode)Define.TryInt(record[recordID++], 0);       // unit
                this.m_EquipSortMode = (Define.EquipSortMode)Define.TryInt(record[recordID++], 0);       // equip
				this.m_SelectOperationTeamIndex = Define.TryInt(record[recordID++], 0);		//	選択
				this.m_IsBirthdayAreStored = Define.TryBool(record[recordID++], false);						// 誕生日フラグ
                this.m_Birthday = Define.TryDateTime(record[recordID++], DateTime.Now);                                // 誕生日・生年月日
                this.m_IsFirstPlay = Define.TryBool(record[recordID++], true);                     // 初めてかどうか
				this.m_AccountingAmount = Define.TryUlong(record[recordID++], 0);           // 課金金額
				this.m_AccountingCoinCount = Define.TryUlong(record[recordID++], 0);           // 課金コイン数
				// Columns after the coin count are optional, so files written before these columns
				// existed still load.
				if(recordID < record.Length)
				{
					this.m_AccountingChangeMonth = Define.TryDateTime(record[recordID++], DateTime.Now);      // 課金額変更月
					// Despite the "month" naming, the monthly amount is cleared once a day has
					// passed since the stored time, and the stored time then moves to now.
					var check = m_AccountingChangeMonth.AddDays(1);
					if(check <= DateTime.Now)
					{
						// 月課金額はリセット
						m_AccountingMonthAmount = 0;
						m_AccountingChangeMonth = DateTime.Now;
					}
				}
				// Over stamina is the last optional column.
				if (recordID < record.Length)
				{
					m_OverStamina = Define.TryInt(record[recordID++], 0);		// オーバースタミナ
				}

				// Info is read again after each player line.
				LoadUserInfoData();		// プレイ情報の上書き
			}
        }
        catch (Exception e)
        {
            Define.LogError(e);
            return false;
        }

        return true;
    }

    // プレイヤー情報保存
    public bool SavePlayerData()
    {
        try
        {
            // Writes a header line and then exactly one data line.
            string playerFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/playerdata.txt";

            // The header starts with '#', so the loaders skip it. Only the data line's column
            // order matters when reading.
            string writeStream = "#Lv\t名前\tスタミナ\t最大スタミナ\t経験値\tレベルアップに必要な経験値\t最終ログイン時間\t最終スタミナ回復時間" 
				+ "SE音量\tBGM音量\tユニットソート\t装備ソート\t選択捜査チーム\t誕生日格納\t誕生日・生年月日\t初回起動\t課金金額" 
				+ "\t課金コイン数\t課金額変更月\tオーバースタミナ\t";
            writeStream += "\n";

            // SoundManager is treated as the current volume source, so values set directly on it
            // are saved too.
            m_VolumeSE = SoundManager.SEVolume;
            m_VolumeBGM = SoundManager.BGMVolume;

            // Column order must match the reads in LoadPlayerData. Dates are written with
            // DateTime.ToString() in the current culture.
            writeStream += m_Lv + "\t" + m_Name + "\t" +
                m_Stamina + "\t" + m_MaxStamina + "\t" + m_Exp + "\t" + m_NextLvExp +
				"\t" + m_LastLoginDate.ToString() + "\t" + m_LastStaminaRecoveryDate.ToString()
				+ "\t" + m_VolumeSE + "\t" + m_VolumeBGM + "\t" + (int)m_UnitSortMode + "\t" + (int)m_EquipSortMode 
				+ "\t" + m_SelectOperationTeamIndex + "\t" + m_IsBirthdayAreStored.ToString() 
				+ "\t" + m_Birthday.ToString() + "\t" + m_IsFirstPlay.ToString()
                + "\t" + m_AccountingAmount + "\t" + m_AccountingCoinCount + "\t" + this.m_AccountingChangeMonth.ToString()
				+ "\t" + m_OverStamina
                ;

            // Every player save also rewrites userinfo.txt.
            Define.WriteText(playerFilePath, writeStream);

			// プレイデータ
			this.SaveUserInfoData();
        }
        catch (Exception e)
        {
			Define.LogError(e.Message);
            return false;
        }

        return true;
    }

    #endregion

    #region ユニット情報操作

    /// <summary>
    /// Adds a unit. With checkId true, or when the ID is 0, a free unique ID is assigned, so
    /// callers must read UniqueID after the call.
    /// </summary>
    public void AddUnitData(UnitData unitData, bool checkId = true)
    {
        if (unitData == null)
        {
            return;
        }

        // idがチェックされない場合は、存在データを上書きされる
        if (!checkId && unitData.UniqueID != 0)
        {
            // Load path: the stored ID is kept. A second unit with the same ID is silently
            // ignored, so the first one wins.
            if (!m_Units.ContainsKey(unitData.UniqueID))
            {
                m_Units.Add(unitData.UniqueID, unitData);
            }
            MissionCheck_UnitCount();
            return;
        }

        uint entryUId = unitData.UniqueID;
        // ID 0 is never used as a key. Probing starts at 1.
        entryUId = entryUId == 0 ? 1 : entryUId;

        bool isSuccess = false;
        // Linear probe upward from the requested ID to the first unused key. With keys 1 to 3
        // taken, a requested 2 becomes 4.
        while (!isSuccess)
        {
            if (m_Units.ContainsKey(entryUId))
            {
                entryUId++;
            }
            else
            {
                isSuccess = true;
            }
        }
        // The ID is written to the unit before insertion so the key and UniqueID always match.
        unitData.UniqueID = entryUId;
        m_Units.Add(entryUId, unitData);
        MissionCheck_UnitCount();
    }

    public UnitData FindUnitData(uint uniqueID)
    {
        // Scans values and compares UniqueID. This gives the same result as a key lookup while
        // keys and UniqueIDs match.
        uint[] keys = m_Units.Keys.ToArray<uint>();
        for (int i = 0; i < m_Units.Count; i++)
        {
            if (uniqueID == m_Units[keys[i]].UniqueID) 
            {
                return m_Units[keys[i]];
            }
        }

        return null;
    }

    /// <summary>
    /// Replaces the stored unit with the same UniqueID. An unknown ID is added through AddUnitData
    /// and may be given a new ID.
    /// </summary>
    public void UpdateUnitData(UnitData unitData)
    {
        if (unitData == null)
        {
            return;
        }

        if (!m_Units.ContainsKey(unitData.UniqueID))
        {
            AddUnitData(unitData);
            return;
        }

        m_Units[unitData.UniqueID] = unitData;
    }

    // 進化をするためのコインがあるか
    public bool IsHaveEvolutionCost(UnitData unitData)
    {
        // The evolution coin costs are matched by index to the attribute coin item names, so the
        // names array must be at least as long as the costs.
        int[] coinValues = unitData.BaseUnit.EvolutionCoins;
        // Coin items are looked up by their display name, not by ID.
        string[] coinNames = Define.GetAttributeCoinItemNames();
        for (int i = 0; i < coinValues.Length; i++)
        {
            ItemData itemData = App.Instance.PlayData.FindItemData(coinNames[i]);

            // A coin item never obtained counts as zero held: it fails only when that coin has a
            // positive cost.
            if (itemData == null)
            {
                if (0 < coinValues[i]) return false;
                continue;
            }

            if (itemData.Count < coinValues[i])
            {
                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// Removes only the dictionary entry. Team slots and equipment owner IDs that refer to the unit
	/// are not changed here.
	/// </summary>
	public void RemoveUnitData(UnitData data)
	{
		if (!m_Units.ContainsKey(data.UniqueID))
		{
			return;
		}

		m_Units.Remove(data.UniqueID);
	}

    #endregion

    #region ユニット情報

    // ユニット情報読込み
    private bool LoadUserUnitData()
    {
        try
        {
            // A missing file falls back to the legacy unit file. When that also fails, Load
            // creates the starter unit.
            m_Units.Clear();

            string unitFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/userunits.txt";
			if (!File.Exists(unitFilePath))
			{
				//　旧データが存在するか確認
				Define.LogError(unitFilePath + "が見つかりません\r\n" + "旧データをチェックします");
				return LoadOldUnitData(true);
			}

	        string readDatas = Define.ReadText(unitFilePath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			foreach (string sdata in sdatas)
            {
                if (CheckThrowLine(sdata))
                {
                    continue;
                }


                // Each line holds unique ID, unit ID, status, get date, level, exp, next exp,
                // strengthening HP and stats, equip IDs and lock, in that order.
                string[] record = sdata.Split("\t".ToCharArray());
                int recordID = 0;
                recordID++; // UniqueIDは保存は必要だが個体のユニークｉのためここでは使用しない

				uint unitId = Define.TryUint(record[recordID++] , 0);
				Unit unit = App.Instance.FindUnit(unitId);
                // Units whose master data no longer exists are dropped from the save.
                if (unit == null) 
                {
                    continue;
                }

                UnitData data = new UnitData(unit);

                if (data == null)
                {
                    continue;
                }

                // The unique ID is read from column 0 here, after the master unit is confirmed.
                data.UniqueID = Define.TryUint(record[0], 0);
				data.UnitID = unitId;
                data.Status = record[recordID++];
                data.GetDate = Define.TryDateTime(record[recordID++], DateTime.Now);
                data.Lv = Define.TryInt(record[recordID++], 1);
				data.Exp = Define.TryUlong(record[recordID++], 0);
				// The next-level exp is recomputed from the table for the unit's ExpTableID. The
				// stored NextExp column is skipped below.
				data.NextLvExp = App.Instance.UnitExpTable.GetExp(data.BaseUnit.ExpTableID, data.Lv + 1);
				// Level 1 starts at 0 exp. Higher levels start at the table value for the current
				// level.
				if (1 < data.Lv)
				{// Lv２以上
					data.NowLvStartExp = App.Instance.UnitExpTable.GetExp(data.BaseUnit.ExpTableID, data.Lv);

				}
				else
				{
					data.NowLvStartExp = 0;
				}

				var nowLvStartExp = App.Instance.UnitExpTable.GetExp(data.BaseUnit.ExpTableID, data.Lv);

				// If stored exp is below the current level's start, it is treated as a gain on top
				// of that start. With a start of 500 and stored 120, exp becomes 500 and then 120
				// is added, which may level the unit up.
				if(data.Exp < nowLvStartExp) 
				{
					// プレイヤーのＬｖアップに伴うユニットのＥｘｐ所得が原因で経験値が足りない数値があるため修正
					var baseExp = data.Exp;
					// ユニットの現在Lvのスタート経験値に設定
					data.Exp = nowLvStartExp;
					// 足りない分だけ経験値を所得
					data.AddExp(baseExp);
				}
                recordID++;	// NextExp（Lvから再計算済み）
				data.HP = Define.TryInt(record[recordID++], 0);
				// This column is the strengthening part of max HP, not the displayed total. The
				// MaxHP setter writes only that part.
				data.MaxHP = Define.TryInt(record[recordID++], 0);
				data.SetStengtheingDEF(Define.TryInt(record[recordID++], 0));
				data.SetStengtheingSTR(Define.TryInt(record[recordID++], 0));
				data.SetStengtheingDEX(Define.TryInt(record[recordID++], 0));
				data.SetStengtheingSPD(Define.TryInt(record[recordID++], 0));
				data.SetStengtheingLUC(Define.TryInt(record[recordID++], 0));
                string equipData = record[recordID++];
                // Equip IDs are colon-separated in slot order. Saves write 0 for empty slots, so
                // positions do not shift when empty entries are removed.
                string[] equipSplit = equipData.Split(":".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                // Clears and then pads the equipment list to EquipSlotCount so SetEquipAt can
                // index every slot.
                data.ClearEquip();
                data.SettingEquipCount();
                for (int i = 0; i < equipSplit.Length; i++)
                {
                    uint id = Define.TryUint(equipSplit[i], 0);
                    EquipData equip = FindEquipData(id);

                    if (equip == null)
                    {
                        continue;
                    }

                    // 紐づけ確認
                    if(equip.EquipUnitUniqueID == data.UniqueID)
                    {
                        // An equipment item is attached only when its own owner ID points back at
                        // this unit. Equipment owned by another unit, or by nobody, is left out of
                        // this unit.
                        data.EquipIDs[i] = id;
                        data.SetEquipAt(i, equip);
                    }
                }
                int intFlag = Define.TryInt(record[recordID++], 0);
                data.IsLock = (intFlag == 1) ? true : false;

                // 図鑑に閲覧済みデータ
                AlbumData.SetListDataUnlock(data.BaseUnit.ID, false);
                // checkId false keeps the saved unique IDs, so team files and equipment owner IDs
                // still resolve.
                AddUnitData(data, false);
            }
            AlbumData.SaveUserAlbumData();
        }
        catch (Exception e)
        {
            Define.LogError(e);
            return false;
        }
        return true;
    }

    // ユニット情報保存
    public bool SaveUserUnitData()
    {
        try
        {
            string unitFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/userunits.txt";

            // Header starts with '#', so loaders skip it.
            string writeStream = "#個体ID\tユニットID\t状態\t取得日\tLv\tEXP\tNextExp\tHP\t最大HP\tDEF\tSTR\tDEX\tSPD\tLUC\t装備IDs\tロック";
            
			writeStream += "\n";

            // Units whose master data is missing are skipped, so they disappear from the file on
            // the next save.
            uint[] keys = m_Units.Keys.ToArray<uint>();

            for (int i = 0; i < m_Units.Count; i++)
            {
                UnitData data = m_Units[keys[i]];

                if (data == null || data.BaseUnit == null)
                {
                    continue;
                }

                writeStream +=
                    data.UniqueID + "\t" +
					data.UnitID + "\t" +
                    data.Status + "\t" +
                    data.GetDate.ToString() + "\t" +
                    data.Lv + "\t" +
					data.Exp + "\t" +
					data.NextLvExp + "\t" +
                    data.HP + "\t" +
					data.GetStengtheningMaxHP() + "\t" +
					data.GetStengtheningDEF() + "\t" +
					data.GetStengtheningSTR() + "\t" +
					data.GetStengtheningDEX() + "\t" +
                    data.GetStengtheningSPD() + "\t" +
                    data.GetStengtheningLUC()
					;

                int e = 0;
                // All four EquipIDs are written, including zeros, so the loader can map each
                // position back to its slot.
                for (e = 0; e < data.EquipIDs.Length; e++)
                {
                    if (e == 0)
                    {
                        writeStream += "\t" + data.EquipIDs[e];
                    }
                    else
                    {
                        writeStream += ":" + data.EquipIDs[e]; 
                    }
                }

                // Lock is stored as 1 or 0.
                writeStream += "\t" + (data.IsLock ? 1 : 0);

                // 図鑑に閲覧済みデータ
                AlbumData.SetListDataUnlock(data.BaseUnit.ID, false);

                writeStream += "\n";
            }
            // Saving units also marks each held unit in the album and writes the album file.
            AlbumData.SaveUserAlbumData();

            Define.WriteText(unitFilePath, writeStream);
        }
        catch(Exception e)
        {
            Define.LogError(e);
            return false;
        }
        return true;
    }

    //旧データ======================================================

    // 旧データから装備l情報を持っていない装備をユニットデータに所持させます
    public bool LoadOldUnitEquipCheck()
    {
		try
		{
			// Legacy unit file. Columns 14 to 17 hold up to four equipment master IDs.
			string unitPath = Application.persistentDataPath + "/DataFile/User/UnitUserInfo_txt.bytes";
			//　セーブデータ有無チェック
			if (!File.Exists(unitPath))
			{
				return false;
			}
	        string readDatas = Define.ReadText(unitPath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			for (int i = 0; i < sdatas.Length; i++)
			{
				if (sdatas[i].IndexOf("#") == 0)
				{
					continue;
				}

				string[] record = sdatas[i].Split("\t".ToCharArray());
				for (int j = 0; j < 4; j++) 
				{
					// Columns are read only when the line has them, so shorter legacy lines are
					// accepted.
					int index = j + 14;
					if(index < record.Length)
					{
						uint eid = Define.TryUint(record[index], 0);
						// Each valid ID creates a new EquipData with ID 0, so AddEquip assigns it
						// the lowest free ID from 1.
						Equip equip = App.Instance.FindEquip(eid);
						if(equip != null)
						{
							this.AddEquip(new PlayData.EquipData(equip));	// Equipにチェックが入っているので、未所持の場合は追加される
						}
					}
				}
			}
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
		return true;
    }

    // 旧データからスロットデータをチェックして値を取得します
	public bool LoadOldSlotDataCheck()
	{
		try
		{
			// Legacy config holds key and value pairs, one per line, separated by a tab.
			string configPath = Application.persistentDataPath + "/DataFile/User/UserConfigInfo_txt.bytes";
			//　セーブデータ有無チェック
			if (!File.Exists(configPath))
			{
				return false;
			}
	        string readDatas = Define.ReadText(configPath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			for (int i = 0; i < sdatas.Length; i++)
			{
				if (sdatas[i].IndexOf("#") == 0)
				{
					continue;
				}

				string[] record = sdatas[i].Split("\t".ToCharArray());
				// USR_NAME replaces the player name.
				if(record[0] == "USR_NAME" && 1 < record.Length)
				{
					m_Name = record[1];
				}
				if(record[0] == "USR_TEAM1" && 1 < record.Length)
				{
					int counts = Define.TryInt(record[1] , 0);
					// Team counts above the base of 2 become item 133. A legacy count of 4 grants
					// 2. Each grant saves the item file and reloads the teams.
					int addCount = counts - 2;
					if(0 < addCount)
					{
						ItemIncrease(133, addCount);
					}
				}
				if(record[0] == "USR_UNIT_MAX" && 1 < record.Length)
				{
					int counts = Define.TryInt(record[1] , 0);
					// Unit slots above the base of 50 become item 132. A legacy 70 grants 20.
					int addCount = counts - 50;
					if(0 < addCount)
					{
						ItemIncrease(132, addCount);
					}
				}
				if(record[0] == "USR_EQUIP_MAX" && 1 < record.Length)
				{
					int counts = Define.TryInt(record[1] , 0);
					// Equipment slots above the base of 50 become item 135.
					int addCount = counts - 50;
					if(0 < addCount)
					{
						ItemIncrease(135, addCount);
					}
				}
				if(record[0] == "USR_ALBUM" && 1 < record.Length)
				{
					// Album IDs are colon-separated. Each listed ID is marked unlocked.
					string[] split = record[1].Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					for(int j = 0; j < split.Length; j++)
					{
						uint id = Define.TryUint(split[j] , 0);
						AlbumData.SetListDataUnlock(id, false);
					}
					AlbumData.SaveUserAlbumData();
				}
				// TEAM1_NAME1 to TEAM1_NAME4 rename operation teams at positions 0 to 3, as long
				// as those teams exist.
				for(int j = 0; j < 4; j++)
				{
					if(record[0] == "TEAM1_NAME" + (j+1) && 1 < record.Length)
					{
						PlayData.UnitTeam team = GetTeamAt(j);
						if(team != null)
						{
							team.Name = record[1];
							UpdateTeamData(team, false);
						}
					}
				}
			}
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
		return true;
	}

    // 旧データからスロットデータをチェックして値を取得します
    public bool LoadOldPlayerData(bool save = false)
    {
        try
        {
            // The same legacy config file read by LoadOldSlotDataCheck. Keys are handled in the
            // order the lines appear.
            string configPath = Application.persistentDataPath + "/DataFile/User/UserConfigInfo_txt.bytes";
			//　セーブデータ有無チェック
			if (!File.Exists(configPath))
			{
				return false;
			}
	        string readDatas = Define.ReadText(configPath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			for (int i = 0; i < sdatas.Length; i++)
			{
				if (sdatas[i].IndexOf("#") == 0)
				{
					continue;
				}

				string[] record = sdatas[i].Split("\t".ToCharArray());
				// USR_LV sets the level. When the line has no value, level 1 is used.
				if(record[0] == "USR_LV")
				{
                    int lv = 1;
                    if (1 < record.Length)
                    {
                        lv = Define.TryInt(record[1], 1);
                    }

                    string playerFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/playerdata.txt";
					//　セーブデータ有無チェック
					if (File.Exists(playerFilePath))
					{
						// With a new-format player file present, that file is loaded first and the
						// legacy level is applied on top of it.
						LoadPlayerData();
						SetPlayerLv(lv);
						// SetPlayerLVでexpが更新されるので、expに加算します。
						if(1 < m_Lv)
						{
							// After setting the level, the previous level's NextLvExp is added as
							// exp. This call reads the row for m_Lv - 1 without a null check.
							var nextLevelExpDefault = App.Instance.FindPlayerExp(m_Lv-1);
							AddPlayerExp((ulong)nextLevelExpDefault.NextLvExp);
						}
						SavePlayerData();
					}
					else
                    {
						SetPlayerLv(lv);
						SavePlayerData();
					}
				}
				if(record[0] == "USR_EXP" && 1 < record.Length)
				{
					ulong exp = Define.TryUlong(record[1] , 0);
					// Legacy exp is added as a gain, so it can raise the level further.
					AddPlayerExp(exp);
				}
				if(record[0] == "USR_EMAIL" && 1 < record.Length)
				{
					// The legacy e-mail is kept in Info and saved with userinfo.txt.
					Info.Email = record[1];
				}
			}
		}
		catch(Exception e)
		{
			Define.LogError(e.Message);
			return false;
		}
        return true;
    }

    //　ユニット情報　旧データ読込み
    public bool LoadOldUnitData(bool save = false)
    {
        try
        {
			Debug.Log("<color=green>旧ユニットデータをロード</color>");
			string unitPath = Application.persistentDataPath + "/DataFile/User/UnitUserInfo_txt.bytes";
			//　セーブデータ有無チェック
			if (!File.Exists(unitPath))
			{
				Define.LogCheck("旧ユニットデータがないので新規で作成します。");
				return false;
			}
		
			string readDatas = Define.ReadText(unitPath);
			// Empty entries are not removed here. Empty and header lines are skipped by
			// CheckThrowLine instead.
			string[] sdatas = readDatas.Split("\n".ToCharArray());
			
			foreach (string sdata in sdatas)
			{
				if(CheckThrowLine(sdata))
				{
					continue;
				}
				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				recordID++;	// UniqueIDは保存は必要だが個体のユニークｉのためここでは使用しない
				
				uint unitId = Define.TryUint(record[recordID++], 0);
				Unit unit = App.Instance.FindUnit(unitId);

				if (unit== null)
				{
					continue;
				}

				UnitData data = new UnitData(unit);

				data.UniqueID = Define.TryUint(record[0], 0);
				data.UnitID = unitId;
				data.Status = record[recordID++];
				data.GetDate = Define.TryDateTime(record[recordID++], DateTime.Now);
				data.Lv = Define.TryInt(record[recordID++], 1);
				// Exp is rebuilt as the start of the stored level plus the stored exp as a gain
				// within it.
				data.NextLvExp = App.Instance.UnitExpTable.GetExp(data.BaseUnit.ID, data.Lv+1);
				data.Exp = App.Instance.UnitExpTable.GetExp(data.BaseUnit.ID, data.Lv);
				data.AddExp(Define.TryUint(record[recordID++], 0));
				// The legacy format has a stamina column between exp and HP, which the new unit
				// file does not store.
				data.Stamina = Define.TryInt(record[recordID++], 0);
				data.HP = Define.TryInt(record[recordID++], 0);
				data.MaxHP = Define.TryInt(record[recordID++], 0);
				data.SetStengtheingDEF(Define.TryInt(record[recordID++], 0));
				data.SetStengtheingSTR(Define.TryInt(record[recordID++], 0));
				data.SetStengtheingDEX(Define.TryInt(record[recordID++], 0));
				data.SetStengtheingSPD(Define.TryInt(record[recordID++], 0));
				data.SetStengtheingLUC(Define.TryInt(record[recordID++], 0));
				// Four fixed equip ID columns. The EquipData objects are not attached here;
				// CheckLinkUnitAndEquipAll and the legacy equip pass do that later.
				data.EquipIDs[0] = Define.TryUint(record[recordID++], 0);
				data.EquipIDs[1] = Define.TryUint(record[recordID++], 0);
				data.EquipIDs[2] = Define.TryUint(record[recordID++], 0);
				data.EquipIDs[3] = Define.TryUint(record[recordID++], 0);
				data.IsLock = (Define.TryUint(record[recordID++], 0) == 1) ? true : false;

				// 装備データは所有しているかいないかで持たせていない

				AddUnitData(data, false);
			}
			m_IsOldDataConvert = true;
        }
        catch (Exception e)
        {
			Define.LogError(e);
			return false;
        }

		if (save)
		{
			SaveUserUnitData();
		}

		return true;
    }

	private bool LoadOldItemData(bool save = false)
	{
		try
		{
			string itemPath = Application.persistentDataPath + "/DataFile/User/ItemUserInfo_txt.bytes";
			if (!File.Exists(itemPath))
			{
				Define.LogCheck("旧アイテムデータがないので新規作成します。");
				// No legacy file either: an empty new item file is written and counted as success.
				return SaveUserItemData();
			}

	        string readDatas = Define.ReadText(itemPath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			// Lines are item ID and count. There is no header check here.
			foreach (string sdata in sdatas)
			{

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				uint itemId = Define.TryUint(record[recordID++], 0);
				int count = Define.TryInt(record[recordID++], 0);
				// SetItemCount adds to any existing count, so repeated IDs in the legacy file are
				// summed.
				SetItemCount(itemId, count);
			}
			m_IsOldDataConvert = true;
			SaveUserItemData();	// 詰め替え
		}
		catch(Exception e)
		{
			UnityEngine.Debug.Log(e.Message);
			return false;
		}

		if (save)
		{
			SaveUserItemData();	// 他にもあるバイナリデータ消去のためSaveで更新してしまう
		}

		return true;
	}

	private bool LoadOldEquipData(bool save = false)
	{
		try
		{
			string equipPath = Application.persistentDataPath + "/DataFile/User/EquipUserInfo_txt.bytes";
			if (!File.Exists(equipPath))
			{
				Define.LogCheck("旧装備装備データがないので新規作成します");
				return SaveUserEquipData();
			}
			
	        string readDatas = Define.ReadText(equipPath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			
			foreach (string sdata in sdatas)
			{
				// Any line containing '#' is skipped.
				if(sdata.IndexOf("#") != -1)
				{
					continue;
				}

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				uint equipId = Define.TryUint(record[recordID++], 0);
				Equip equip = App.Instance.FindEquip(equipId);
				// The new EquipData starts from the master stats. The only other field taken from
				// the legacy line is the lock flag.
				PlayData.EquipData equipData = new PlayData.EquipData(equip);
				equipData.IsLock = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;						// lock
				equipData.CopyBaseParameter();
				// The ID is 0, so AddEquip takes the probing path and assigns a free ID from 1
				// even though checkId is false.
				AddEquip(equipData, false);
			}
			m_IsOldDataConvert = true;
			SaveUserEquipData();	// 詰め替え
		}
		catch(Exception e)
		{
			UnityEngine.Debug.Log(e.Message);
			return false;
		}
		
		if (save)
		{
			SaveUserEquipData();	// 他にもあるバイナリデータ消去のためSaveで更新してしまう
		}
		
		return true;
	}

	// シナリオ情報の読み込みと作成
	private bool LoadOldScenarioData()
    {
        try
        {
        	string scenarioFilePath = Application.persistentDataPath + "/DataFile/User/MapChapterUserInfo_txt.bytes";	
			// ファイルがなかったら新規作成
			if (!File.Exists(scenarioFilePath))
			{
				Define.LogCheck("旧シナリオ進捗データがないので新規作成します。");
				// Default chapters are created before any conversion, so the converted statuses
				// have chapters to apply to.
				DefaultScenarioData();
			
				return SaveScenarioListData();
			}
			
	        string readDatas = Define.ReadText(scenarioFilePath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			foreach (string sdata in sdatas)
			{
				if(CheckThrowLine(sdata))
				{
					continue;
				}

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				int id = Define.TryInt(record[recordID++], 0);
				int status = Define.TryInt(record[recordID++], 0);
				// Legacy scenario IDs are offset by 100 from the new ones. Legacy 101 maps to new
				// scenario 1.
				int newId = id - 100;	
				PlayData.ScenarioData data = FindScenarioData(newId);
				if(data != null)
				{
					// 0 locks the chapter, 1 unlocks it, 2 unlocks it and all its sub scenarios.
					data.SetOldStatus(status);
				}
				else 
				{
					Define.LogError("旧シナリオ[ " + id + " ]に対応する、新シナリオがみつかりません");
				}
			}
			m_IsOldDataConvert = true;
			SaveScenarioListData();

		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
		
		return true;
    }

    #endregion

	public void SetUserID(string userID, string password)
	{
		// Stores the account credentials in Info and writes userinfo.txt immediately.
		Info.UserID = userID;
		Info.UserPW = password;
		Info.IsRegisteredUser = true;
		SaveUserInfoData();
	}

	// 最後に途中からプレイしたいときのために情報を保存
	public void SetLastPlayScenario(PlayData.ScenarioData.SubScenarioData sub)
	{
		if(sub != null)
		{
			string prevName = "story";
			// Builds a name such as "story3_2" from the scenario ID and the sub scenario ID.
			Info.LastPlayScenarioName = prevName + sub.BaseSubScenario.ScenarioID + "_" + sub.BaseSubScenario.ID;
		}
	}

	// 毎日、週、月で最初のRetunTitle or Homeのタイミングで処理
	public void CheckEveryDate()
	{
		// Each check runs its reset at most once per period, based on the dates stored in Info.
		this.CheckDailys();
		this.CheckWeeklys();
		this.CheckMonthlys();
		// The resets can move unclaimed mission rewards into the present box, so the box is saved
		// afterwards.
		this.SaveUserPresentData();	// 未受取の報酬を入れたプレゼントボックスも保存
	}

	// 毎日のCheck
	public void CheckDailys()
	{
		DateTime now = System.DateTime.Now;
		DateTime lastDaily = App.Instance.PlayData.Info.LastUpdateDailyDate;

		bool isDailyUpdate = false;
		// The target is today's midnight. Any stored daily date before it triggers one reset,
		// however many days have passed.
		DateTime aimDate = now.Date;
		if(lastDaily < aimDate.Date)
		{
			isDailyUpdate = true;
		}

		if(isDailyUpdate)
		{
			App.Instance.PlayData.UpdateDailyMissionDatas();
			// Only the date part is stored, so a second call on the same day does nothing.
			App.Instance.PlayData.Info.LastUpdateDailyDate = aimDate.Date;
            SaveUserInfoData();
		}
	}

	// ウィークリーのCheck
	public void CheckWeeklys()
	{
		DateTime now = System.DateTime.Now;
		DateTime lastWeekly = App.Instance.PlayData.Info.LastUpdateWeeklyDate;
		
		bool isUpdate = false;
		// Steps back to the most recent Sunday, because DayOfWeek counts from Sunday as 0. A
		// Wednesday (3) steps back 3 days. On a Sunday the target is that same day.
		DateTime aimDate = now.AddDays(-(int)now.DayOfWeek);
		if(lastWeekly < aimDate.Date)
		{
			isUpdate = true;
		}
		
		if(isUpdate)
		{
			App.Instance.PlayData.UpdateWeeklyDatas();
			App.Instance.PlayData.Info.LastUpdateWeeklyDate = aimDate.Date;
            SaveUserInfoData();
		}
	}

	// マンスリーのCheck
	public void CheckMonthlys()
	{
		DateTime now = System.DateTime.Now;
		DateTime lastMonthly = App.Instance.PlayData.Info.LastUpdateMonthlyDate;
		
		bool isUpdate = false;
		// The first day of the current month. Any stored date earlier than it triggers one monthly
		// reset.
		DateTime aimDate = new DateTime(now.Year, now.Month, 1); // 月初め
		if(lastMonthly < aimDate.Date)
		{
			isUpdate = true;
		}
		
		if(isUpdate)
		{
			App.Instance.PlayData.UpdateMonthlyDatas();
			App.Instance.PlayData.Info.LastUpdateMonthlyDate = aimDate.Date;
            SaveUserInfoData();
		}
	}

    #region ユーザー情報操作

	// ユーザー情報保存
	public bool SaveUserInfoData()
    {
        try
        {
            string userInfoFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/userinfo.txt";

			// The header starts with '#', so LoadUserInfoData skips it. Only the data column order
			// must match the reader.
			string writeStream = "#Ver\tユーザー登録済みか\tユーザーID\tユーザーPW\tプレイ時間\t装備作成数\t装備破棄数\tユニット進化数\tユニット強化数\tユニット破棄数" + 
				"\t戦闘回数\tシナリオプレイ回数\t探索プレイ回数\tガチャN数\tガチャN(10連)数\tガチャR数\tガチャR(10連)数\tガチャE数\tガチャE(10連)数\tディリー最終更新日時" + 
				"\t今日のディリーが更新されたか\t最後にプレイしたシナリオ\tシナリオテキスト速度\tウィークリー最終更新日時\tマンスリー最終更新日時" +
				"\t最終プレイ日時\t旧ユーザー情報コンバート済みか\tEmail\t旧スロットデータ再確認済みか\t旧ユニット装備再確認済みか" + "\t旧ユーザーID";
			
			writeStream += "\n";
			writeStream +=
				 Info.Version + "\t" +
				 Info.IsRegisteredUser + "\t" +
				 Info.UserID + "\t" +
				 Info.UserPW + "\t" +
				 Info.PlayTime + "\t" +
				 Info.EquipCreateCount + "\t" +
				 Info.EquipRemoveCount + "\t" +
				 Info.UnitEvolutionCount + "\t" +
				 Info.UnitPowerupCount + "\t" +
				 Info.UnitRemoveCount + "\t" +
				 Info.BattlePlayCount + "\t" +
				 Info.ScenarioPlayCount + "\t" +
                 Info.SearchPlayCount + "\t" +
				 Info.GachaN_Count + "\t" +
				 Info.GachaN_TenCount + "\t" +
				 Info.GachaR_Count + "\t" +
				 Info.GachaR_TenCount + "\t" +
				 Info.GachaE_Count + "\t" +
				 Info.GachaE_TenCount + "\t" +
				 Info.LastUpdateDailyDate.ToString() + "\t" +		// 最後に日次更新した日付
				 Info.IsTodayDailyUpdate.ToString() + "\t" +		// 今日の日次更新実施済みのフラグ
				 Info.LastPlayScenarioName + "\t" +     // 最後にプレイしたシナリオ
				 (Info.TypeWriterSpeed ? 1 : 0) + "\t" +
				 Info.LastUpdateWeeklyDate.ToString() + "\t" + 
				 Info.LastUpdateMonthlyDate.ToString() + "\t" + 
				 DateTime.Now.ToString() + "\t" +
				 (Info.IsOldConvertPlayerInfo ? 1 :0) + "\t"	+
				 Info.Email + "\t" +
				 (Info.IsOldSlotDataReCheck ? 1 : 0) + "\t" +
 				 (Info.IsOldUnitEquipCheck ? 1 : 0) + "\t" +
				 Info.OldUserID;
            // The last-play column is always written as the current time, not as
            // Info.LastPlayDate. Reading Info.OldUserID during the write may open the legacy
            // config file.
            Define.WriteText(userInfoFilePath, writeStream);
		}
        catch(Exception e)
        {
            Define.LogError(e);
            return false;
		}
        return true;
	}

	// ユーザー情報の読み込み
	public bool LoadUserInfoData()
    {
        try
        {
            string userInfoFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/userinfo.txt";
			// A missing file is created from the current Info defaults.
			if (!File.Exists(userInfoFilePath))
			{
				Debug.Log("データが存在しないので新規で作成します。");
				return SaveUserInfoData();
			}

	        string readDatas = Define.ReadText(userInfoFilePath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			foreach (string sdata in sdatas)
			{
				// コメントアウトは除外
				if (sdata.IndexOf("#") == 0) 
				{
					continue;
				}

				string[] record = sdata.Split("\t".ToCharArray());
				// IsRegisteredUser uses Boolean.Parse, so an unparsable value throws and the whole
				// load returns false with the fields read so far kept.
				int recordID = 0;

				// Version
				Info.Version = record[recordID++];
				// IsRegisteredUser
				Info.IsRegisteredUser = Boolean.Parse(record[recordID++]);
				//  UserID
				Info.UserID = record[recordID++];
				//  UserPW
				Info.UserPW = record[recordID++];
				// PlayTime
				Info.PlayTime = Define.TryDouble(record[recordID++], 0);
				// EquipCreateCount
				Info.EquipCreateCount = Define.TryInt(record[recordID++], 0);
				// EquipRemoveCount
				Info.EquipRemoveCount = Define.TryInt(record[recordID++], 0);
				// UnitEvolutionCount
				Info.UnitEvolutionCount = Define.TryInt(record[recordID++], 0);
				// UnitPowerupCount
				Info.UnitPowerupCount = Define.TryInt(record[recordID++], 0);
				// UnitRemoveCount
				Info.UnitRemoveCount = Define.TryInt(record[recordID++], 0);
				// BattlePlayCount
				Info.BattlePlayCount = Define.TryInt(record[recordID++], 0);
				// ScenarioPlayCount
				Info.ScenarioPlayCount = Define.TryInt(record[recordID++], 0);
                // SearchPlayCount
                Info.SearchPlayCount = Define.TryInt(record[recordID++], 0);
				// GachaN
				Info.GachaN_Count = Define.TryInt(record[recordID++], 0);
				// GachaN10
				Info.GachaN_TenCount = Define.TryInt(record[recordID++], 0);
				// GachaR
				Info.GachaR_Count = Define.TryInt(record[recordID++], 0);
				// GachaR10
				Info.GachaR_TenCount = Define.TryInt(record[recordID++], 0);
				// GachaE
				Info.GachaE_Count = Define.TryInt(record[recordID++], 0);
				// GachaE10
				Info.GachaE_TenCount = Define.TryInt(record[recordID++], 0);
				// LastUpdateDailyDate
				DateTime outDaily = DateTime.Now.Date;
				// An unparsable daily date falls back to yesterday, so the daily reset runs on the
				// next check.
				if (DateTime.TryParse(record[recordID++], out outDaily))
				{
					Info.LastUpdateDailyDate = outDaily;
				}
				else 
				{
					// 1970のエラー出てたので修正
					Info.LastUpdateDailyDate = DateTime.Now.AddDays(-1).Date;
				}
				// Everything from here on is optional, so files written before these columns
				// existed still load.
				if (recordID < record.Length) {
					// IsTodayDailyUpdate
					Info.IsTodayDailyUpdate = Boolean.Parse(record[recordID++]);
				}
				if(recordID < record.Length)
				{
					Info.LastPlayScenarioName = record[recordID++];
				}
				if(recordID < record.Length)
				{
					Info.TypeWriterSpeed = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
				}
				if(recordID < record.Length)
				{
					// outDailyを使い回し
					if (DateTime.TryParse(record[recordID++], out outDaily))
					{
						Info.LastUpdateWeeklyDate = outDaily;
					}
					else 
					{
						// An unparsable weekly date falls back to the most recent Sunday, so no
						// weekly reset is triggered for the current week.
						outDaily = DateTime.Now;
						Info.LastUpdateWeeklyDate = DateTime.Now.AddDays(-(int)outDaily.DayOfWeek).Date;
					}
				}
				if(recordID < record.Length)
				{
					// outDailyを使い回し
					if (DateTime.TryParse(record[recordID++], out outDaily))
					{
						Info.LastUpdateMonthlyDate = outDaily;
					}
					else 
					{
						// An unparsable monthly date falls back to the first of the current month,
						// so no monthly reset is triggered this month.
						outDaily = DateTime.Now.Date;
						Info.LastUpdateMonthlyDate = new DateTime(outDaily.Year, outDaily.Month, 1);
					}
				}
				// The stored last-play value is read here, but the saver always writes the time of
				// the save.
				if (recordID < record.Length)
				{
					Info.LastPlayDate = Define.TryConvertDate(record[recordID++]);
				}
				if (recordID < record.Length)
				{
					Info.IsOldConvertPlayerInfo = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
				}
				if (recordID < record.Length) 
				{
					Info.Email = record[recordID++];
				}
				if(recordID < record.Length)			// 旧スロットデータ変換チェック
				{
					Info.IsOldSlotDataReCheck = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
				}
				if(recordID < record.Length)			// 旧ユニット装備データチェック
				{
					Info.IsOldUnitEquipCheck = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
				}
			}
		}
        catch(Exception e)
        {
            Define.LogError(e);
            return false;
		}
        return true;
	}

    #endregion

	#region 装備情報操作関連

	// 装備を追加します
	public void AddEquip(PlayData.EquipData equipData, bool checkId = true)
	{
		// Adds equipment. With checkId true, or when the ID is 0, a free ID from 1 upward is
		// assigned.
		if (equipData == null)
		{
			return;
		}
		
		// idがチェックされない場合は、存在データを上書きされる
		if (!checkId && equipData.ID != 0)
		{
			// Load path: an already used ID is silently ignored, so the first entry wins.
			if (!m_Equips.ContainsKey(equipData.ID))
			{
				m_Equips.Add(equipData.ID, equipData);
			}
			MissionCheck_EquipCount();
			return;
		}
		
		uint entryUId = equipData.ID;
		// ID 0 is never used as a key.
		entryUId = entryUId == 0 ? 1 : entryUId;
		
		bool isSuccess = false;
		while (!isSuccess)
		{
			if (m_Equips.ContainsKey(entryUId))
			{
				entryUId++;
			}
			else
			{
				equipData.ID = entryUId;	// ここで設定すると意図せぬIDをセットしてしまう可能性があるため、追加時のそのタイミングで入れます
				m_Equips.Add(entryUId, equipData);
				isSuccess = true;
			}
		}
		MissionCheck_EquipCount();
	}

	/// <summary>
	/// Always assigns a free ID and returns the same object, so callers can use the ID right away.
	/// </summary>
	public PlayData.EquipData AddEquipReturn(PlayData.EquipData equipData)
	{
		if (equipData == null)
		{
			return null;
		}

		uint entryUId = equipData.ID;
		entryUId = entryUId == 0 ? 1 : entryUId;
		
		bool isSuccess = false;
		while (!isSuccess)
		{
			if (m_Equips.ContainsKey(entryUId))
			{
				entryUId++;
			}
			else
			{
				equipData.ID = entryUId;	// ここで設定すると意図せぬIDをセットしてしまう可能性があるため、追加時のそのタイミングで入れます
				m_Equips.Add(entryUId, equipData);
				isSuccess = true;
			}
		}
		MissionCheck_EquipCount();

		return equipData;
	}

	public void UpdateUserEquipData(PlayData.EquipData equipData, bool save = true)
	{
		// Unknown IDs are ignored. Saving is on by default, so every call writes the whole
		// equipment file.
		if (m_Equips.ContainsKey(equipData.ID))
		{
			m_Equips[equipData.ID] = equipData;
			if(save)
			{
				SaveUserEquipData();
			}
		}		
	}

	public int GetEquipCount()
	{
		return m_Equips.Count;
	}
	
	public EquipData FindEquipData(uint id)
	{
		if (m_Equips.ContainsKey(id))
		{
			return m_Equips[id];
		}

		return null;
	}
	
	public void RemoveEquipAt(int index)
	{
		// The index is a position in key enumeration order, not an equipment ID.
		if (index < 0 || m_Equips.Count <= index)
		{
			return;
		}
		uint[] keys = m_Equips.Keys.ToArray<uint>();
		RemoveEquip(keys[index]);
	}
	
	public void RemoveEquip(uint uniqueID)
	{
		if (!m_Equips.ContainsKey(uniqueID))
		{
			return;
		}

		// Before removal, the owning unit drops the equipment and the unit file is saved, so no
		// unit keeps a slot pointing at a removed item.
		PlayData.EquipData equip = m_Equips[uniqueID];
		PlayData.UnitData unitData = FindUnitData(equip.EquipUnitUniqueID);

		if(unitData != null)
		{
			unitData.ExclusionEquip(equip);
			App.Instance.PlayData.UpdateUnitData(unitData);
			App.Instance.PlayData.SaveUserUnitData();
		}
		m_Equips.Remove(uniqueID);
	}
	
	public PlayData.EquipData[] FindEquipDatasCategory(Define.EQUIP_TYPE type)
	{
		// Returns null rather than an empty array when no equipment is held. Callers must check
		// for null.
		if (m_Equips.Count == 0)
		{
			return null;
		}
		
		List<EquipData> datas = new List<EquipData>();
		uint[] keys = m_Equips.Keys.ToArray<uint>();

		for (int i = 0; i < m_Equips.Count; i++)
		{
			if (m_Equips[keys[i]].BaseEquip.Type == type)
			{
				datas.Add(m_Equips[keys[i]]);
			}
		}
		
		return datas.ToArray();
	}
	
	// ユニットデータと装備データのユニークＩＤを互いに紐づける
	public void CheckLinkUnitAndEquipAll()
	{
		// Treats each equipment's owner ID as the source of truth and repairs the unit side to
		// match it, or clears the owner when it cannot.
		uint[] keys = m_Equips.Keys.ToArray<uint>();
		for (int i = 0; i < m_Equips.Count; i++)
		{
			// 持ち主がいない装備のチェック
			if (m_Equips[keys[i]].EquipUnitUniqueID != 0) 
			{ // 持ち主がいる場合
				// 装備Ｕｉに作業者Ｕｉが反映堰上っているか
				UnitData setUnit = FindUnitData(m_Equips[keys[i]].EquipUnitUniqueID);
				// The owner no longer exists, so the equipment becomes unowned.
				if(setUnit == null)
				{
					m_Equips[keys[i]].EquipUnitUniqueID = 0;	// 所持ユニットがない場合
					continue;
				}
				// The owner already lists this equipment ID, so nothing changes.
				if(setUnit.EquipIDs.Contains(m_Equips[keys[i]].ID))
				{
					// ユニットが装備を持っていて、装備も持っているユニットの装備している場合
					continue;
				}

				// 装備に追加
				int slot = setUnit.BaseUnit.EquipSlotCount;
				// Stays 0 on the weapon path, so a matching weapon can only go into slot 0.
				int setIndex = 0;

				// ユニットの装備IDに記載されていない装備の設定処理
				bool isSet = false;
				bool isExist = false;
				// Equipment whose type equals the unit's weapon type goes only into slot 0.
				// Anything else is placed in the first free slot from 1 to EquipSlotCount - 1.
				if(setUnit.BaseUnit.Weapon == (uint)m_Equips[keys[i]].BaseEquip.Type)
				{
					//装備の種類が装備の種類を見ている場合
					if(setUnit.Equips[0] == null)
					{
						isSet = true;
					}
					else if(setUnit.Equips[0].ID == m_Equips[keys[i]].ID)					
					{
						isExist = true;
					}
				}
				else
				{
					// Reading Equips by index relies on the unit's list already being padded to
					// EquipSlotCount.
					for(int j = 1; j < slot; j++)
					{
						setIndex = j;
						if(setUnit.Equips[j] == null)
						{
							isSet = true;
							break;
						}
						else if(setUnit.Equips[j].ID == m_Equips[keys[i]].ID)
						{
							isExist = true;
							break;
						}
					}
				}

				if(isExist) // 既に着けられている場合は次の操作へ
				{
					continue;
				}

				// A free slot was found: the equipment is attached and the unit stored. With no
				// free slot, the owner link is dropped.
				if(isSet)
				{
					setUnit.SetEquipAt(setIndex, m_Equips[keys[i]]);
					this.UpdateUnitData(setUnit);
				}
				else// ユニット側で装備が見つからない場合、一緒に保存されているが解除処理
				{
					m_Equips[keys[i]].EquipUnitUniqueID = 0;	// 所持ユニットがない場合
				}
			}
		}

		// Both files are written even when nothing changed.
		this.SaveUserUnitData();
		this.SaveUserEquipData();
	}

    #endregion

    #region 装備情報

    // 装備情報保存
    public bool SaveUserEquipData()
    {
        try
        {
            string equipFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/userequips.txt";

                // The header starts with '#'. The loader skips any line containing '#'.
                string writeStream = "#個体ID\t装備ID\tロック\tHP\tDEF\tSTR\tDEX\tSPD\tLUC\t装備しているユニットID(UID)\t取得日時";

				writeStream += "\n";
				// One line per item: ID, master equip ID, lock, the six stats, owner unit ID and
				// get date.
				uint[] keys = m_Equips.Keys.ToArray<uint>();

				for (int i = 0; i < m_Equips.Count; i++)
				{
					EquipData equipData = m_Equips[keys[i]];
					writeStream +=
                        equipData.ID + "\t" +
						equipData.EquipID + "\t" +
						(equipData.IsLock ? 1 : 0) + "\t" +
						equipData.HP + "\t" +
						equipData.DEF + "\t" +
						equipData.STR + "\t" +
						equipData.DEX + "\t" +
						equipData.SPD + "\t" +
						equipData.LUC + "\t" +
						equipData.EquipUnitUniqueID + "\t" +
						equipData.GetDate.ToString()
						;
					writeStream += "\n";
				}
				Define.WriteText(equipFilePath, writeStream);
          }
          catch(Exception e)
          {
              Define.LogError(e);
              return false;
          }
          return true;
    }

    // 装備情報読込み
    private bool LoadUserEquipData()
    {
        try
        {
            m_Equips.Clear();

            string equipFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/userequips.txt";

			// 存在しなければ新規データを取得してきます。
			if (!File.Exists(equipFilePath))
			{
				// A missing file falls back to the legacy equipment file, which saves a new file.
				Define.LogError(equipFilePath + "が見つかりません");
				Debug.Log("旧データを読み込みます");
				return LoadOldEquipData(true);
			}

	        string readDatas = Define.ReadText(equipFilePath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			
			foreach (string sdata in sdatas)
			{
				// Any line containing '#' is skipped.
				if(sdata.IndexOf("#") != -1)
				{
					continue;
				}
				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;

				recordID++;		// uniqueIDはこの後読み込む情報

				uint equipId = Define.TryUint(record[recordID++], 0);

				Equip equip = App.Instance.FindEquip(equipId);
                // Equipment whose master data no longer exists is dropped from the save.
                if (equip == null)
                {
                    continue;
                }

                PlayData.EquipData equipData = new PlayData.EquipData(equip);
                // The saved ID is read from column 0 only after the master entry is confirmed.
                equipData.ID = Define.TryUint(record[0], 0);
                equipData.EquipID = equipId;
				equipData.IsLock = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;						// lock
				// The stored stats replace the master stats copied by the constructor.
				equipData.HP = Define.TryInt(record[recordID++], 0);
				equipData.DEF = Define.TryInt(record[recordID++], 0);
				equipData.STR = Define.TryInt(record[recordID++], 0);
				equipData.DEX = Define.TryInt(record[recordID++], 0);
				equipData.SPD = Define.TryInt(record[recordID++], 0);
				equipData.LUC = Define.TryInt(record[recordID++], 0);
				equipData.EquipUnitUniqueID = Define.TryUint(record[recordID++], 0);
				// The get date is optional for older files. Without it, the constructor's current
				// time stays.
				if(recordID < record.Length)
				{
                    DateTime time;
                    if (DateTime.TryParse(record[recordID++], out time))
                    {
                        equipData.GetDate = time;
                    }
                    else
                    {
                        equipData.GetDate = DateTime.Now;
                    }
				}
				// checkId false keeps saved IDs, so unit files can still refer to them.
				AddEquip(equipData, false);
			}
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
        return true;
    }

    #endregion

    #region 遠征データ情報

    // 遠征データ追加
    public void AddExpedition(ExpeditionData expeditionData)
    {
        // A duplicate ID is logged and ignored. The existing entry stays.
        if (!m_Expeditions.ContainsKey(expeditionData.ID))
        {
            m_Expeditions.Add(expeditionData.ID, expeditionData);
        }
        else
        {
            Define.LogError("既にある遠征データを追加しようとしています");
        }
    }

	// 遠征データ更新
	public void UpdateExpeditionData(PlayData.ExpeditionData expeditionData, bool save = true)
	{
		// Unknown IDs are ignored.
		if(m_Expeditions.ContainsKey(expeditionData.ID))
		{
			m_Expeditions[expeditionData.ID] = expeditionData;
			if(save)
			{
				SaveUserExpeditionData();
			}
		}
	}

    // 遠征ＣＳＶに記載されているが、ユーザーデータにないものにデフォルトデータを当たりましょう
    private void CheckExpedition()
    {
        // Adds expeditions that exist in the master data but not in the save, using their default
        // unlock state.
        Expedition[] expeditions = App.Instance.GetExpeditionAll();
        for(int i = 0; i < expeditions.Length; i++)
        {
            if(!m_Expeditions.ContainsKey(expeditions[i].ID))
            {
                AddExpedition(new ExpeditionData(expeditions[i]));
            }
        }
    }

    // 遠征アンロック
    public void SetExpeditionUnlock(int id, bool unlock = true, bool save = true)
    {
        if (m_Expeditions.ContainsKey((uint)id))
        {
            // IsNew is set only on the first unlock. The IsUnlock setter does the same, so
            // re-unlocking does not mark it new again.
            if(!m_Expeditions[(uint)id].IsUnlock)
            {
                m_Expeditions[(uint)id].IsNew = true;
            }
            m_Expeditions[(uint)id].IsUnlock = unlock;

            if (save)
            {
                SaveUserExpeditionData();
            }
        }
    }

    // 遠征の複数アンロック
    public void SetExpeditionUnlocks(uint[] ids, bool save = true)
    {
        if (ids == null)
        {
            return;
        }

        for(int i = 0; i < ids.Length; i++)
        {
            // Saving is deferred and done once after the loop.
            SetExpeditionUnlock((int)ids[i], true, false);
        }

        if(save)
        {
            SaveUserExpeditionData();
        }
    }

    // 遠征New
    public void SetExpeditionNew(uint id, bool isNew = true, bool save = true)
    {
        if (m_Expeditions.ContainsKey(id))
        {
            m_Expeditions[id].IsNew = true;

            if (save)
            {
                SaveUserExpeditionData();
            }
        }
    }

	// 遠征データ取得
	public ExpeditionData GetExpedition(uint id)
	{
		if(m_Expeditions.ContainsKey(id))
		{
			return m_Expeditions[id];
		}

		return null;
	}

    // アンロックできるか
    public bool IsCanUnlock(uint id)
    {
        bool isCan = false;
        // An unknown ID returns false.
        ExpeditionData expedition = GetExpedition(id);
        if (expedition != null)
        {
            // Default-unlocked expeditions pass without level or clear checks.
            if (expedition.BaseExpedition.DefaultUnlock)
            {
                return true;
            }

            // プレイヤーレベルを満たしているか
            if (expedition.BaseExpedition.PlayerLv <= App.Instance.PlayData.Lv)
            {
                bool isPrevClear = true;

                // Every prerequisite expedition must have been cleared at least once.
                for (int i = 0; i < expedition.BaseExpedition.NeedClearIDs.Length; i++)
                {
                    ExpeditionData n = App.Instance.PlayData.GetExpedition(expedition.BaseExpedition.NeedClearIDs[i]);
                    // Prerequisite IDs with no data are ignored instead of blocking the unlock.
                    if (n == null)
                    {
                        continue;
                    }

                    if (n.ClearCount == 0)
                    {
                        isPrevClear = false;
                    }
                }

                if (isPrevClear)
                {
                    isCan = true;
                }
            }
        }

        return isCan;
    }

    // アンロックできるかチェックする
    public void CheckExpeditionUnlocks()
    {
        ExpeditionData[] datas = m_Expeditions.Values.ToArray<ExpeditionData>();
        uint[] keys = m_Expeditions.Keys.ToArray<uint>();
        for(int i = 0; i < m_Expeditions.Count; i++)
        {
            if(this.IsCanUnlock(keys[i]))
            {
                // Each unlock saves the file, and the call below saves once more.
                this.SetExpeditionUnlock((int)keys[i]);
            }
        }

        this.SaveUserExpeditionData();
    }

    // 遠征アンロック済みのデータ取得
    public ExpeditionData[] GetExpeditionUnlockDatas()
    {
        List<ExpeditionData> datas = new List<ExpeditionData>();

        uint[] keys = m_Expeditions.Keys.ToArray<uint>();

        for (int i = 0; i < m_Expeditions.Count; i++)
        {
            if (m_Expeditions[keys[i]].IsUnlock)
            {
                datas.Add(m_Expeditions[keys[i]]);
            }
        }

        return datas.ToArray();
    }

    // 遠征データ保存
    public bool SaveUserExpeditionData()
    {
        try
        {
            string SEDATA_FILENAME = App.Instance.SAVEDATA_DIRECTORYNAME + "/userexpeditions.txt";

            string writeStream = "#遠征ID\tステータス(0:未受 1:受 2:完了 3:失敗)\tチームID\tアンロックしたか\tNew\t開始時間\t終了時間\tクリア回数";
            writeStream += "\n";

            uint[] keys = m_Expeditions.Keys.ToArray<uint>();

            for (int i = 0; i < m_Expeditions.Count; i++)
            {
                ExpeditionData data = m_Expeditions[keys[i]];
                // One line per expedition: ID, status as an integer, team ID, unlock flag, new
                // flag, start, end and clear count.
                writeStream += data.ID + "\t" + (int)data.Status + "\t" + data.UnitTeamID + "\t" + (data.IsUnlock ? 1 : 0)
                    + "\t" + (data.IsNew ? 1 : 0) + "\t" + data.StartTime.ToString() + "\t" + data.EndTime.ToString() + "\t" + data.ClearCount;

                writeStream += "\n";
            }
            Define.WriteText(SEDATA_FILENAME, writeStream);
        }
        catch (Exception e)
        {
            Define.LogError(e);
            return false;
        }
        return true;
    }

    // 遠征データの初期設定
    private void DefaultExpeditionData()
    {
        // Creates one entry per master expedition, unlocked according to DefaultUnlock, and writes
        // the file.
        Expedition[] expeditions = App.Instance.GetExpeditionAll();

        for (int i = 0; i < expeditions.Length; i++)
        {
            ExpeditionData data = new ExpeditionData(expeditions[i]);

            if (data != null)
            {
                AddExpedition(data);
            }
        }

        SaveUserExpeditionData();
    }

    // 遠征データ情報読込み
    public bool LoadUserExpeditionData()
    {
        try
        {
            // A missing file produces defaults for every master expedition.
            m_Expeditions.Clear();

            string expeditionFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/userexpeditions.txt";

	        if (!File.Exists(expeditionFilePath))
	        {
		        // デフォルトデータの設定
		        DefaultExpeditionData();
		        return true;
	        }

	        string readDatas = Define.ReadText(expeditionFilePath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

	        foreach (string sdata in sdatas)
	        {
		        if (CheckThrowLine(sdata))
		        {
			        continue;
		        }

		        string[] record = sdata.Split("\t".ToCharArray());
		        int recordID = 0;

		        // ID
		        uint eid = Define.TryUint(record[recordID++], 0);
		        Expedition expedition = App.Instance.FindExpedition(eid);
		        if (expedition == null)
		        {
			        continue;
		        }

		        ExpeditionData data = new ExpeditionData(expedition);

		        data.Status = (ExpeditionData.STATUS)Define.TryInt(record[recordID++], 0);
		        data.UnitTeamID = Define.TryUint(record[recordID++], 0);
				// A stored team ID that no longer resolves to an expedition team turns the entry
				// back to not received.
				if(data.UnitTeamID != 0 && FindTeam(Define.TEAM_TYPE.EXPEDITION, data.UnitTeamID) == null)
				{	// チームデータがない場合は、未受理にしておく
					data.Status = ExpeditionData.STATUS.UNRECIVE;
				}
		        data.IsUnlock = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
		        data.IsNew = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
		        data.StartTime = Define.TryDateTime(record[recordID++], DateTime.Now);
		        data.EndTime = Define.TryDateTime(record[recordID++], DateTime.Now);
		        data.ClearCount = Define.TryUlong(record[recordID++], 0);

                if (data.BaseExpedition != null)
                {
                    AddExpedition(data);
                }
            }

            // Master entries missing from the file are added first, so they take part in the
            // unlock check.
            CheckExpedition();
				CheckExpeditionUnlocks();
        }
        catch (Exception e)
        {
            Define.LogError(e);
            return false;
        }

        return true;
    }

    #endregion

    #region アイテム関連

    public void ItemIncrease(uint id, int addCount, bool save = true)
    {
        // IDs from 101 to 999 are items and are counted. IDs from 10001 to 20499 are units, and
        // one unit is created per count. Any other ID is ignored.
        if (101 <= id && id < 1000)
        {
            // Adds to the count, so a negative addCount lowers it.
            SetItemCount(id, addCount);

            if(save)
            {
                SaveUserItemData();
            }

            MissionCheck_GetItem(id);
        }
        else if (10001 <= id && id < 20500)
        {
            // Unknown unit IDs grant nothing.
            Unit unit = App.Instance.FindUnit(id);

            if(unit == null)
            {
                return;
            }

            // Each unit gets its own new unique ID through AddUnitData.
            for(int i = 0; i < addCount; i++)
            {
                PlayData.UnitData unitData = new UnitData(unit);
                AddUnitData(unitData);
            }

            if(save)
            {
                SaveUserUnitData();
            }
        }
    }

	public void ItemIncreaseFromDropItems(DropItemData[] dropDatas, bool save = true)
	{
		for (int i = 0; i < dropDatas.Length; i++)
		{
			// An entry with both an item and a unit grants only the item.
			if (dropDatas[i].BaseItem != null)
			{
				ItemIncrease(dropDatas[i].BaseItem.ID, dropDatas[i].Count, false);
			}
			else if (dropDatas[i].BaseUnit != null)
			{
				ItemIncrease(dropDatas[i].BaseUnit.ID, dropDatas[i].Count, false);
			}
		}

		if (save)
		{
			SaveUserItemData();
			SaveUserUnitData();
		}
	}

	public void ItemIncreaseFromReward(uint rewardId)
	{
		Reward reward = App.Instance.FindReward(rewardId);
		if (reward == null)
			return;

		Reward.RewardItem[] items = reward.Items;
		if (items == null)
			return;

		for (int j = 0; j < items.Length; j++)
		{
			// Grants are not saved one by one. Items and units are saved once after the loop.
			this.ItemIncrease(items[j].ItemID, items[j].Count, false);
		}

		this.SaveUserItemData();
		this.SaveUserUnitData();
	}

	/// <summary>
	/// 所持アイテム数取得
	/// </summary>
	/// <returns>The item count.</returns>
	/// <param name="id">Identifier.</param>
	public int GetItemCount(uint id)
	{
		// An item never obtained counts as 0.
		ItemData itemData = FindItemData(id);

		if (itemData == null)
		{
			return 0;
		}

		return itemData.Count;
	}

	private void SetItemCount(uint id, int addCount)
	{
		ItemData itemData = FindItemData(id);

		if (itemData != null)
		{
			// Despite the name, the value is added to the current count. A new entry starts at
			// addCount.
			itemData.Count += addCount;
		}
		else
		{
			Item item = App.Instance.FindItem(id);
			itemData = new ItemData(item);
			itemData.Count = addCount;
			m_Items.Add(itemData);
		}

		// チームスロットを持つアイテムを使ったときは、リロードしてチーム数を調整
		if (id == 133)
		{
			// Items 133 and 134 change team slot counts, so the matching team list is reloaded,
			// resized and saved right away.
			LoadUserTeamData();
		}
		else if (id == 134)
		{
			LoadUserExpeditionTeamData();			
		}
	}

	public ItemData FindItemData(uint itemID)
	{
		for (int i = 0; i < m_Items.Count; i++)
		{
			// Linear scan. The first entry whose master ID matches wins.
			if (m_Items[i].BaseItem.ID == itemID)
			{
				return m_Items[i];
			}
		}
		
		return null;
	}

	// アイテム名からアイテムを探す
	public ItemData FindItemData(string itemName)
	{
		for (int i = 0; i < m_Items.Count; i++)
		{
			// Matches the master item's display name. The first match wins.
			if (m_Items[i].BaseItem.Name == itemName)
			{
				return m_Items[i];
			}
		}

		return null;
	}

	public void ItemsIncrease(uint[] ids, int[] counts)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			// ids and counts are parallel arrays, and counts must be at least as long as ids. Each
			// grant saves the item file.
			ItemIncrease(ids[i], counts[i]);
		}
	}

    // アイテム情報読込み
    private bool LoadUserItemData()
    {
        try
        {
            // A missing file falls back to the legacy item file.
            m_Items.Clear();

            string itemFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/useritems.txt";

			// ファイルがなかったら新規データを取得してきます。
			if (!File.Exists(itemFilePath))
			{
				Define.LogError(itemFilePath + "が見つかりません");
				Debug.Log("旧データを読み込みます");
				return LoadOldItemData(true);
			}

	        string readDatas = Define.ReadText(itemFilePath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			foreach (string sdata in sdatas)
			{
				// Any line containing '#' is skipped.
				if(sdata.IndexOf("#") != -1)
				{
					continue;
				}

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				uint id = Define.TryUint(record[recordID++], 0);
				// The entry is added even when the master item is not found.
				Item item = App.Instance.FindItem(id);
				PlayData.ItemData itemData = new PlayData.ItemData(item);
				int count = Define.TryInt(record[recordID++], 0);
				itemData.Count = count;
				m_Items.Add(itemData);
			}
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}

        return true;
    }

    // アイテム情報保存
    public bool SaveUserItemData()
    {
        try
        {
            string itemFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/useritems.txt";

            string writeStream = "#ID\t個数";

			writeStream += "\n";

			for(int i = 0; i < m_Items.Count; i++)
			{
				ItemData item = m_Items[i];
				// One line per item: master ID and count.
				writeStream += item.BaseItem.ID + "\t" + item.Count;
				writeStream += "\n";
			}

			Define.WriteText(itemFilePath, writeStream);
		}
		catch(Exception e)
		{
            Debug.Log(e.Message);
			return false;
		}

		return true;
    }

	#endregion

	#region ミッション情報

	private void DefaultMissionData()
	{
		// Adds master missions missing from the save. Existing default-unlocked missions are
		// unlocked again and their clear unlocks applied.
		Mission[] missions = App.Instance.GetAllMission();
		uint id = 0;
		for(int i = 0; i < missions.Length; i++)
		{
			id = missions[i].ID; 
			if(m_Missions.ContainsKey(id))
			{
                if (m_Missions[id].BaseMission.IsDefaultUnlock)
                {
                    m_Missions[id].Unlock(true);
                    // If the mission is cleared, the missions in its UnlockIDs are unlocked too.
                    // Each of those unlocks saves the file.
                    ReviewMissionUnlock(m_Missions[id], false);
                    continue;
                }
			}
			else 			
			{
				// New entries start unlocked only when the master marks them as default unlocked.
				AddMissionData(new PlayData.MissionData(missions[i]));
			}

		}
		this.SaveUserMissionData();
	}

	// ミッション情報を追加
	public void AddMissionData(PlayData.MissionData data)
	{
		// A duplicate ID is ignored. The existing entry stays.
		if(!m_Missions.ContainsKey(data.ID))
		{
			m_Missions.Add(data.ID, data);
		}
	}

	public MissionData FindMissionData(uint id)
	{
		if(m_Missions.ContainsKey(id))
		{
			return m_Missions[id];
		}

		return null;
	}

	public MissionData[] FindMissionDatasFromCategory(Mission.CATEGORY category)
	{
		List<MissionData> datas = new List<MissionData>();

		uint[] keys = m_Missions.Keys.ToArray();
		for(int i = 0; i < m_Missions.Count; i++)
		{
			if(m_Missions[keys[i]].BaseMission.Category == category)
			{
				datas.Add(m_Missions[keys[i]]);
			}
		}

		return datas.ToArray();
	}

	public MissionData[] GetViewMissions()
	{
		List<MissionData> datas = new List<MissionData>();
		
		uint[] keys = m_Missions.Keys.ToArray();
		for(int i = 0; i < m_Missions.Count; i++)
		{

			// Shown missions are the unlocked ones that are not DISABLE.
			if(m_Missions[keys[i]].Status != MissionData.STATUS.DISABLE && m_Missions[keys[i]].IsUnlock)
			{
				datas.Add(m_Missions[keys[i]]);
			}
		}
		
		return datas.ToArray();
	}

	public void SetMissionUnlock(uint id, bool save = true)
	{
		PlayData.MissionData data = FindMissionData(id);

        if(data == null)
        {
            return;
        }

        data.Unlock(true);
		// Stores the same object again. Unknown IDs are ignored above.
		m_Missions[data.ID] = data;

		if(save)
		{
			SaveUserMissionData();
		}
	}

	public void SetMissionUnlock(int id)
	{
		SetMissionUnlock((uint)id, true);
	}

	// ミッション内容を確認、達成報酬内にあるもの全てをアンロックします
	public void ReviewMissionUnlock(PlayData.MissionData m, bool save = true)
	{
		// Nothing is unlocked until the mission is cleared.
		if(m.IsClear)
		{
			// クリアしていたタスクをアンロック
			uint[] unlocks = m.BaseMission.UnlockIDs;
			for(int i = 0; i < unlocks.Length; i++)
			{
				// Each unlock saves the mission file on its own.
				SetMissionUnlock(unlocks[i]);
			}

			if(save)
			{
				SaveUserMissionData();
			}
		}
	}

	public void SetMissionClear(uint id, bool clear = true, bool save = true)
	{
		PlayData.MissionData data = FindMissionData(id);
		
		if(data == null)
		{
			return;
		}
		
		data.IsClear = clear;
		m_Missions[data.ID] = data;
		
		// Setting clear also applies the mission's UnlockIDs.
		ReviewMissionUnlock(data, false);

		if(save)
		{
			SaveUserMissionData();
		}
	}

	public void UpdateMissionData(MissionData mission, bool save = true)
	{
		if(m_Missions.ContainsKey(mission.ID))
		{
			m_Missions[mission.ID] = mission;
			if(save)
			{
				SaveUserMissionData();
			}
		}
	}

	public void SetMissionStatus(uint missionID, MissionData.STATUS status, bool save = true)
	{
		if(m_Missions.ContainsKey(missionID))
		{
            // Leaving DISABLE for not received restarts the count from 0.
            if (m_Missions[missionID].Status == MissionData.STATUS.DISABLE
                && status == MissionData.STATUS.UNRECIVE)
            {
                m_Missions[missionID].SetCount(0); 
            }

            if (m_Missions[missionID].Status == MissionData.STATUS.COMPLETE
                && status == MissionData.STATUS.DISABLE)
            {
                // アンロックできる筈だったものをロック
                uint[] unlocks = m_Missions[missionID].BaseMission.UnlockIDs;

                for (int i = 0; i < unlocks.Length; i++)
                {
                    SetMissionUnlock(unlocks[i]);
                }
            }

			// Any status other than not received clears the mission's IsNew flag.
			m_Missions[missionID].ChangeStatus(status);
			if(save)
			{
				SaveUserMissionData();
			}
		}
	}

    public void SetMissionCount(uint missionID, int count, bool save)
    {
        if(m_Missions.ContainsKey(missionID))
        {
            // Counts change only while the mission is unlocked and received.
            if(!m_Missions[missionID].IsCheck())
            {
                return;
            }

            m_Missions[missionID].SetCount(count);
            // Reaching the target moves the mission to COMPLETE. SetCount has already marked it
            // cleared.
            if (m_Missions[missionID].BaseMission.Count <= m_Missions[missionID].Count)
            {
                SetMissionStatus(missionID, MissionData.STATUS.COMPLETE, save);
            }
        }
    }

    public void AddMissionCount(uint missionID, int addCount, bool save = true)
    {
        if(m_Missions.ContainsKey(missionID))
        {
			// Adds to the current count. It is still subject to the same received check.
			this.SetMissionCount(missionID, m_Missions[missionID].Count + addCount, save);
        }
    }

	// アンロック条件をチェックして、アンロックするかしないかを決める
	public bool IsCheckUnlock(PlayData.MissionData m)
	{
        if(m == null || m.BaseMission == null)
        {
            return false;
        }

        bool isUnlock = false;
        // The prerequisites of a mission are the missions that list it in their UnlockIDs.
        PlayData.MissionData[] unlockDatas = this.GetMissionDatasFromUnlockID(m.BaseMission.ID);

        // With no prerequisites, the master's default unlock flag decides.
        if(unlockDatas == null || unlockDatas.Length == 0)
        {
            return m.BaseMission.IsDefaultUnlock;
        }

        isUnlock = true;

        for (int j = 0; j < unlockDatas.Length; j++)
        {
            // Every prerequisite must be both unlocked and cleared.
            if (!unlockDatas[j].IsUnlock || unlockDatas[j].IsUnlock && !unlockDatas[j].IsClear)
            {
                isUnlock = false;
                break;
            }
        }
 
		return isUnlock;
	}

    // 指定したアンロックID
    public PlayData.MissionData[] GetMissionDatasFromUnlockID(uint unlockID)
    {
        List<PlayData.MissionData> datas = new List<PlayData.MissionData>();

        uint[] keys = m_Missions.Keys.ToArray();
        for (int i = 0; i < m_Missions.Count; i++)
        {
            PlayData.MissionData data = m_Missions[keys[i]];

            // Linear scan over all missions.
            if (data.BaseMission.UnlockIDs.Contains(unlockID))
            {
                datas.Add(data);
            }
        }

        return datas.ToArray();
    }

	/// <summary>
	/// デイリーのMissionDataを取得
	/// </summary>
	/// <returns>The daily mission datas.</returns>
	public MissionData[] GetDailyMissionDatas()
	{
		List<MissionData> datas = new List<MissionData>();

		uint[] keys = m_Missions.Keys.ToArray();
		for(int i = 0; i < m_Missions.Count; i++)
		{
			if(m_Missions[keys[i]].BaseMission.Type == Mission.TYPE.DIARY)
			{
				datas.Add(m_Missions[keys[i]]);
			}
		}

		return datas.ToArray();
	}

	// ウィークリーのMissionDataを取得
	public MissionData[] GetWeeklyMissionDatas() 
	{
		List<MissionData> datas = new List<MissionData>();
		
		uint[] keys = m_Missions.Keys.ToArray();
		for(int i = 0; i < m_Missions.Count; i++)
		{
			if(m_Missions[keys[i]].BaseMission.Type == Mission.TYPE.WEEKLY)
			{
				datas.Add(m_Missions[keys[i]]);
			}
		}
		
		return datas.ToArray();

	}

	// マンスリーのMissionDataを取得
	public MissionData[] GetMonthlyMissionDatas()
	{
		List<MissionData> datas = new List<MissionData>();
		
		uint[] keys = m_Missions.Keys.ToArray();
		for(int i = 0; i < m_Missions.Count; i++)
		{
			if(m_Missions[keys[i]].BaseMission.Type == Mission.TYPE.MONTHLY)
			{
				datas.Add(m_Missions[keys[i]]);
			}
		}
		
		return datas.ToArray();
	}

	// 最初のホーム、タイトルに入る時に実施
	public void UpdateDailyMissionDatas()
	{
		MissionData[] datas = GetDailyMissionDatas();
		for(int i = 0; i < datas.Length; i++)
		{
			// A completed daily mission whose reward was not claimed has its reward put into the
			// present box before the reset.
			if(datas[i].Status == MissionData.STATUS.COMPLETE)
			{
				// ミッション達成してるがリワードを受け取っていない状態→PresentBoxに入れてあげる
				Reward w = App.Instance.FindReward(datas[i].BaseMission.RewardID);
				App.Instance.PlayData.AddPresentDataFromReward(w);
			}
			// The reset order is status, count, then clear flag.
			datas[i].ChangeStatus(MissionData.STATUS.UNRECIVE);
			datas[i].SetCount(0);
			// Must follow SetCount(0): SetCount marks the mission cleared when its target is 0 or
			// less, and this line undoes that.
			datas[i].IsClear = false;
			// Lock state is recomputed from prerequisites after the reset.
			if(IsCheckUnlock(datas[i]))
			{
				datas[i].Unlock(true);
			}
			else 
			{
				datas[i].Unlock(false);
			}
			// Saved once after the loop instead of per mission.
			App.Instance.PlayData.UpdateMissionData(datas[i], false);
		}
		App.Instance.PlayData.SaveUserMissionData();
	}

	// 最初のホーム、タイトルに入る時に実施
	public void UpdateWeeklyDatas()
	{
		// Same reset as the daily one, applied to weekly missions.
		MissionData[] datas = GetWeeklyMissionDatas();
		for(int i = 0; i < datas.Length; i++)
		{
			if(datas[i].Status == MissionData.STATUS.COMPLETE)
			{
				// ミッション達成してるがリワードを受け取っていない状態→PresentBoxに入れてあげる
				Reward w = App.Instance.FindReward(datas[i].BaseMission.RewardID);
				App.Instance.PlayData.AddPresentDataFromReward(w);
			}

			datas[i].ChangeStatus(MissionData.STATUS.UNRECIVE);
			datas[i].SetCount(0);
			datas[i].IsClear = false;
			if(IsCheckUnlock(datas[i]))
			{
				datas[i].Unlock(true);
			}
			else 
			{
				datas[i].Unlock(false);
			}
			App.Instance.PlayData.UpdateMissionData(datas[i], false);
		}
		
		App.Instance.PlayData.SaveUserMissionData();
	}

	// 最初のホーム、タイトルに入る時に実施
	public void UpdateMonthlyDatas()
	{
		// Same reset as the daily one, applied to monthly missions.
		MissionData[] datas = GetMonthlyMissionDatas();
		for(int i = 0; i < datas.Length; i++)
		{
			if(datas[i].Status == MissionData.STATUS.COMPLETE)
			{
				// ミッション達成してるがリワードを受け取っていない状態→PresentBoxに入れてあげる
				Reward w = App.Instance.FindReward(datas[i].BaseMission.RewardID);
				App.Instance.PlayData.AddPresentDataFromReward(w);
			}
			datas[i].ChangeStatus(MissionData.STATUS.UNRECIVE);
			datas[i].SetCount(0);
			datas[i].IsClear = false;
			if(IsCheckUnlock(datas[i]))
			{
				datas[i].Unlock(true);
			}
			else 
			{
				datas[i].Unlock(false);
			}
			App.Instance.PlayData.UpdateMissionData(datas[i], false);
		}
		
		App.Instance.PlayData.SaveUserMissionData();
	}

	// ミッション内容をリストで読み込み
	public bool LoadUserMission() 
	{
		try
		{
			m_Missions.Clear();

			string itemFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/usermission.txt";
			//　セーブデータ有無チェック
			if (!File.Exists(itemFilePath))
			{
				// A missing file falls back to the legacy mission file. When that is missing too,
				// defaults are created.
				return LoadOldUserMissionData();
			}

	        string readDatas = Define.ReadText(itemFilePath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			foreach (string sdata in sdatas)
			{
				if(CheckThrowLine(sdata))
				{
					continue;
				}

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				uint missionId = Define.TryUint(record[recordID++], 0);
				Mission mission = App.Instance.FindMission(missionId);
				if (mission == null) 
				{
					continue;
				}
				PlayData.MissionData missionData = new PlayData.MissionData(mission);
				// The status is applied before the unlock flag, so Unlock can mark the mission
				// new. The stored IsNew column below then overrides that.
				missionData.ChangeStatus((MissionData.STATUS)Define.TryInt(record[recordID++], 0));
				missionData.SetCount(Define.TryInt(record[recordID++], 0));
				var unlock = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
				missionData.Unlock(unlock);
                missionData.IsClear = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
				// IsNew is optional. A non-integer value in that column counts as not new.
				if(recordID < record.Length)
				{
					int isNew = 0;
					if(int.TryParse(record[recordID++], out isNew))
					{
						missionData.IsNew = (isNew == 1) ? true : false;
					} 
					else 
					{
						// 古いセーブデータ
						missionData.IsNew = false;
					}
				}

				// Fixes unlocked, uncleared missions that were stored as DISABLE.
				missionData = ValidateDatas(missionData);
				AddMissionData(missionData);
			}
			// Adds missions introduced in the master data since the last save.
			DefaultMissionData();
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}

		return true;
	}

	public bool SaveUserMissionData()
	{
		try
		{
			string itemFilePath = App.Instance.SAVEDATA_DIRECTORYNAME + "/usermission.txt";
			
			string writeStream = "#ID\tステータス\t数\tアンロック\tクリア\tNew";
			writeStream += "\n";

			uint[] keys = m_Missions.Keys.ToArray<uint>();
			for(int i = 0; i < m_Missions.Count; i++)
			{
				PlayData.MissionData data = m_Missions[keys[i]];
				if(data == null)
				{
					continue;
				}

				// One line per mission: ID, status as an integer, count, unlock, clear and new
				// flags.
				writeStream += data.ID + "\t" + (int)data.Status + "\t" + data.Count + "\t" + (data.IsUnlock ? 1 : 0) + "\t" + 
					(data.IsClear ? 1 : 0) + "\t" + (data.IsNew ? 1 : 0);
				writeStream += "\n";
			}
			
			// 保存
			Define.WriteText(itemFilePath, writeStream);
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}

		return true;
	}

	// 指定したmissionDataデータを変数に入れて返す
	public bool LoadOldUserMissionData()
	{
		try
		{
			string path = Application.persistentDataPath + "/DataFile/User/MissionUserInfo_txt.bytes";
			// ファイルがなかったら新規作成
			if (!File.Exists(path))
			{
				Debug.Log("旧依頼データは存在しないので、新規データを作成します。");
				// Without a legacy file, all missions are created from the master data.
				this.DefaultMissionData();
				return true;
			}
			
			string readDatas = Define.ReadText(path);
			string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			
			foreach (string sdata in sdatas)
			{
				if(CheckThrowLine(sdata))
				{
					continue;
				}

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				uint missionId = Define.TryUint(record[recordID++], 0);
				Mission mission = App.Instance.FindMission(missionId);
                if (mission == null)
                {
                    continue;
                }

                PlayData.MissionData missionData = new PlayData.MissionData(mission);

				string str = record[recordID++];
				// Legacy status words map to the new statuses, and each of them unlocks the
				// mission. An unrecognised word leaves the mission not received and locked.
				if(str == "completed" || str == "ableStandby" || str == "complete")
				{
					// 達成してリワード受け取りを確認してるもの
					missionData.ChangeStatus(MissionData.STATUS.COMPLETE);
					missionData.Unlock (true);
				}
				else if(str == "requesting")
				{
					// 適用中
					missionData.ChangeStatus(MissionData.STATUS.RECIVE);
					missionData.Unlock (true);
				}
				else if(str == "able")
				{
					// 受け取り可能
					missionData.ChangeStatus(MissionData.STATUS.UNRECIVE);
					missionData.Unlock (true);
				}
				else if(str == "disable")
				{
					// 発生してない
					missionData.ChangeStatus(MissionData.STATUS.DISABLE);
					missionData.Unlock (true);
				}

				// The legacy count is set directly. SetCount marks the mission cleared when it
				// meets the target.
				missionData.SetCount(Define.TryInt(record[recordID++], 0));
				missionData = this.ValidateDatas(missionData);
				
				// Add throws on a repeated mission ID. That is caught, and the conversion returns
				// false without saving.
				this.m_Missions.Add(missionData.ID, missionData);
			}
			
			// Adds the missions the legacy file did not list and applies default unlocks.
			this.DefaultMissionData();	// 初期のロック解除関連
			m_IsOldDataConvert = true;
			this.SaveUserMissionData();
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
		return true;
	}

	private MissionData ValidateDatas(MissionData md)
	{
		// An unlocked, uncleared mission stored as DISABLE becomes not received.
		if(md.IsUnlock && !md.IsClear && md.Status == MissionData.STATUS.DISABLE)
		{
			md.ChangeStatus(MissionData.STATUS.UNRECIVE);
		}
		else if(md.BaseMission != null && md.BaseMission.IsDefaultUnlock && !md.IsClear && md.Status == MissionData.STATUS.DISABLE)
		{
			// A default-unlocked mission that was still locked is unlocked and made available.
			md.Unlock(true);
			md.ChangeStatus(MissionData.STATUS.UNRECIVE);
		}

		return md;
	}

	// 指定した依頼のチェック
	private bool IsMissionDataCheck(MissionData data)
	{
		// True only for unlocked missions that are currently received.
		if(data == null)
		{
			return false;
		}

		// 受付中である
		if(data.IsUnlock && data.Status == MissionData.STATUS.RECIVE)
		{
			return true;
		}

		return false;
	}

	// MissionのCheckしてるデータについては、基本的に、指定した依頼に対して、実行するのが、条件の確認
	// 一気に実行するため

	// 一旦確認してみて、ちゃんとカウントされてるか確認
	public void MissionReChecks()
	{
        // Count-based checks use current totals, so they can run at any time without double
        // counting.
        MissionCheck_Chapter();             // チャプター関連
        MissionCheck_EquipCount();          // 装備所持数
        MissionCheck_UnitCount();           // ユニット所持数
		
	}

    // 該当するカテゴリで受諾してるものにカウントを追加するメソッド
    private void AddMissionsCount(Mission.CATEGORY category, int count = 1, bool save = true)
    {
        // Adds to every received mission in the category. The file is saved only if at least one
        // mission changed.
        MissionData[] datas = FindMissionDatasFromCategory(category);

        if(datas == null)
        {
            return;
        }
		bool isAdd = false;
        // 条件確認
        for (int j = 0; j < datas.Length; j++)
        {
            // Missions that are not received or not unlocked keep their count.
            if(!datas[j].IsCheck())
            {
                continue;
            }

			isAdd = true;
            App.Instance.PlayData.AddMissionCount(datas[j].BaseMission.ID, count, false);
        }

		if(save && isAdd)
		{
			// カウントを追加したものがあった場合
			App.Instance.PlayData.SaveUserMissionData();
		}
    }

    public void MissionCheck_Operation()
    {
        AddMissionsCount(Mission.CATEGORY.OPERATION);
    }

    // チャプター系チェック、ミッションからチャプターがクリアしているもののチェック
    // シナリオが１つ終了する度に行う　AddCount扱いだが、０の時もあるため、それぞれCheck項目
    public void MissionCheck_Chapter()
    {
        // Chapter missions read clear progress directly from the scenario whose ID equals the
        // mission's TargetID.
        MissionData[] datas = FindMissionDatasFromCategory(Mission.CATEGORY.CHAPTER_CLEAR);

		bool isUpdate = false;
        // 条件確認
        for (int j = 0; j < datas.Length; j++)
        {
            if(!datas[j].IsCheck())
            {
                continue;
            }

            // Missions whose target scenario is not held are skipped.
            ScenarioData exData = App.Instance.PlayData.FindScenarioData((int)datas[j].BaseMission.TargetID);

            // シナリオがない場合は進捗を確認
			if (exData != null)
			{
            	// A cleared chapter completes the mission directly.
            	if (exData.IsClear) 
				{
					isUpdate = true;
					// クリアしている
					App.Instance.PlayData.SetMissionStatus(datas[j].BaseMission.ID, MissionData.STATUS.COMPLETE, false);
				}
				else 
				{
					// The count becomes the number of cleared non-EX sub scenarios. Such
					// count-only updates are not saved here.
					App.Instance.PlayData.SetMissionCount(datas[j].BaseMission.ID, exData.GetSubClearCountNonEx(), false);
				}
            }
        }

		// Saves only when a mission was completed.
		if(isUpdate)
		{
			SaveUserMissionData();
		}
    }

    // シナリオ系チェック、ミッションからシナリオがクリアしているもののチェック、クリア時のみ実行すればよいのでAddCount
    public void MissionCheck_SubScenarioClearCount( PlayData.ScenarioData.SubScenarioData sub, int addCount = 1)
    {
        if(sub == null)
        {
            return;
        }

		MissionData[] datas = FindMissionDatasFromCategory(Mission.CATEGORY.SUB_SCNEARIO_CLEAR);
		bool isChange = false; // カウントが変更されたフラグ
		// 条件確認
		for (int j = 0; j < datas.Length; j++)
		{
			if(!datas[j].IsCheck())
			{
				continue;
			}


			uint sid = (uint)sub.BaseSubScenario.ScenarioID;
			uint sub_sid = (uint)sub.BaseSubScenario.ID;

			// The count is added only when both the chapter ID and the sub scenario ID match the
			// mission targets.
			if(datas[j].BaseMission.TargetID == sid && datas[j].BaseMission.TargetSubID == sub_sid)
			{
				App.Instance.PlayData.AddMissionCount(datas[j].ID, addCount, false);
				isChange = true;
			}
		}
		
		if(isChange)
		{
			// カウントを追加したものがあった場合
			SaveUserMissionData();
		}
    }

    // アイテムをゲットしたときのチェック
    public void MissionCheck_GetItem(uint id)
    {
        MissionData[] datas = FindMissionDatasFromCategory(Mission.CATEGORY.GET_ITEM);

        if(datas == null)
        {
            return;
        }

		bool isChange = false;
        // 条件確認
        for (int j = 0; j < datas.Length; j++)
        {
            if(!datas[j].IsCheck())
            {
                continue;
            }

            // Getting the target item at all completes the mission. The amount is not checked.
            if (datas[j].BaseMission.TargetID == id)
            {
                isChange = true;
                App.Instance.PlayData.SetMissionStatus(datas[j].BaseMission.ID, MissionData.STATUS.COMPLETE, false);
            }
        }

		if(isChange)
		{
			App.Instance.PlayData.SaveUserMissionData();
		}
    }

	// 装備を所持した時からチェック
	public void MissionCheck_EquipCount()
	{
		MissionData[] datas = FindMissionDatasFromCategory(Mission.CATEGORY.COUNT_EQUIP);

		if(datas == null)
		{
			return;
		}
		
		bool isChange = false;
        // The count is the absolute number of equipment held, not an increment.
        int count = App.Instance.PlayData.GetEquipCount();
		// 条件確認
		for (int j = 0; j < datas.Length; j++)
		{
			if(!datas[j].IsCheck())
			{
				continue;
			}
			isChange = true;
			// SetMissionCount completes the mission once the total reaches its target.
			App.Instance.PlayData.SetMissionCount(datas[j].BaseMission.ID, count, false);
		}
		
		if(isChange)
		{
			App.Instance.PlayData.SaveUserMissionData();
		}
	}

    // 装備作成した時
    // param　装備作成したかごの数
    public void MissionCheck_EquipCreateCount(EquipData[] equipDatas, int count = 1)
    {
        MissionData[] datas = FindMissionDatasFromCategory(Mission.CATEGORY.CREATE_EQUIP);

        if(datas == null)
        {
            return;
        }
		
		bool isChange = false;
        // 条件確認
        for (int j = 0; j < datas.Length; j++)
        {
            if(!datas[j].IsCheck())
            {
                continue;
            }

            // 要素数を調べるPraram[?] 
            // 作成したものが、essenceなら+1
            for(int i = 0; i < equipDatas.Length; i++)
            {
				// An empty Params[1] counts every created equipment item. count is added once per
				// item.
				if(datas[j].BaseMission.Params[1] == string.Empty)
				{
					isChange = true;
                    App.Instance.PlayData.AddMissionCount(datas[j].BaseMission.ID, count, false);
					continue;
				}

                // Otherwise only items whose name contains Params[1] count.
                if (equipDatas[i].BaseEquip.Name.IndexOf(datas[j].BaseMission.Params[1]) != -1)
                {
                    isChange = true;
                    App.Instance.PlayData.AddMissionCount(datas[j].BaseMission.ID, count, false);
                }
            }
        }

		if(isChange)
		{
			App.Instance.PlayData.SaveUserMissionData();
		}
    }

    // 装備作成で使用したコインが条件
    public void MissoinCheck_EquipCreateUseCoin(uint[] coinIDs, int count = 1)
    {
        MissionData[] datas = FindMissionDatasFromCategory(Mission.CATEGORY.USE_COIN_CREATE_EQUIP);

        if(datas == null)
        {
            return;
        }
		bool isChange = false;
        // 条件確認
        for (int j = 0; j < datas.Length; j++)
        {
            if(!datas[j].IsCheck())
            {
                continue;
            }

            // 要素数を調べるParam[?]
            for (int i = 0; i < coinIDs.Length; i++)
            {
                // Each coin ID equal to the mission target adds count once.
                if (coinIDs[i] == datas[j].BaseMission.TargetID)
                {
                    isChange = true;
                    App.Instance.PlayData.AddMissionCount(datas[j].BaseMission.ID, count, false);
                }
            }
        }

		if(isChange)
		{
			// カウントを追加したものがあった場合
			App.Instance.PlayData.SaveUserMissionData();
		}
    }
    // ゴールドコインでアイテムを購入したチェック
    public void MissionCheck_BuyItemWithCoin(int count = 1)
    {
        this.AddMissionsCount(Mission.CATEGORY.BUY_GOLDCOIN , count);
    }

	// 装備を破棄した時のチェック
	public void MissionCheck_EquipRemoveCount(int count = 1)
	{
		this.AddMissionsCount(Mission.CATEGORY.EXCLUTION_EQUIP, count);
	}

	// アイテムをドロップから持ってきたら
	public void MissionCheck_ItemDrop(int count = 1)
	{
        this.AddMissionsCount(Mission.CATEGORY.DROP_ITEM, count);
	}

	// ユニットを所持した時
	public void MissionCheck_UnitCount()
	{
		MissionData[] datas = FindMissionDatasFromCategory(Mission.CATEGORY.COUNT_UNIT);

		if(datas == null)
		{
			return;
		}
		bool isChange = false;
        int count = App.Instance.PlayData.Units.Length;
        // 条件確認
        for (int j = 0; j < datas.Length; j++)
        {
            if(!datas[j].IsCheck())
            {
                continue;
            }
			isChange = true;
            App.Instance.PlayData.SetMissionCount(datas[j].ID, count, false);
        }

		if(isChange)
		{
			App.Instance.PlayData.SaveUserMissionData();
		}
	}

	// ユニットを進化させたとき
	public void MissionCheck_UnitEvolution(int count = 1)
	{
        this.AddMissionsCount(Mission.CATEGORY.EVOLUTION_UNIT, count);
	}

	// ユニットをドロップから所持させたとき
	public void MissionCheck_UnitDropCount(int count = 1)
	{
        this.AddMissionsCount(Mission.CATEGORY.DROP_UNIT, count);
	}

	// ユニットを破棄したとき
	public void MissionCheck_UnitRemoveCount(int count = 1)
	{
        this.AddMissionsCount(Mission.CATEGORY.EXCLUTION_UNIT, count);
	}

	// ユニットを強化したとき
	public void MissionCheck_UnitPowerupCount(int count = 1)
	{
        this.AddMissionsCount(Mission.CATEGORY.POWERUP_UNIT, count);
	}

	// バトルで勝利した時
	public void MissionCheck_WinBattleCount(int count)
	{
        this.AddMissionsCount(Mission.CATEGORY.WIN_BATTLE, count);
	}

	// バトルで敵を何体倒したか
	// param 属性ナンバーをキーにした配列
	public void MissionCheck_KillEnemy(int[] kills)
	{
		MissionData[] datas = FindMissionDatasFromCategory(Mission.CATEGORY.COUNT_KILL_ENEMY);
		
		bool isChange = false;

		for(int j = 0; j < datas.Length; j++)
		{
            if(!datas[j].IsCheck())
            {
                continue;
            }
			for(int i = 0; i < kills.Length; i++)
			{
				// kills is indexed by attribute number. Only the entry at the mission's attribute
				// is added.
				if(i == (int)datas[j].BaseMission.Attribute)
				{
					isChange = true;
					datas[j].AddCount(kills[i]);
					// Each matching mission is saved here, and once more after the loop.
					App.Instance.PlayData.UpdateMissionData(datas[j], true);
					break;
				}
			}
		}
		
		if(isChange)
		{
			SaveUserMissionData();
		}
	}

	// 名前を変えたものが対象ミッション
	public void MissionCheck_ChangeNameCount(int count = 1)
	{
        this.AddMissionsCount(Mission.CATEGORY.CHANGE_NAME, count);
	}
	#endregion

	#region プレゼントボックス

	public PresentData[] Presents
	{
		get
		{
			// Returns a copy in dictionary order.
			return m_Presents.Values.ToArray<PresentData>();
		}
	}

	// プレゼントデータの登録
	// dataに格納する際に、IDが重複しないように格納
	public void AddPresentData(PresentData data)
	{
		// Stamps the current time, then adds with ID collision avoidance.
		data.GetDateTime = System.DateTime.Now;
		AddLoadPresentData(data);
	}

	// 読み込みの場合は、すでにIDが振られているので、整理は必要
	public void AddLoadPresentData(PresentData data, bool checkId = true)
	{
		uint entryId = data.ID;
		// ID 0 is never used as a key.
		entryId = entryId == 0 ? 1 : entryId;
		// With checkId true, the ID is probed upward to the first free key. Loading passes false
		// to keep saved IDs.
		if(checkId)
		{
			while(m_Presents.ContainsKey(entryId))
			{
				entryId++;
			}
		}

		data.ID = entryId;
		
		// With checkId false, a colliding ID silently drops the new present.
		if(!m_Presents.ContainsKey(data.ID))
		{
			m_Presents.Add(data.ID, data);
		}
	}

	// プレゼントボックスにRewardから持ってくる
	public void AddPresentDataFromReward(Reward reward)
	{
		if(reward == null)
		{
			return;
		}

		PresentData presentData = new PresentData();
		Reward.RewardItem[] items = reward.Items;
		// A reward without items creates no present.
		if(items != null)
		{
			for(int i = 0; i < items.Length; i++)
			{
				presentData.AddItem(items[i].ItemID, items[i].Count);
			}

			presentData.Name = reward.Name;
			presentData.Description = reward.Description;
			AddPresentData(presentData);
		}
	}

    // サーバーから持ってくる
    public void AddPresentDatasFromServer(uint[] itemIDs, int[] count, string[] titles, string[] texts, bool save = true)
    {
        // Pairs are taken up to the shorter of itemIDs and count. Titles and texts are optional
        // per index.
        for (int i = 0; i < itemIDs.Length && i < count.Length; i++)
        {
            string title;
            string txt;
            if(titles != null && i < titles.Length)
            {
                title = titles[i];
            }
            else
            {
                title = null;
            }

            if (texts != null && i < texts.Length)
            {
                txt = texts[i];
            }
            else
            {
                txt = null;
            }
			// Presents are not saved one by one. The file is saved once after the loop.
			this.AddPresentDataFromServer(itemIDs[i], count[i], title, txt, false);
        }
        
        if(save)
        {
            this.SaveUserPresentData();
        }
    }
    public void AddPresentDataFromServer(uint itemID, int count, string title, string text, bool save = true)
    {
        PresentData data = new PresentData();
        data.AddItem(itemID, count);

        // Missing or empty titles get a default name, and missing texts an empty description.
        if (!string.IsNullOrEmpty(title))
        {
            data.Name = title;
        }
        else
        {
            data.Name = "運営からのプレゼント";
        }

        if (!string.IsNullOrEmpty(text))
        {
            data.Description = text;
        }
        else
        {
            data.Description = string.Empty;
        }

        // AddPresentData stamps the time again.
        data.GetDateTime = System.DateTime.Now;
        AddPresentData(data);

		if(save)
		{
			this.SaveUserPresentData();
		}
    }

	public void RemovePresentDataAt(int index)
	{
		// The index is a position in key enumeration order, not a present ID.
		if(index < 0 || this.m_Presents.Count <= index)
		{
			return;
		}
		
		uint[] keys = m_Presents.Keys.ToArray<uint>();
		m_Presents.Remove(keys[index]);
	}

	public void ClearPresetnData()
	{
		m_Presents.Clear();
	}

	// プレゼントを受け取る
	public void ReceivePresent(uint id, bool save = true)
	{
		if(m_Presents.ContainsKey(id))
		{
			PresentData data = m_Presents[id];
			// Each item goes through ItemIncrease, so unit IDs create units and other IDs outside
			// the item range grant nothing.
			for(int j = 0; j < data.CountItems; j++)
			{
				ItemIncrease(data.ItemIDs[j], data.ItemCoutns[j], false);
			}
			// The present is removed whether or not each item was granted.
			m_Presents.Remove(id);

			// With save true, units, items and presents are written together so they stay
			// consistent.
			if(save)
			{
				SaveUserUnitData();
				SaveUserItemData();
				SaveUserPresentData();
			}
		}
	}

	// プレゼントを全て取得します
	public void ReceiveAllPresent()
	{
		// プレゼント
		uint[] keys = m_Presents.Keys.ToArray<uint>();
		// A key snapshot is used because ReceivePresent removes entries while iterating.
		for(int i = 0; i < keys.Length; i++)
		{
			ReceivePresent(keys[i], false);
		}
		// Each receive skips saving, so everything is written once here.
		SaveUserItemData();
		SaveUserPresentData();
        SaveUserUnitData();
	}

	// プレゼントボックス読込
	public bool LoadUserPresentData()
	{
		try
		{
			// A missing file leaves the box empty and writes nothing.
			ClearPresetnData();
			string fileName = App.Instance.SAVEDATA_DIRECTORYNAME + "/userpresents.txt";

			if (!File.Exists(fileName))
			{
				return true;
			}

	        string readDatas = Define.ReadText(fileName);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

	        foreach (string sdata in sdatas)
	        {
				if (CheckThrowLine(sdata))
				{
					continue;
				}

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				PresentData data = new PresentData();
				data.ID = Define.TryUint(record[recordID++], 0);
				data.Name = record[recordID++];
				data.Description = record[recordID++];
				// Column 3 is the date. recordID stays at 3 so the item pairs below can be read
				// with pre-increment.
				data.GetDateTime = Define.TryDateTime(record[recordID] , System.DateTime.Now);
                
                // Reads item ID and count pairs from column 4 on. With 8 columns, pairs at 4 and 5
                // and at 6 and 7 are read, then recordID 7 stops the loop. A trailing odd column
                // is ignored.
                while(recordID + 2 < record.Length)
                {
                    uint itemID = Define.TryUint(record[++recordID], 0);
					int count = Define.TryInt(record[++recordID], 0);
                    bool exist = false;
                    // Only item IDs 101 to 999 and unit IDs 10001 to 20499 that exist in the
                    // master data are kept.
                    if (101 <= itemID && itemID < 1000)
                    {
                        if (App.Instance.FindItem(itemID) != null)
                        {
                            exist = true;
                        }
                    }
                    else if (10001 <= itemID && itemID < 20500)
                    {
                        if(App.Instance.FindUnit(itemID) != null)
                        {
                            exist = true;
                        }
                    }

                    if (exist)
                    {
                        data.AddItem(itemID, count);
                    }
                }

				// Presents with no valid items left are dropped.
				if(0 < data.CountItems)
				{
					// Saved IDs are kept. A colliding ID drops the later line.
					AddLoadPresentData(data, false);
				}
			}
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}

		return true;
	}

	// プレゼントボックス保存
	public bool SaveUserPresentData()
	{
		try
		{
			string fileName = App.Instance.SAVEDATA_DIRECTORYNAME + "/userpresents.txt";
			string writeStream = "#ID\t名前\t説明\t取得日時\tアイテム群( IDと個数のワンセット )\n";
			
			uint[] keys = m_Presents.Keys.ToArray<uint>();
			for(int i = 0; i < m_Presents.Count; i++)
			{
				PresentData data = m_Presents[keys[i]];
				if(data == null)
				{
					continue;
				}

                // Name and description are written raw, so tabs, line breaks or '#' in them would
                // change how the line reads back.
                writeStream += data.ID + "\t" + data.Name + "\t" + data.Description + "\t" + data.GetDateTime.ToString();

                for (int j = 0; j < data.CountItems; j++)
                {
                    // Items are written as ID and count pairs in the same order the loader reads
                    // them.
                    writeStream += "\t" + data.ItemIDs[j] + "\t" + data.ItemCoutns[j];
                }
                writeStream += "\n";
			}
			
			// 保存
			Define.WriteText(fileName, writeStream);
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
		
		return true;
	}
		
	#endregion

	#region サーバープレゼント情報

	// プレゼントデータを検索します
	public ServerPresentData FindServerPresentData(uint id)
	{
		if(m_ServerPresentDatas.ContainsKey(id))
		{
			return m_ServerPresentDatas[id];
		}
		return null;
	}

	// プレゼントデータを追加します 重複するIDは上書きしません
	public void AddServerPresentData(ServerPresentData present)
	{
		// Repeated IDs are ignored. The first record wins.
		if(m_ServerPresentDatas.ContainsKey(present.ID))
		{
			Define.LogEditor("既に登録されているIDのサーバープレゼントです");
			return;
		}

		m_ServerPresentDatas.Add(present.ID, present);
	}

	// サーバーから受け取った未受け取りのプレゼントがあるかどうか
	public int ServerPresentDataCount
	{
		get
		{
			return m_ServerPresentDatas.Count;
		}
	}

	// プレゼントのサーバーのステータスをセットする。
	public void SetServerPresentDataIsGet(uint id, bool IsGet = true, bool save = true)
	{
		// An unknown ID creates a new record, so taken server presents are remembered even without
		// an earlier entry.
		if(this.FindServerPresentData(id) == null)
		{
			ServerPresentData d = new ServerPresentData();
			d.ID = id;
			d.IsGet = IsGet;
			this.AddServerPresentData(d);
		}
		else
		{
			// The IsGet setter updates GetDate only when the flag goes from false to true.
			m_ServerPresentDatas[id].IsGet = IsGet;
		}

		if(save)
		{
			SaveUserServerPresentData();
		}
	}

	public bool IsGetServerPresent(uint id)
	{
		ServerPresentData data = this.FindServerPresentData(id);
		if(data == null)
		{
			return false;
		}

		return data.IsGet;
	}

	// IsGetがtrueのアイテムを探してリストにして返却する。
	public uint[] GettingServerPresentIDs()
	{
		List<uint> ids = new List<uint>();

		uint[] keys = m_ServerPresentDatas.Keys.ToArray<uint>();

		for(int i = 0; i < m_ServerPresentDatas.Count; i++)
		{
			// Only presents already taken are returned.
			if(m_ServerPresentDatas[keys[i]].IsGet)
			{
				ids.Add (keys[i]);
			}
		}

		return ids.ToArray();
	}

	// GettingServerPresentIDsのint版
	public int[] GettingServerPresentIntIDs()
	{
		List<int> ids = new List<int>();
		
		uint[] keys = m_ServerPresentDatas.Keys.ToArray<uint>();
		
		for(int i = 0; i < m_ServerPresentDatas.Count; i++)
		{
			if(m_ServerPresentDatas[keys[i]].IsGet)
			{
				ids.Add ((int)keys[i]);
			}
		}
		
		return ids.ToArray();
	}

	// プレゼントボックス保存
	public bool SaveUserServerPresentData()
	{
		try
		{
			string fileName = App.Instance.SAVEDATA_DIRECTORYNAME + "/serverpresents.txt";
			string writeStream = "#ID\tGet\tGetDate\tGetFromBox";
			writeStream += "\n";
			
			uint[] keys = m_ServerPresentDatas.Keys.ToArray<uint>();
			for(int i = 0; i < m_ServerPresentDatas.Count; i++)
			{
				ServerPresentData data = m_ServerPresentDatas[keys[i]];
				
				// Three columns are written: ID, taken flag as 1 or 0, and date.
				writeStream += data.ID + "\t" + (data.IsGet ? 1 : 0) + "\t" +  data.GetDate.ToString();
				writeStream += "\n";
			}
			
			// 保存
			Define.WriteText(fileName, writeStream);
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
		
		return true;
	}

	// プレゼントボックス読込
	public bool LoadUserServerPresentData()
	{
		try
		{
			string fileName = App.Instance.SAVEDATA_DIRECTORYNAME + "/serverpresents.txt";
			// A missing file is created empty. The in-memory records are not cleared on this path.
			if(!File.Exists(fileName))
			{
				Define.LogEditor("ファイルがないので新規で作成します。");
				return SaveUserServerPresentData();
			}
			
			m_ServerPresentDatas.Clear();
			
			string readDatas = Define.ReadText(fileName);
			string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			
			for(int i = 0; i < sdatas.Length; i++)
			{
				if(sdatas[i].IndexOf("#") == 0)
				{
					continue;
				}
				
				string[] record = sdatas[i].Split("\t".ToCharArray());
				int recordID = 0;
				
				ServerPresentData data = new ServerPresentData();
				// Each column is optional. Missing ones keep the constructor defaults.
				if(recordID < record.Length)
				{
					data.ID = Define.TryUint(record[recordID++], 0);
				}
				if(recordID < record.Length)
				{
					data.IsGet = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
				}
				if(recordID < record.Length)
				{
					data.GetDate = Define.TryDateTime(record[recordID++], System.DateTime.Now);
				}
				
				// Repeated IDs in the file are ignored after the first.
				this.AddServerPresentData(data);
			}
			
		}
		catch(Exception e)
		{	
			Define.LogError(e);
			return false;
		}
		return true;
		
	}
	#endregion

	#region シナリオ関連

	public void AddUserScenarioData(ScenarioData scenarioData)
    {
        // Repeated chapter IDs are ignored.
        if (FindScenarioData(scenarioData.ID) == null)
        {
            m_Scenarios.Add(scenarioData);
        }
    }

	// アンロック設定
    public void SetScenarioUnlock(int largeNo, int scenarioNo = -1, bool unlock = true)
    {
        ScenarioData large = FindScenarioData(largeNo);
        if (large != null)
        {
            // -1 unlocks the whole chapter, which also marks it new.
            if (scenarioNo == -1)
            {// 大項目全部アンロック
				large.Unlock();
				SaveScenarioListData();
                return;
            }

            // Unknown sub scenarios are logged and nothing is saved.
            ScenarioData.SubScenarioData sub = large.FindScenarioItem((uint)scenarioNo);
            if (sub != null)
            {// 小項目アンロック
				large.UnlockSub((uint)scenarioNo);
                SaveScenarioListData();
            }
            else
            {
                Define.LogError("大項目ID[" + largeNo + "]のシナリオ[" + scenarioNo + "]は存在しません");
            }
        }
        else 
        {
            Define.LogError("指定した大項目ID[" + largeNo + "]は存在しません");
        }
    }

	// 全部未クリア
	public void SetUnClearAll()
	{
		for(int i = 0; i < m_Scenarios.Count; i++)
		{
			m_Scenarios[i].UnClearAll();
		}
		
		SaveScenarioListData();
	}

	// 全部アンロック
	public void SetScenarioUnlockAll() 
	{
		for(int i = 0; i < m_Scenarios.Count; i++)
		{
			m_Scenarios[i].UnlockAll ();
		}

		SaveScenarioListData();
	}

	// クリア設定
	public void SetScenarioClear(int largeNo, int scenarioNo = -1, bool clear = true)
    {
        ScenarioData large = FindScenarioData(largeNo);

        if (large != null)
        {
            // -1 clears the chapter and all its sub scenarios.
            if(scenarioNo == -1)
            {// 大項目全部クリア
				large.ClearAll();
				SaveScenarioListData();
                return;
            }

			// 小項目のみクリア
			large.ClearSub(scenarioNo);

			// 全ての小項目がクリアしているか確認
			if(large.IsClearAllOtherThanEx())
			{
				// チャプタクリア
				large.Clear();

				//シナリオアンロック可能
				uint[] unlocks = large.BaseScenario.UnlockIDs;
				// Once every non-EX sub scenario is cleared, the chapters listed in UnlockIDs and
				// the EX sub scenarios listed in UnlockExIDs are unlocked.
				for(int i = 0; i < unlocks.Length; i++)
				{
					App.Instance.PlayData.SetScenarioUnlock((int)unlocks[i], -1, true);
				}

				unlocks = large.BaseScenario.UnlockExIDs;
				for(int i = 0; i < unlocks.Length; i++)
				{
					App.Instance.PlayData.SetScenarioUnlock(largeNo, (int)unlocks[i], true);
				}
			}

            SaveScenarioListData();

			// Chapter missions read this clear state, so they are rechecked after each clear.
			MissionCheck_Chapter();
        }
		else 
		{
			Define.LogError("指定した大項目ID[" + largeNo + "]は存在しません");
		}
    }

    // シナリオ情報を保存
    public void SetScenarioNew(uint scenarioID, uint subScenarioID = 0 , bool isNew = true)
    {
        ScenarioData data = FindScenarioData((int)scenarioID);

        if (data == null)
        {
            return;
        }

        // Sub scenario ID 0 addresses the chapter itself.
        if (subScenarioID == 0)
        {
            data.IsNew = isNew;
        }
        else
        {
            data.SetSubNew(subScenarioID, isNew);
        }

        SaveScenarioListData();
    }

    // 引数のIDをもとにシナリオデータを返します
    public ScenarioData FindScenarioData(int id)
    {
        // Linear scan. The first chapter with the ID wins.
        for (int i = 0; i < m_Scenarios.Count; i++)
        {
            if (m_Scenarios[i].ID == id)
            {
                return m_Scenarios[i];
            }
        }

        return null;
    }

	// 指定したカテゴリの持っているシナリオデータを返す
	public ScenarioData[] FindScenarioDatas(Scenario.LARGE_CATEGORY category)
	{
		List<ScenarioData> sdatas = new List<ScenarioData>();
		
		for (int i = 0; i < m_Scenarios.Count; i++)
		{
			if (category == m_Scenarios[i].BaseScenario.Category)
			{
				sdatas.Add(m_Scenarios[i]);	
			}
		}
		
		return sdatas.ToArray();
	}

    // シナリオ情報の初期設定
    private void DefaultScenarioData()
    {
        //シナリオありで初期数分だけのループ
        int dcount = App.Instance.DefaultScenarioCount;
        // Chapters come from the first DefaultScenarioCount master scenarios by index. Existing
        // chapters are kept, so calling this after a load only adds missing ones.
        for (int i = 0; i < dcount; i++)
        {
            Scenario scenario = App.Instance.GetScenario(i);
            ScenarioData sdata = new ScenarioData(scenario);
            if (sdata != null)
            {
                AddUserScenarioData(sdata);
            }
        }
    }

	// シナリオ詳細データを吐き出します
	private Scenario.SubScenario[] GetAllScenarioItems()
	{
		List<Scenario.SubScenario> subs = new List<Scenario.SubScenario>();

		int dcount = App.Instance.DefaultScenarioCount;

		for(int i = 0; i < dcount; i++)
		{
			subs.AddRange(App.Instance.GetScenario(i).Items);
		}

		return subs.ToArray();
	}

    // シナリオ情報を保存
    public bool SaveScenarioListData()
    {
        try
        {
            string SEDATA_FILENAME = App.Instance.SAVEDATA_DIRECTORYNAME + "/userscenario.txt";

            // The file has two sections. A line starting with "#小項目" switches the loader from
            // chapter rows to sub scenario rows.
            string writeStream = "#大項目";
            writeStream += "\n";

            List<ScenarioData.SubScenarioData> subData = new List<ScenarioData.SubScenarioData>();
			// Chapter rows: ID, unlock, clear and new flags as 1 or 0.
			writeStream += "#大項目IDアンロック\tクリア\tNew";
			writeStream += "\n";
            for (int i = 0; i < m_Scenarios.Count; i++)
            {
                ScenarioData exData = m_Scenarios[i];

                writeStream += exData.ID + "\t" + (exData.IsUnlock ? 1 : 0) + "\t" + (exData.IsClear ? 1 : 0) + "\t" + (exData.IsNew ? 1 : 0);
                subData.AddRange(m_Scenarios[i].Items);
                writeStream += "\n";
            }

            writeStream += "\n";
            // The loader checks for this exact text at the start of a line to find where sub
            // scenario rows begin.
            writeStream += "#小項目";
            writeStream += "\n";
			writeStream += "#No\t大項目ID\tアンロック\tクリア\tNew";
			writeStream += "\n\n";

            for (int i = 0; i < subData.Count; i++)
            {
                ScenarioData.SubScenarioData data = subData[i];
                // Sub scenario rows carry their parent chapter ID so they can be attached on load.
                writeStream += data.ID + "\t" + data.BaseSubScenario.ScenarioID + "\t" + (data.IsUnlock ? 1 : 0)
                    + "\t" + (data.IsClear ? 1 : 0) + "\t" + (data.IsNew ? 1 : 0);

                writeStream += "\n";
            }

            Define.WriteText(SEDATA_FILENAME, writeStream);
        }
        catch(Exception e)
        {
            Define.LogError(e);
            return false;
        }
        return true;
    }

    //　シナリオ情報の読込み
    public bool LoadScenarioListData()
    {
        try
        {
            // The in-memory chapters are rebuilt from the file.
            m_Scenarios.Clear();

            string SEDATA_FILENAME = App.Instance.SAVEDATA_DIRECTORYNAME + "/userscenario.txt";

			if (!File.Exists(SEDATA_FILENAME))
			{
				Define.LogError(SEDATA_FILENAME + "が見つかりません" + "\r\n"
					+ "初期データを作成します");
				DefaultScenarioData();
				// A missing file creates the default chapters and then applies the legacy scenario
				// file, which saves a new one.
				return LoadOldScenarioData();
			}

	        string readDatas = Define.ReadText(SEDATA_FILENAME);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			// 大項目と小項目でのロードの区切りになる場所を検索します
			bool isBigScenario = true;
	        for (int i = 0; i < sdatas.Length; i++)
	        {
				string sdata = sdatas[i];
				// This must run before CheckThrowLine, which skips the header line containing '#'.
				if(sdata.IndexOf("#小項目") == 0)
				{
					isBigScenario = false;
				}

                if (CheckThrowLine(sdata))
                {
                    continue;
                }

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;

				if(isBigScenario)
				{
					// Chapters no longer in the master data are dropped.
					Scenario baseScenario = App.Instance.FindScenario(Define.TryInt(record[recordID++], 0));
					if(baseScenario == null)
					{
						continue;
					}

					ScenarioData sdata2 = new ScenarioData(baseScenario);
					sdata2.IsUnlock = (Define.TryInt(record[recordID++] , 0) == 1) ? true : false;
					// A default-unlocked chapter is unlocked again even if the file says
					// otherwise.
					if(sdata2.BaseScenario.DefaultUnlock)
					{
						sdata2.Unlock();
					}
					sdata2.IsClear = (Define.TryInt(record[recordID++] , 0) == 1) ? true : false;
					sdata2.IsNew = (Define.TryInt(record[recordID++] , 0) == 1) ? true : false;
					m_Scenarios.Add(sdata2);
				}
				else
				{
					// Sub scenario rows start with the sub scenario ID, followed by the parent
					// chapter ID.
					int iid = Define.TryInt(record[recordID++], 0);
					int baseId = Define.TryInt(record[recordID++], 0);
					
					Scenario baseScenario = App.Instance.FindScenario(baseId);
					if(baseScenario == null)
					{
						continue;
					}

					// Sub scenarios missing from the master data are dropped.
					Scenario.SubScenario item = baseScenario.FindItem((uint)iid);
					if(item == null)
					{
						continue;
					}

					ScenarioData.SubScenarioData sdata2 = new ScenarioData.SubScenarioData(item);
					if(sdata2 == null)
					{
						continue;
					}

					//　小項目リスト
					sdata2.ParentScenario = this.FindScenarioData(baseId);
					// The unlock is applied first and can mark the sub scenario new.
					bool isUnlock = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
					sdata2.Unlock(isUnlock);
					if(sdata2.BaseSubScenario.DefaultUnlock)
					{
						sdata2.Unlock();
					}
					// The clear is applied next and clears the new flag.
					bool isClear = (Define.TryInt(record[recordID++], 0) == 1) ? true : false;
					sdata2.Clear(isClear);
					bool isNew = (Define.TryInt(record[recordID++] , 0) == 1) ? true : false;
					// The stored new flag is applied last. New refuses it on cleared sub
					// scenarios.
					sdata2.New(isNew);
					// Sub scenarios whose chapter line was missing are not attached. The defaults
					// below recreate that chapter from the master data.
					ScenarioData sData = FindScenarioData(sdata2.BaseSubScenario.ScenarioID);
					if(sData != null)
					{
						// Replaces the sub scenario the chapter constructor created with the same
						// ID, and recomputes the chapter's new flag.
						sData.AddSub(sdata2);
					}
				}

				// ロードはここまで
	        }
			
			// Adds chapters that are in the master data but not in the file.
			DefaultScenarioData();	// 小項目をくっつけたりしたので
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
		return true;
    }
	#endregion

	#region チーム情報操作

    /// <summary>
    /// Looks up a team by ID in the list for its type. Any other type returns null.
    /// </summary>
    public UnitTeam FindTeam(Define.TEAM_TYPE type, uint id) 
    {
		if (type == Define.TEAM_TYPE.OPERATION) 
		{
			uint[] keys = m_Teams.Keys.ToArray<uint>();
			for(int i = 0; i < keys.Length; i++)
			{
				if (keys[i] == id) 
				{
					return m_Teams[keys[i]];
				}
			}
		}
		else if (type == Define.TEAM_TYPE.EXPEDITION) 
		{
			uint[] keys = m_ExpeditionTeams.Keys.ToArray<uint>();
			for(int i = 0; i < keys.Length; i++)
			{
				if (keys[i] == id) 
				{
					return m_ExpeditionTeams[keys[i]];
				}
			}			
		}

        return null;
    }

    /// <summary>
    /// （搜査）チームのデータを指定したIndex分の位置で取得
    /// </summary>
    /// <returns>The team at.</returns>
    /// <param name="index">Index.</param>
    public UnitTeam GetTeamAt(int index)
    {
        // The index is a position in key enumeration order. Out of range returns null.
        if (index < 0 || m_Teams.Count <= index)
        {
            return null;
        }

		uint[] keys = m_Teams.Keys.ToArray<uint>();

        return m_Teams[keys[index]];
    }

    // 搜査チームの操作
    public void SetOperationTeamUnit(int teamIndex, int slotIndex, PlayData.UnitData unitData, bool save = true)
    {
		// Out-of-range positions are ignored.
		if (teamIndex < 0 || teamIndex >= m_Teams.Count)
		{
			return;
		}
		uint[] keys = m_Teams.Keys.ToArray<uint>();

		// SetUnitAt removes the unit from expedition teams, and removes any unit with the same
		// profile from this team.
		m_Teams[keys[teamIndex]].SetUnitAt(slotIndex, unitData, this);

        // 保存
        if (save)
        {
            SaveUserUnitData();
            SaveUserTeamData();
        }
    }

    // 遠征チームの操作
    public void SetExpeditionTeamUnit(int teamIndex, int slotIndex, PlayData.UnitData unitData, bool save = true)
    {
		if (teamIndex < 0 || teamIndex >= m_ExpeditionTeams.Count)
		{
			return;
		}
		uint[] keys = m_ExpeditionTeams.Keys.ToArray<uint>();
		
		m_ExpeditionTeams[keys[teamIndex]].SetUnitAt(slotIndex, unitData, this);
		
		// 保存
		if (save)
		{
			SaveUserUnitData();
			SaveUserExpeditionTeamData();
		}
    }

	// 遠征チームのデータ更新を行います
	public void UpdateTeamData(PlayData.UnitTeam teamData, bool save = true)
	{
		// The team type decides which list is updated. An ID not in that list is ignored.
		if (teamData.TeamType == Define.TEAM_TYPE.OPERATION) 
		{
			if(m_Teams.ContainsKey(teamData.ID))
			{
				m_Teams[teamData.ID] = teamData;
				if(save)
				{
					SaveUserTeamData();
				}
			}
		}
		else if (teamData.TeamType == Define.TEAM_TYPE.EXPEDITION) 
		{
			if(m_ExpeditionTeams.ContainsKey(teamData.ID))
			{
				m_ExpeditionTeams[teamData.ID] = teamData;
				if (save)
				{
					SaveUserExpeditionTeamData();
				}
			}
		}
	}

    public void AddOperationTeam(PlayData.UnitTeam team)
    {
		// May change the team's ID to a free one.
		this.AddTeamEx(team, m_Teams, Define.TEAM_TYPE.OPERATION);
    }
	
	// シナリオ検証 上手くいく場合はTrueを返却します
	public bool CheckScenarioTeam(PlayData.UnitTeam teamData, PlayData.ScenarioData scenarioData)
	{
		// シナリオごとにNeedCharaIDsとExclutionCharaIDsが存在するので上記に基づいて行う。
		bool isCheck = false;
		// The units checked are those of CurrentTeam.
		PlayData.UnitData[] data = App.Instance.PlayData.CurrentTeam.Units;
		
		uint[] exIds = scenarioData.BaseScenario.ExclusionCharaIDs;
		for(int i = 0; i < exIds.Length; i++)
		{
			// Both ID lists end at the first 0.
			if(exIds[i] == 0)
			{
				break;
			}
			
			for(int j = 0; j < data.Length; j++)
			{
				if(data[j] == null)
				{
					continue;
				}
				if(exIds[i] == data[j].BaseUnit.ProfileID)
				{
					isCheck = true;
					break;
				}
			}
		}
		
		// Returns true when CurrentTeam holds a profile from ExclusionCharaIDs or lacks one from
		// NeedCharaIDs. Otherwise it returns false.
		if(!isCheck)
		{
			exIds = scenarioData.BaseScenario.NeedCharaIDs;
			for(int i = 0; i < exIds.Length; i++)
			{
				if(exIds[i] == 0)
				{
					break;
				}

				bool isExist = false;
				for(int j = 0; j < data.Length; j++)
				{
					if(data[j] == null)
					{
						continue;
					}
					if(exIds[i] == data[j].BaseUnit.ProfileID)
					{
						isExist = true;
						break;
					}
				}

				// One missing required profile is enough to return true.
				if(!isExist)
				{
					isCheck = true;
					break;
				}
			}
		}

		return isCheck;
	}

    public void AddExpeditionTeam(PlayData.UnitTeam team)
    {
		this.AddTeamEx(team, m_ExpeditionTeams, Define.TEAM_TYPE.EXPEDITION);
    }

    // チーム情報を格納
    public void AddTeamEx(PlayData.UnitTeam team, Dictionary<uint, UnitTeam> list, Define.TEAM_TYPE type)
    {
        if (team == null)
        {
            return;
        }

        uint entryUId = team.ID;
        // ID 0 is never used as a key. The ID is probed upward to the first free one.
        entryUId = entryUId == 0 ? 1 : entryUId;

        bool isSuccess = false;
        while (!isSuccess)
        {
            if (list.ContainsKey(entryUId))
            {
                entryUId++;
            }
            else
            {
                isSuccess = true;
            }
        }

        team.ID = entryUId;

		if (type == Define.TEAM_TYPE.OPERATION) // 追加するチームの名前を設定
		{
			// Only a null name gets a default, numbered after the team's list. With 2 operation
			// teams, the new one becomes "捜査チーム3".
			team.Name = (team.Name != null) ? team.Name: "捜査チーム" + (m_Teams.Count + 1);
		}
		else	//遠征
		{
			team.Name = (team.Name != null) ? team.Name: "遠征チーム" + (m_ExpeditionTeams.Count + 1);
		}

		// The team is added to the list passed in, which should match the type.
		list.Add(entryUId, team);
    }

	// 現在のチームを選択しているindex
	public void SetCurrentTeam(int index)
	{
		// Out-of-range indexes are ignored and the selection stays as it was.
		if(index < 0 || m_Teams.Count <= index)
		{
			return;
		}

		m_SelectOperationTeamIndex = index;
	}

	// 現在の遠征チームを選択 (捜査と、今はなぜか別）
	public void SetCurrentExpeditionTeam(int index)
	{
		// Same as SetCurrentTeam, for expedition teams.
		if(index < 0 || m_ExpeditionTeams.Count <= index)
		{
			return;
		}
		
		m_SelectExpeditionTeamIndex = index;
	}

	// unitのidだけを配列で取得
	public uint[] GetTeamProfileIDs(PlayData.UnitTeam team)
	{
		if(team == null)
		{
			return null;
		}

		// The array is sized to the filled slots, and profile IDs are packed in slot order without
		// gaps.
		uint[] ids = new uint[team.ExistUnitCount];
		PlayData.UnitData[] datas = team.Units;
		int count = 0;
		for(int i = 0; i < datas.Length; i++)
		{
			if(datas[i] != null)
			{
				ids[count] = datas[i].BaseUnit.ProfileID;
				count++;
			}
		}

		return ids;
	}

	// 現在のユニット情報を元にステータスをリフレッシュします
	public void RefreshTeam(int index)
	{
		if (index < 0 || m_Teams.Count <= index)
		{
			return;
		}
		uint[] keys = m_Teams.Keys.ToArray<uint>();

		m_Teams[keys[index]].TeamUnitRefresh();
	}

    // 指定したチームが遠征に行っているか
    public bool IsAllTeamDuringExpedition()
    {
        // Also true when there are no expedition teams.
        bool isAllExpedition = true;
        uint[] keys = m_ExpeditionTeams.Keys.ToArray<uint>();
        for (int i = 0; i < m_ExpeditionTeams.Count; i++)
        {
            if (m_ExpeditionTeams[keys[i]].Status != Define.JOB_STATE.EXPEDITION)
            {
                isAllExpedition = false;
                break;
            }
        }
        return isAllExpedition;
    }

    /// <summary>
    /// 遠征に行かせられるチームが存在するか Indexで存在する最初のIdを返します
    /// </summary>
    /// <returns>The un during expedition first team index.</returns>
    public int GetUnDuringExpeditionFirstTeamIndex()
    {
        // Returns a position in key order, or -1 when every expedition team is away.
        uint[] keys = m_ExpeditionTeams.Keys.ToArray<uint>();
        for (int i = 0; i < m_ExpeditionTeams.Count; i++)
        {
            if (m_ExpeditionTeams[keys[i]].Status != Define.JOB_STATE.EXPEDITION)
            {
                return i;
            }
        }
        return -1;
    }

	public bool SaveUserTeamData()
	{
		// Operation teams go to userteams.txt.
		return SaveUserUnitTeamDataEx("userteams.txt", m_Teams);
	}

	public bool SaveUserExpeditionTeamData()
	{
		// Expedition teams go to userteams_expedition.txt.
		return SaveUserUnitTeamDataEx("userteams_expedition.txt", m_ExpeditionTeams);
	}

	private bool LoadUserTeamData()
	{
		// Units must already be loaded, because slots are resolved through FindUnitData.
		m_Teams.Clear();
		bool isSuccess = LoadUserTeamDataEx("userteams.txt", m_Teams);

		// スロット数に伴いチーム数を調整
		m_TeamSlotOperation = 2;
		// Target count is 2 plus held item 133.
		m_TeamSlotOperation += App.Instance.PlayData.GetItemCount(133);
		// Missing teams are added with default names. Extra teams are removed from the end of the
		// key order, so later teams are dropped first.
		if (m_Teams.Count < m_TeamSlotOperation)
		{	//　規定数よりも所持チームが少ない場合
			while (m_Teams.Count < m_TeamSlotOperation)
			{
				AddOperationTeam(new UnitTeam(Define.TEAM_TYPE.OPERATION));
			}
		}
		else if (m_TeamSlotOperation < m_Teams.Count)
		{	//　規定数よりも所持チームが多い場合
			while (m_TeamSlotOperation < m_Teams.Count)
			{
				uint[] keys = m_Teams.Keys.ToArray<uint>();
				m_Teams.Remove(keys[keys.Length - 1]);	// 末端から削除する
			}
		}

		#region TeamUnitが座標だけを保存しているため、その番地が空いている場合の処理　初回のチームデータ更新にも利用

		// Any team left with no units gets one unit placed in slot 0.
		uint[] keys2 = m_Teams.Keys.ToArray();
		for(int i = 0; i < m_Teams.Count; i++)
		{
			if(m_Teams[keys2[i]].ExistUnitCount == 0) // 1ユニットもいない場合
			{
				// 全てのチームに入っていないチームにしか入れてないユニットで一つ入っているチームを探す
				// なければnull
				PlayData.UnitData unit = null;
				// The first unit that can join teams and is not in any expedition team is chosen.
				for(int j = 0; j < m_Units.Count; j++)
				{
					// The key array is rebuilt on every pass, so this loop does a full copy per
					// unit.
					uint[] unitKeys = m_Units.Keys.ToArray();
					// 加入ユニットで長期遠征に行かないユニットであること
					if(!m_Units[unitKeys[j]].BaseUnit.IsUseTeam)
					{
						continue;
					}

					// The unit may already be in another operation team. Only expedition
					// membership excludes it.
					bool isSelect = true;
					foreach(var e in m_ExpeditionTeams)
					{
                        // 遠征済み
						if(e.Value.CheckMember(m_Units[unitKeys[j]]))
						{
							isSelect = false;
						}
					}

					if(isSelect)
					{
						unit = m_Units[unitKeys[j]];
						break;
					}
				}

				// そのユニットはなるべく指定したチームと一緒に保存していく
				if(unit != null)
				{
					// SetUnitAt also removes the unit from expedition teams.
					m_Teams[keys2[i]].SetUnitAt(0, unit, this);
				}
			}
		}
		
		#endregion

		// The adjusted list is always written back.
		this.SaveUserTeamData();
		return isSuccess;
	}

    // 遠征チームの読込み
	private bool LoadUserExpeditionTeamData()
	{
		m_ExpeditionTeams.Clear();
		// Expedition teams have no legacy fallback. A missing file just leaves the list empty
		// before the resize.
		bool isSuccess= LoadUserTeamDataEx("userteams_expedition.txt", m_ExpeditionTeams, false);

		// スロット数に伴いチーム数を調整
		m_TeamSlotExpedition = 1;
		// Target count is 1 plus held item 134.
		m_TeamSlotExpedition += App.Instance.PlayData.GetItemCount(134);
		if (m_ExpeditionTeams.Count < m_TeamSlotExpedition)
		{	//　規定数よりも所持チームが少ない場合
			while (m_ExpeditionTeams.Count < m_TeamSlotExpedition)
			{
				AddExpeditionTeam(new UnitTeam(Define.TEAM_TYPE.EXPEDITION));
			}
		}
		else if (m_TeamSlotExpedition < m_ExpeditionTeams.Count)
		{	//　規定数よりも所持チームが多い場合
			while (m_TeamSlotExpedition < m_ExpeditionTeams.Count)
			{
				uint[] keys = m_ExpeditionTeams.Keys.ToArray<uint>();
				m_ExpeditionTeams.Remove(keys[keys.Length - 1]);	// 末端から削除する
			}
		}

		// The adjusted list is always written back.
		this.SaveUserExpeditionTeamData();
		return isSuccess;
	}

	public bool SaveUserUnitTeamDataEx(string fileName, Dictionary<uint, UnitTeam> list)
	{
		try
		{
			// Both team files share this format.
			string teamPath = App.Instance.SAVEDATA_DIRECTORYNAME + "/" + fileName;
			string writeStream = "#ユニークID\t選択\tチーム名\tチームタイプ\tチーム状態\tユニット１\tユニット２\tユニット３\tユニット４\tユニット５";
			writeStream += "\n";
			uint[] keys = list.Keys.ToArray<uint>();

			for(int i = 0; i < list.Count; i++)
			{
				PlayData.UnitTeam team = list[keys[i]];
				if(team == null)
				{
					continue;
				}
				// Column order is ID, name, select flag, type, status. The loader reads them in
				// this order.
				writeStream += team.ID + "\t" + team.Name + "\t" + (team.IsSelect ? 1 : 0) + "\t" + (int)team.TeamType + "\t" + (int)team.Status + "\t" ;
				int units = 4;
				for(int j = 0 ; j < units; j++)
				{
					// Always four slot columns. Empty slots are written as empty text, which the
					// loader reads as an empty slot.
					if(j < team.Units.Length && team.Units[j] != null)
					{
						writeStream += team.Units[j].UniqueID;
					}

                    writeStream += "\t";
				}

                // The status is written again after the slots. The loader reads only the first
                // nine columns.
                writeStream += (int)team.Status;
				writeStream += "\n";
			}
			
			Define.WriteText(teamPath, writeStream);
		}
		catch(Exception e)
		{
			Define.LogError(e.Message);
			return false;
		}
		return true;
	}

	private bool LoadUserTeamDataEx(string fileName, Dictionary<uint, UnitTeam> list, bool IsLoadOldData = true)
	{
		try
		{
			// The list is cleared here as well as by the callers.
			list.Clear();
			
			string teamPath = App.Instance.SAVEDATA_DIRECTORYNAME + "/" + fileName;
			if (!File.Exists(teamPath))
			{
				// Without legacy fallback, a missing file returns false with an empty list.
				if (!IsLoadOldData) 
				{
					return false;
				}
				
				//　旧データが存在するか確認
				Define.LogError(teamPath + "が見つかりません");
				Debug.Log("旧データを読み込みます");
				return LoadOldTeamData(true);
			}
			
			string readDatas = Define.ReadText(teamPath);
	        string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
	       	int recordID = 0;
			int slotIndex = 0;
			int slotBreak = 0;
			foreach (string sdata in sdatas)
			{
				// Any line containing '#' is skipped, including team names that contain it.
				if(sdata.IndexOf("#") != -1)
				{
					continue;
				}
	            string[] record = sdata.Split("\t".ToCharArray());
	      		recordID = 0;
				PlayData.UnitTeam data = new PlayData.UnitTeam();
				data.ID = Define.TryUint(record[recordID++], 0);
				// Added before the other fields are filled. A repeated ID throws, which is caught
				// and returns false with only earlier teams loaded.
				list.Add(data.ID, data);
				data.Name = record[recordID++];
				data.IsSelect = (Define.TryUint(record[recordID++], 0) == 1) ? true : false;
				data.TeamType = (Define.TEAM_TYPE)Define.TryUint(record[recordID++], 0);
				data.Status = (Define.JOB_STATE)Define.TryUint(record[recordID++], 0);
				slotIndex = 0;
				
				// The four slot columns follow the five fixed ones.
				slotBreak = 4 + recordID;
				for(int i = recordID; i < slotBreak; i++)
				{
					// Missing or empty columns, and unique IDs with no matching unit, give an
					// empty slot.
					if(i < record.Length && !String.IsNullOrEmpty(record[recordID]))
					{
						data.SetUnitAt(slotIndex, FindUnitData(Define.TryUint(record[recordID], 0)), this);
					}
					else 
					{
						data.SetUnitAt(slotIndex, null, this);
					}
					slotIndex++;
					recordID++;
				}
			}
		}
		catch(Exception e)
		{
			Define.LogError(e);
			return false;
		}
		
		
		return true;
	}

	// 旧データを読込み
	private bool LoadOldTeamData(bool save = false)
	{
		try
		{
			string path = Application.persistentDataPath + "/DataFile/User/InvestigateTeamInfo_txt.bytes";
			// ファイルがなかったら新規作成
			if (!File.Exists(path))
			{
				Define.LogError(path + "が見つかりません");
				Debug.Log("旧チームデータが存在しないので、新規でデータを作成します。");
				// With no legacy file either, the list stays empty. LoadUserTeamData then adds the
				// default teams.
				return true;
			}
			
			string readDatas = Define.ReadText(path);
			string[] sdatas = readDatas.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			
			foreach (string sdata in sdatas)
			{
				if(CheckThrowLine(sdata))
				{
					continue;
				}

				string[] record = sdata.Split("\t".ToCharArray());
				int recordID = 0;
				
				PlayData.UnitTeam data = new PlayData.UnitTeam();
				data.ID = Define.TryUint(record[recordID++], 0);
				// Legacy lines hold ID, select flag, then unit unique IDs.
				data.IsSelect = Define.TryBool(record[recordID++], false);
				data.TeamType = Define.TEAM_TYPE.OPERATION;
				data.Status = Define.JOB_STATE.IDLE;
				
				//　残りの要素数　＝　全体数　－　現在の要素数
				int slotCount = record.Length - (recordID + 1);
				// The last column is not read as a slot. With 7 columns, recordID is 2, so 4 slots
				// are read from columns 2 to 5 and column 6 is ignored.
				for(int i = 0; i < slotCount; i++)
				{
					data.SetUnitAt(i, FindUnitData(Define.TryUint(record[recordID++], 0)), this);
				}
				
				// May assign a new ID when the legacy ID is taken or 0.
				AddOperationTeam(data);
			}
			m_IsOldDataConvert = true;
		}
		catch(Exception e)
		{
			Define.LogError(e.Message);
			return false;
		}

		if(save)
		{
			SaveUserTeamData();
		}
		
		return true;
	}
	#endregion

	/// <summary>
	/// Session and account info saved to userinfo.txt: credentials, play counters, reset dates and
	/// one-time conversion flags.
	/// </summary>
	public class PlayInfoData
    {
        private string m_Version = string.Empty;								// バージョン			

		private bool m_IsRegisteredUser = false;								// ユーザー登録済みか

		private string m_UserID = string.Empty;									// ユーザーID
		private string m_UserPW = string.Empty;									// ユーザーパスワード
	
		private string m_Email = string.Empty;									// Eメールアドレス
		private double m_PlayTime = 0;											// プレイ時間

		private int m_EquipCreateCount = 0;										// 装備作成数
		private int m_EquipRemoveCount = 0;										// 装備破棄数

		private int m_UnitEvolutionCount = 0;									// ユニット作成数
		private int m_UnitPowerupCount = 0;										// ユニット強化数
		private int m_UnitRemoveCount = 0;										// ユニット破棄数

		private int m_BattlePlayCount = 0;										// 戦闘プレイ回数
		private int m_ScenarioPlayCount = 0;									// シナリオプレイ回数
        private int m_SearchPlayCount = 0;                                      // 探索プレイ回数

        private int m_GachaN_Count = 0;                                         // ガチャNの回数
        private int m_GachaN_TenCount = 0;                                      // ガチャN10連の回数

        private int m_GachaR_Count = 0;                                         // ガチャRの回数
        private int m_GachaR_TenCount = 0;                                      // ガチャR10連の回数

        private int m_GacahE_Count = 0;                                         // ガチャEの回数
        private int m_GachaE_TenCount = 0;                                      // ガチャE10連の回数

        private bool m_IsTodayDailyUpdate = false;								// 今日のディリーアップデートしたかどうか
		private System.DateTime m_LastUpdateDailyDate;							// 最後にディリーで最新に更新した日付

		private System.DateTime m_LastUpdateWeeklyDate;							// 最後にウィークリーで最新に更新した日付
		private System.DateTime m_LastUpdateMonthlyDate;						// 最後にマンスリーで最新に更新した日付

        private string m_LastPlayScenarioName = "story1-1";				// 最後に開始したシナリオ

        private bool m_TypeWriterSpeed = false;                                 // テキスト速度の情報

        private bool m_IsServerPresent = false;                                 // サーバー情報のプレゼントを受け取ったかどうか

		private System.DateTime m_LastPlayDate;									// 最終プレイ日

		private bool m_IsOldConvertPlayerInfo = false;							// プレイヤー情報を読込み済みか Version 1.4以前で使用

		private bool m_IsOldSlotDataReCheck = false;							// 旧スロットデータから新スロットデータに変換したか
		private bool m_IsOldUnitEquipCheck = false;								// 旧ユニットの装備状態チェック、本来は更新の時に保存されているデータが不完全なものになっていたため、
		// アップデートできなかったと判断し、アクティベートで初回に確認する。
		private string m_OldUserID = null;										// 旧ユーザーID

        public PlayInfoData()
        {
			// Starts with the game settings' current version. A load overwrites it with the stored
			// one.
			m_Version = VOCADOL.GameSettings.Instance.Version;
			m_IsRegisteredUser = false;
			m_UserID = string.Empty;
			m_UserPW = string.Empty;
			m_Email = string.Empty;
			m_PlayTime = 0;
			m_EquipCreateCount = 0;
			m_EquipRemoveCount = 0;
			m_UnitEvolutionCount = 0;
			m_UnitPowerupCount = 0;
			m_UnitRemoveCount = 0;
			m_BattlePlayCount = 0;
			m_ScenarioPlayCount = 0;
            m_SearchPlayCount = 0;
            m_GachaN_Count = 0;
            m_GachaN_TenCount = 0;
            m_GachaR_Count = 0;
            m_GachaR_TenCount = 0;
            m_GacahE_Count = 0;
            m_GachaE_TenCount = 0;
			m_LastUpdateDailyDate = System.DateTime.Now.Date;							// 最後に日次更新した日付
			m_LastUpdateWeeklyDate = System.DateTime.Now.Date;
			m_LastUpdateMonthlyDate = System.DateTime.Now.Date;
			m_LastPlayScenarioName = "story1-1";
            m_TypeWriterSpeed = false;
            m_IsServerPresent = false;
			m_LastPlayDate = System.DateTime.Now.Date;
			m_IsOldConvertPlayerInfo = false;
			m_IsOldSlotDataReCheck = false;
			m_IsOldUnitEquipCheck = false;

        }

		public string Version
		{
			get
			{
				return m_Version;
			}
			set
			{
				m_Version = value;
			}
		}

		public bool IsRegisteredUser
		{
			get
			{
				return m_IsRegisteredUser;
			}
			set
			{
				m_IsRegisteredUser = value;
			}
		}

		public string UserID
		{
			get
			{
				return m_UserID;
			}
			set
			{
				m_UserID = value;
			}
		}

		public string UserPW
		{
			get
			{
				return m_UserPW;
			}
			set
			{
				m_UserPW = value;
			}
		}

		public string Email
		{
			get
			{
				return m_Email;
			}
			set
			{
				m_Email = value;
			}
		}

		public double PlayTime
		{
			get
			{
				return m_PlayTime;
			}
			set
			{
				m_PlayTime = value;
			}
		}

		public int EquipCreateCount
		{
			get
			{
				return m_EquipCreateCount;
			}
			set
			{
				m_EquipCreateCount = value;
			}
		}

		public int EquipRemoveCount
		{
			get
			{
				return m_EquipRemoveCount;
			}
			set
			{
				m_EquipRemoveCount = value;
			}
		}

		public int UnitEvolutionCount
		{
			get
			{
				return m_UnitEvolutionCount;
			}
			set
			{
				m_UnitEvolutionCount = value;
			}
		}

		public int UnitPowerupCount
		{
			get
			{
				return m_UnitPowerupCount;
			}
			set
			{
				m_UnitPowerupCount = value;
			}
		}

		public int UnitRemoveCount
		{
			get
			{
				return m_UnitRemoveCount;
			}
			set
			{
				m_UnitRemoveCount = value;
			}
		}

		public int BattlePlayCount
		{
			get
			{
				return m_BattlePlayCount;
			}
			set
			{
				m_BattlePlayCount = value;
			}
		}

		public int ScenarioPlayCount
		{
			get
			{
				return m_ScenarioPlayCount;
			}
			set
			{
				m_ScenarioPlayCount = value;
			}
		}

        public int SearchPlayCount
        {
            get
            {
                return m_SearchPlayCount;
            }
            set
            {
                m_SearchPlayCount = value;
            }
        }

        public int GachaN_Count
        {
            get
            {
                return m_GachaN_Count;
            }
            set
            {
                m_GachaN_Count = value;
            }
        }

        public int GachaN_TenCount
        {
            get
            {
                return m_GachaN_TenCount;
            }
            set
            {
                m_GachaN_TenCount = value;
            }
        }

        public int GachaR_Count
        {
            get
            {
                return m_GachaR_Count;
            }
            set
            {
                m_GachaR_Count = value;
            }
        }

        public int GachaR_TenCount
        {
            get
            {
                return m_GachaR_TenCount;
            }
            set
            {
                m_GachaR_TenCount = value;
            }
        }

        public int GachaE_Count
        {
            get
            {
                return m_GacahE_Count;
            }
            set
            {
                m_GacahE_Count = value;
            }
        }

        public int GachaE_TenCount
        {
            get
            {
                return m_GachaE_TenCount;
            }
            set
            {
                m_GachaE_TenCount = value;
            }
        }


		public bool IsTodayDailyUpdate
		{
			get
			{
				return m_IsTodayDailyUpdate;
			}
			set
			{
				m_IsTodayDailyUpdate = value;
			}
		}

		public System.DateTime LastUpdateDailyDate
		{
			get
			{
				return m_LastUpdateDailyDate;
			}
			set
			{
				m_LastUpdateDailyDate = value;
			}
		}

		public System.DateTime LastUpdateWeeklyDate
		{
			get
			{
				return m_LastUpdateWeeklyDate;
			}
			set
			{
				m_LastUpdateWeeklyDate = value;
			}
		}

		public System.DateTime LastUpdateMonthlyDate
		{
			get
			{
				return m_LastUpdateMonthlyDate;
			}
			set
			{
				m_LastUpdateMonthlyDate = value;
			}
		}


		public bool IsOldConvertPlayerInfo
		{
			get
			{
				return m_IsOldConvertPlayerInfo;
			}
			set
			{
				m_IsOldConvertPlayerInfo = value;
			}
		}

		public bool IsOldSlotDataReCheck
		{
			get
			{
				return m_IsOldSlotDataReCheck;
			}
			set
			{
				m_IsOldSlotDataReCheck = value;
			}
		}

		public bool IsOldUnitEquipCheck
		{
			get
			{
				return m_IsOldUnitEquipCheck;
			}
			set
			{
				m_IsOldUnitEquipCheck = value;
			}
		}

		public string OldUserID
		{
			get
			{
				// A null value makes every read go back to the legacy config file until a USR_ID
				// line is found.
				if(m_OldUserID == null)
				{
					this.LoadOldUserID();
				}

				return m_OldUserID;
			}
			set
			{
				m_OldUserID = value;
			}
		}

        // 最後にプレイしたシナリオ
        public string LastPlayScenarioName
        {
            get
            {
                return m_LastPlayScenarioName;
            }
            set
            {
                m_LastPlayScenarioName = value;
            }
        }

        // テキストを徐々に出すか、すぐ出すか
        public bool TypeWriterSpeed
        {
            get
            {
                return m_TypeWriterSpeed;
            }
            set
            {
                m_TypeWriterSpeed = value;
            }
        }

		public bool IsServerPresent
		{
			get
			{
				return m_IsServerPresent;
			}
			set
			{
				m_IsServerPresent = value;
			}
		}

		public System.DateTime LastPlayDate
		{
			get
			{
				return m_LastPlayDate;
			}
			set
			{
				m_LastPlayDate = value;
			}
		}
		
		/// <summary>
		/// 旧データのプレイヤーデータからuseridだけを取り出したいときに使用
		/// 
		/// セーブはしませんので、このまま、ローカル変数に保存して、後でセーブに使用してください。
		/// </summary>
		/// <returns><c>true</c> if this instance load old user I the specified save; otherwise, <c>false</c>.</returns>
		public bool LoadOldUserID()
		{
			// Reads only USR_ID from the legacy config. Nothing is saved here.
			try
			{
				string configPath = Application.persistentDataPath + "/DataFile/User/UserConfigInfo_txt.bytes";
				//　セーブデータ有無チェック
				if (!File.Exists(configPath))
				{
					Define.LogCheck("旧ユニットデータがないので新規で作成します。");
					return false;
				}
				string readDatas = Define.ReadText(configPath);
				// Empty entries are not removed, so empty lines reach the checks below.
				string[] sdatas = readDatas.Split("\n".ToCharArray());
				
				for (int i = 0; i < sdatas.Length; i++)
				{
					if (sdatas[i].IndexOf("#") == 0)
					{
						continue;
					}
					
					string[] record = sdatas[i].Split("\t".ToCharArray());
					if(record == null || record.Length == 0)
					{
						continue;
					}
					// Stops at the first USR_ID line that has a value.
					if(record[0] == "USR_ID" && 1 < record.Length)
					{
						m_OldUserID = record[1];
						break;
					}
				}
			}
			catch(Exception e)
			{
				Define.LogError(e);
				return false;
			}
			return true;
		}
    }
		
	/// <summary>
	/// One owned equipment item. ID is the owned item's key, EquipID is the master equip ID, and
	/// the stats are its own values.
	/// </summary>
	public class EquipData
    {
        private Equip m_BaseEquip = null;										// 基礎装備
        private uint m_ID = 0;													// 装備ＩＤ
		private uint m_EquipID = 0;												// 装備取得元のID
		private bool m_IsLock = false;											// ロック
		private DateTime m_GetDate;												// 装備取得時間

		private int m_HP = 0;													// 強化HP
		private int m_DEF = 0;													// 強化DEF
		private int m_STR = 0;													// 強化STR
		private int m_DEX = 0;													// 強化DEX
		private int m_SPD = 0;													// 強化SPD
		private int m_LUC = 0;													// 強化LUC
		private uint m_EquipUnitUniqueID = 0;									// 装備しているユニットのユニークＩＤ

        public EquipData(Equip baseEquip)
        {
            m_BaseEquip = baseEquip;
			m_GetDate = DateTime.Now;
			// New equipment starts with the master stats. The ID stays 0 until it is added to
			// PlayData.
			this.CopyBaseParameter();
        }

		public Equip BaseEquip
        {
            get
            {
                return m_BaseEquip;
            }
        }

		public uint ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

		public uint EquipID
		{
			get
			{
				return m_EquipID;
			}
			set
			{
				m_EquipID = value;
			}
		}


		public bool IsLock
		{
			get
			{
				return m_IsLock;
			}
			set
			{
				m_IsLock = value;
			}
		}

		public DateTime GetDate
		{
			get
			{
				return m_GetDate;
			}
			set
			{
				m_GetDate = value;
			}
		}

		public int HP
		{
			get
			{
				return m_HP;
			}
			set
			{
				m_HP = value;
			}
		}

		public int DEF
		{
			get
			{
				return m_DEF;
			}
			set
			{
				m_DEF = value;
			}
		}

		public int STR
		{
			get
			{
				return m_STR;
			}
			set
			{
				m_STR = value;
			}
		}

		public int DEX
		{
			get
			{
				return m_DEX;					
			}
			set
			{
				m_DEX = value;
			}
		}

		public int SPD
		{
			get
			{
				return m_SPD;
			}
			set
			{
				m_SPD = value;
			}
		}

		public int LUC
		{
			get
			{
				return m_LUC;
			}
			set
			{
				m_LUC = value;
			}
		}

		// ユニークＩＤで装備のオーナーを確認するときに使用
		public uint EquipUnitUniqueID
		{
			get
			{
				return m_EquipUnitUniqueID;
			}
			set
			{
				m_EquipUnitUniqueID = value;
			}
		}

		public void CopyBaseParameter() 
		{
			if (m_BaseEquip == null)
			{
				return;
			}

			// With no master entry, the stats and EquipID keep their previous values.
			m_EquipID = m_BaseEquip.ID;
            m_HP = m_BaseEquip.HP;
            m_DEF = m_BaseEquip.DEF;
            m_STR = m_BaseEquip.STR;
            m_DEX = m_BaseEquip.DEX;
            m_SPD = m_BaseEquip.SPD;
			m_LUC = m_BaseEquip.LUC;
		}
    }

    /// <summary>
    /// Saved state for one expedition. The ID matches the master expedition ID.
    /// </summary>
    public class ExpeditionData
    {
        // 遠征データに必要なデータ
        // - 受けた遠征されているか
        // - 遠征レベル
        // - 遠征に行った際のチームのID
        // - 遠征状態
        // - 遠征期間　大項目×中項目

        public enum STATUS
        {
            UNRECIVE = 0,
            RECIVE,
            COMPLETE,
            FAILURE
        }

        private STATUS m_Status = STATUS.UNRECIVE;
		private Expedition m_BaseExpedition = null;								// 基準になる遠征情報
        private uint m_ID = 0;
        private uint m_UnitTeamID = 0;                                          // 遠征時のユニットチームのID
        private string m_Name;                                                  // 遠征時のユニットチーム
        private bool m_IsUnlock = false;                                        // unlockされているか
        private bool m_IsNew = false;                                           // 新しく追加されたか
        private DateTime m_StartTime;                                           // 遠征開始時間
        private DateTime m_EndTime;												// 遠征終了時間
        private ulong m_ClearCount = 0;                                         // クリア回数
        public int Lv;                                                          // 遠征レベル

		public ExpeditionData(Expedition expedition)
		{
			this.m_BaseExpedition = expedition;
			if(m_BaseExpedition != null)
			{
                m_ID = expedition.ID;
                // Starts unlocked only when the master says so.
                m_IsUnlock = expedition.DefaultUnlock;
			}
		}

		public Expedition BaseExpedition
        {
            get
            {
				return this.m_BaseExpedition;
            }
        }

		public uint ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

		public STATUS Status
        {
            get
            {
                return m_Status;
            }
            set
            {
                m_Status = value;
            }
        }

		public uint UnitTeamID
        {
            get
            {
                return m_UnitTeamID;
            }
            set
            {
                m_UnitTeamID = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public bool IsUnlock
        {
            get
            {
                return m_IsUnlock;
            }
            set
            {
                // Marks the expedition new only on a false to true change.
                if (value && !m_IsUnlock)
                {
                    m_IsNew = true;
                }
                m_IsUnlock = value;
            }
        }

        public bool IsNew
        {
            get
            {
                return m_IsNew;
            }
            set
            {
                m_IsNew = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return m_StartTime;
            }
            set
            {
                m_StartTime = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }
            set
            {
                m_EndTime = value;
            }
        }

        public ulong ClearCount
        {
            get
            {
                return m_ClearCount;
            }
            set
            {
                m_ClearCount = value;
            }
        }

        // 遠征のタイマーセット
        public void SetTimer()
        {
            TimeSpan end = m_BaseExpedition.TimeRequired;

            m_StartTime = DateTime.Now;
            // The end time is the start time plus the master's required duration.
            m_EndTime = m_StartTime + end;
        }

        // 遠征の残り時間を取得
        public TimeSpan GetTimeLeft()
        {
            TimeSpan ts = m_EndTime - DateTime.Now;
            // Never negative. An expedition past its end reports zero.
            return ts < TimeSpan.Zero ? TimeSpan.Zero : ts;
        }

        // 遠征データのstatus確認
            // 遠征受付中にCheck遠征時間経過　CheckStatusでは、チームの変換しか行っていない
        public void UpdateStatus()
        {
            // Only a received expedition can complete, and it does so once its end time has
            // passed.
            if (m_Status == STATUS.RECIVE)
            {
                TimeSpan ts = this.GetTimeLeft();
                if (ts <= TimeSpan.Zero)
                {
                    m_Status = STATUS.COMPLETE;
                }
            }
        }
    }

    /// <summary>
    /// Held count of one master item.
    /// </summary>
    public class ItemData
    {
		private Item m_BaseItem = null;											// ベースのアイテム
		private int m_Count = 0;

		public ItemData(Item baseItem)
		{
			m_BaseItem = baseItem;
		}

		public Item BaseItem
		{
			get
            {
                return m_BaseItem;
            }
		}

		public int Count
		{
			get
			{
				return m_Count;
			}
			set
			{
				m_Count = value;
			}
		}
    }

	/// <summary>
	/// Saved progress for one mission. The ID matches the master mission ID.
	/// </summary>
	public class MissionData
	{
		// 基礎情報
		private uint m_ID;													// ID ミッションのID
		private Mission m_BaseMission;										// ミッションベースを取得する

		private MissionData.STATUS m_Status;								// 依頼中のステータス
		private bool m_IsUnlock = false;									// 開放されているか
		private bool m_IsClear = false;										// クリアフラグ
		private int m_Count = 0;											// 条件確認を行うカウント
		private System.DateTime m_OrderTime;								// 依頼を受けた時間
		private bool m_IsNew;

		public MissionData(Mission mission)
		{
			m_BaseMission = mission;

			if (m_BaseMission == null) 
			{
				return;
			}

			m_ID = m_BaseMission.ID;
			// Default-unlocked missions start unlocked and marked new.
			if(m_BaseMission.IsDefaultUnlock)
			{
				this.Unlock(true);
			}
		}

        public Mission BaseMission
		{
			get
			{
				return m_BaseMission;
			}
		}

		public uint ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}

		public MissionData.STATUS Status
		{
			get
			{
				return m_Status;
			}
		}

		public bool IsUnlock
		{
			get 
			{
				return m_IsUnlock;
			}
		}

		public bool IsClear
		{
			get
			{
				return m_IsClear;
			}
			set
			{
				m_IsClear = value;
			}
		}

		public int Count
		{
			get
			{
				return m_Count;
			}
		}

		public System.DateTime OrderTime
		{
			get
			{
				return m_OrderTime;
			}
			set
			{
				m_OrderTime = value;
			}
		}

		public bool IsNew
		{
			get
			{
				return m_IsNew;
			}
			set
			{
				m_IsNew = value;
			}
		}

		public float Progress
		{
			get
			{
				return this.GetProgress();
			}
		}

		// 指定した依頼をカウントする
		public void SetCount(int count)
		{
			m_Count = count;
			// Reaching or passing the target sets the cleared flag. Going back below the target
			// does not clear it.
			if(m_BaseMission.Count <= m_Count)
			{
				// 目標と同じか以上であれば
				m_IsClear = true;
				// Only a received mission moves to complete here.
				if(this.m_Status == STATUS.RECIVE)
				{
					m_Status = STATUS.COMPLETE;
				}
			}
		}

		public void AddCount(int count)
		{
			this.SetCount(this.m_Count + count);
		}

		// プログレス確認
		private float GetProgress()
		{		
			//　指定回数
			int regCount = m_BaseMission.Count;	
			// Count over target, clamped to the range 0 to 1. 3 of 10 gives 0.3, and 12 of 10
			// gives 1.
			float progress = (float)((float) m_Count / regCount);
			progress = 1 < progress ? 1 : progress < 0 ? 0 : progress; //　プログレス値を制限する
			
			return progress;
		}

		// 指定した依頼のチェックを確認
		public bool IsCheck()
		{
			// Counting applies only to unlocked missions that are received.
			return m_IsUnlock && this.m_Status == STATUS.RECIVE;
		}
        
        // ステータス変更
        public void ChangeStatus(MissionData.STATUS status)
        {
            // Any status other than not received clears the new flag.
            if(status != STATUS.UNRECIVE)
            {
                m_IsNew = false;
            }
            this.m_Status = status; 
        }

        // アンロック
        // アンロックしたら、new
        public void Unlock(bool unlock = true)
        {
            // Marks the mission new only on a locked to unlocked change.
            if(!m_IsUnlock && unlock)
            {
                m_IsNew = true;
            }

            m_IsUnlock = unlock;
        }

        public enum STATUS
        {
            UNRECIVE = 0,
            RECIVE,
            COMPLETE,
            DISABLE
        }
	}

	/// <summary>
	/// One present box entry holding one or more items.
	/// </summary>
	public class PresentData
	{
        private uint m_ID = 0;              // プレゼントID
        private string m_Name;              // プレゼント名称
        private string m_Description;       // プレゼント内容
        private DateTime m_GetDateTime; // 取得時間
        /// <summary>
        /// Keyed by item ID, so one present holds at most one count per item.
        /// </summary>
        private Dictionary<uint, int> m_Items = new Dictionary<uint, int>();     // ID : Count
        // 1.type
        // 2.itemId
        // 3.count
        // 連続でPresentDataは複数作成可能で受け取りすぎたものをこちらで保持してを繰り返す。

        public PresentData()
        {
            m_GetDateTime = DateTime.Now;
        }

        /// <summary>
        /// プレゼントのid取得
        /// </summary>
        public uint ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

        /// <summary>
        /// プレゼントの名前
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// プレゼントの説明
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        /// <summary>
        /// 取得時間を取得 or セットします。
        /// </summary>
        public DateTime GetDateTime
        {
            get
            {
                return m_GetDateTime;
            }
            set
            {
                m_GetDateTime = value;
            }
        }

        /// <summary>
        /// プレゼントに含まれるアイテムの数を調べてます
        /// </summary>
		public int CountItems
        {
            get
            {
                return m_Items.Count;
            }
        }

        /// <summary>
        /// アイテムのIDを配列で返す
        /// </summary>
		public uint[] ItemIDs
        {
            get
            {
                // Keys and Values of the same unchanged dictionary enumerate in matching order, so
                // ItemIDs[i] pairs with ItemCoutns[i].
                return m_Items.Keys.ToArray();
            }
        }

        /// <summary>
        /// アイテムの個のｒ所持数を配列で返す
        /// </summary>
        public int[] ItemCoutns
        {
            get
            {
                return m_Items.Values.ToArray();
            }
        }

        /// <summary>
        /// プレゼントにアイテム追加
        /// </summary>
        /// <param name="itemID">item I.</param>
        /// <param name="count">Count.</param>
        public void AddItem(uint itemID, int count)
        {
            // A repeated item ID replaces the count instead of adding to it.
            if (!m_Items.ContainsKey(itemID))
            {
                m_Items.Add(itemID, count);
            }
            else
            {
                Debug.Log("プレゼントID[ " + m_ID + " ]のアイテムID:["+itemID+"]のデータを上書きします");
				this.m_Items[itemID] = count;
            }
        }

        /// <summary>
        /// アイテムをクリア（何も入っていない状態で戻る)
        /// </summary>
		public void ClearItems()
		{
			m_Items.Clear();
		}

		public void RemoveItem(uint itemID)
		{
			if(m_Items.ContainsKey(itemID))
			{
				m_Items.Remove (itemID);
			}
		}

		public int GetItemCount(uint itemID)
		{
			if(m_Items.ContainsKey(itemID))
			{
				return m_Items[itemID];
			}

			return 0;
		}
	}

	/// <summary>
	/// Records whether a server-side present ID has been taken.
	/// </summary>
	public class ServerPresentData
	{
		private uint m_ID = 0;
		private bool m_IsGet = false;
		private System.DateTime m_GetDate;

		public ServerPresentData()
		{
			this.m_ID = 0;
			this.m_GetDate = System.DateTime.Now;
			this.m_IsGet = false;
		}

		/// <summary>
		/// プレゼントのid取得
		/// </summary>
		public uint ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}

		/// <summary>
		/// サーバープレゼントをすでに受け取っているかどうか
		/// </summary>
		public bool IsGet
		{
			get
			{
				return m_IsGet;
			}
			set
			{
				// Goes through SetIsGet so the date is stamped only on the first take.
				this.SetIsGet(value);
			}
		}

		/// <summary>
		/// データを取得した時間
		/// </summary>
		public System.DateTime GetDate
		{
			get
			{
				return m_GetDate;
			}
			set
			{
				m_GetDate = value;
			}
		}

		public void SetIsGet(bool f)
		{
			// GetDate is refreshed only when the flag changes from false to true.
			if(!this.m_IsGet && f)
			{
				this.m_GetDate = System.DateTime.Now;
			}
			m_IsGet = f;
		}
	}
	
	#region Story 章データ
	
	// シナリオ情報の保存
	public class ScenarioData
	{
		private int m_ID = 0;					// シナリオ情報ID
        private Scenario m_BaseScenario;
        private bool m_IsClear = false;						// クリアしたか
        private bool m_IsUnlock = false;					// 開放されているか
		private bool m_IsNew = false;										// 新しく出現した
		// 小項目
		private Dictionary<uint, SubScenarioData> m_Items = new Dictionary<uint, SubScenarioData>();

		/// <summary>
		/// Requires a non-null master scenario. One sub scenario entry is created for every master
		/// sub scenario.
		/// </summary>
		public ScenarioData(Scenario scenario)
		{
            m_BaseScenario = scenario;
			m_ID = m_BaseScenario.ID;
            if (m_BaseScenario.DefaultUnlock)
            {
                Unlock();
            }
            // Each AddSub recomputes the chapter's new flag from its sub scenarios, which can
            // replace the flag set by Unlock just above.
            Scenario.SubScenario[] sdatas = scenario.Items;

            // itemsに情報をかき込み
            for (int i = 0; i < sdatas.Length; i++)
            {
                SubScenarioData sdata = new SubScenarioData(sdatas[i]);
				sdata.ParentScenario = this;
                AddSub(sdata);
            }
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}

        public Scenario BaseScenario
        {
            get
            {
                return m_BaseScenario;
            }
        }

		public bool IsClear
		{
			get
			{
				return m_IsClear;
			}
			set
			{
				m_IsClear = value;
			}
		}

		public bool IsUnlock
		{
			get
			{
				return m_IsUnlock;
			}
			set
			{
				m_IsUnlock = value;
			}
		}

		public bool IsNew
		{
			get
			{
				return m_IsNew;
			}
			set
			{
				m_IsNew = value;
			}
		}

		public SubScenarioData[] Items
		{
			get
			{
				return m_Items.Values.ToArray<SubScenarioData>();
			}
		}

		// 大スロットのアンロック
        public void Unlock()
        {
            // Unlocking always marks the chapter new, even if it was already unlocked.
            m_IsUnlock = true;
			m_IsNew = true;
        }

		// 大スロットのクリア
		public void Clear()
		{
			// Clearing removes the new flag before any unlocks.
			m_IsNew = false;
			m_IsClear = true;
			uint[] exs;
			// EX sub scenarios unlock only when every non-EX sub scenario is cleared.
			if(this.IsClearAllOtherThanEx())
			{
				exs = m_BaseScenario.UnlockExIDs;
				for(int i = 0; i < exs.Length; i++)
				{
					this.UnlockSub(exs[i]);
				}
			}

			// Chapters in UnlockIDs are unlocked on every clear.
			exs = m_BaseScenario.UnlockIDs;
			for(int i = 0; i < exs.Length; i++)
			{
				App.Instance.PlayData.SetScenarioUnlock((int)exs[i], -1, true);
			}
		}

		// exをのぞいたアイテムが全てクリアしていたら
		public bool IsClearAllOtherThanEx()
		{
			// EX sub scenarios are ignored. An empty chapter counts as cleared.
			bool isClear = true;
			uint[] keys = m_Items.Keys.ToArray<uint>();
			for(int i = 0; i < m_Items.Count; i++)
			{
				if(!m_Items[keys[i]].IsClear && m_Items[keys[i]].BaseSubScenario.ViewType != Scenario.TYPE.EX)
				{
					isClear = false;
					break;
				}
			}
			
			return isClear;
		}

		// exを含まない章クリア数を取得
		public int GetSubClearCountNonEx()
		{
			// Counts cleared sub scenarios, leaving out EX ones. Chapter missions use this.
			int clearCount = 0;
			uint[] keys = m_Items.Keys.ToArray<uint>();
			for(int i = 0; i < m_Items.Count; i++)
			{
				clearCount += (m_Items[keys[i]].IsClear && m_Items[keys[i]].BaseSubScenario.ViewType != Scenario.TYPE.EX) ? 1 : 0;
			}
			return clearCount;
		}

		// ex含む章クリア数を取得
		public int GetSubClearCount()
		{
			// Counts every cleared sub scenario, including EX ones.
			int clearCount = 0;
			uint[] keys = m_Items.Keys.ToArray<uint>();
			for(int i = 0; i < m_Items.Count; i++)
			{
				clearCount += m_Items[keys[i]].IsClear ? 1 : 0;
			}
			return clearCount;
		}

		// 新規判断
		public void SetNew(bool isNew)
		{
			// Setting false also clears every sub scenario's new flag.
			this.m_IsNew = isNew;
			// クリアしたとき
			if(!this.m_IsNew)
			{
				uint[] keys = this.m_Items.Keys.ToArray<uint>();
				for(int i = 0; i < this.m_Items.Count; i++)
				{
					this.m_Items[keys[i]].New(isNew);
				}
			}
		}

        #region シナリオクリアデータ

		public int GetProgressPercent()
		{
			int maxCount = 100;
			int reqMaxCount = this.m_Items.Count;
			int totalCount = 0;
			uint[] keys = this.m_Items.Keys.ToArray<uint>();
			for(int i = 0; i < this.m_Items.Count; i++)
			{
				if(this.m_Items[keys[i]].IsClear)
				{
					totalCount++;
				}
			}

			// Includes EX sub scenarios and truncates. 3 cleared of 8 gives 37.
			return (int)((float) totalCount / (float)reqMaxCount * 100f);
		}
		#endregion
		
		#region 小項目データ

		// 指定した項目を小項目リストに追加
		public void AddSub(PlayData.ScenarioData.SubScenarioData item)
		{
			// A repeated ID replaces the stored sub scenario.
			if (!m_Items.ContainsKey((uint)item.ID))
			{
				m_Items.Add((uint)item.ID, item);
			}
			else
			{
				m_Items[(uint)item.ID] = item;
			}
            this.CheckNew();
		}

		public void RemoveSub(PlayData.ScenarioData.SubScenarioData sid)
		{
			if(m_Items.ContainsKey((uint)sid.ID))
			{
				m_Items.Remove((uint)sid.ID);
			}
		}

		// 全ての小項目に着てるNewを全部繰り替えして設定する
		public void CheckNew()
		{
			// The chapter is new exactly when some sub scenario is both new and unlocked.
			this.m_IsNew = IsExistsSubNews();
		}

        // IsNewが存在するか
        public bool IsExistsSubNews()
        {
            // The flag starts true and turns false when an unlocked new sub scenario is found,
            // then the result is negated.
            bool isNew = true;
            uint[] keys = m_Items.Keys.ToArray<uint>();
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (m_Items[keys[i]].IsNew && m_Items[keys[i]].IsUnlock)
                {
                    isNew = false;
                    break;
                }
            }
            return !isNew;
        }

        // 小項目　アンロック値の設定
		public void SetSubNew(uint subId, bool isNew)
		{
			if(!m_Items.ContainsKey(subId))
			{
				return;
			}
			
			m_Items[subId].New(isNew);
			this.CheckNew();
		}


        // 指定した小項目をアンロックする
		public void UnlockSub(uint id)
		{
            // Unknown IDs are ignored.
            PlayData.ScenarioData.SubScenarioData sub = this.FindScenarioItem(id);

            if (sub != null)
            {
				// A sub scenario unlocked for the first time is marked new. New refuses this when
				// it is already cleared.
				if(!sub.IsUnlock)
				{
					// アンロックしてない場合はNewフラグも入れておく
					this.SetSubNew(id, true);
				}
                sub.Unlock();
                // Unlocking any sub scenario also unlocks the chapter and marks it new.
                this.Unlock();
            }
		}

        public void UnlockSubs()
        {
            uint[] keys = this.m_Items.Keys.ToArray<uint>();
            for(int i = 0; i < m_Items.Count; i++)
            {
                // idが加算されていくので、数で管理しないようにする
                this.UnlockSub(keys[i]);
            }
        }

        /// <summary>
        /// 小項目の切替
        /// </summary>
        /// <param name="inde"></param>
        /// <param name="unlock"></param>
		public void SetUnlockItemAt(int inde, bool unlock = true) 
		{
			uint[] keys = this.m_Items.Keys.ToArray<uint>();
		}

		// 小項目ExのUnlockのみを行うときに使用する
		public void UnlockExSubs()
		{
			// Unlocks only the EX sub scenarios listed by the master.
			uint[] ids = this.m_BaseScenario.UnlockExIDs;
			for(int i = 0; i < ids.Length; i++)
			{
				this.UnlockSub(ids[i]);
			}
		}

		// 大スロットと小スロットのクリアを行う場合に使用する
		public void ClearAll()
		{
			// The chapter is cleared first, then every sub scenario.
			this.Clear();
			this.ClearSubs();
		}

		public void UnlockAll()
		{
			// Unlocks the chapter and every sub scenario. Unlike Unlock, this does not mark the
			// chapter new by itself.
			this.IsUnlock = true;
			uint[] keys = this.m_Items.Keys.ToArray<uint>();
			for(int i = 0; i < this.m_Items.Count; i++)
			{
				m_Items[keys[i]].Unlock();
			}

		}

		public void UnClearAll()
		{
			// Clears the chapter flag and every sub scenario's clear flag. New flags are not
			// restored.
			this.IsClear = false;
			uint[] keys = this.m_Items.Keys.ToArray<uint>();
			for(int i = 0; i < this.m_Items.Count; i++)
			{
				m_Items[keys[i]].Clear(false);
			}
		}

		public void ClearSubs()
		{
			uint[] keys = this.m_Items.Keys.ToArray<uint>();
            for(int i = 0; i < m_Items.Count; i++)
            {
                // Keys are cast back to int for ClearSub.
                this.ClearSub((int)keys[i]);
            }
		}
		
		// 指定した小項目をクリアにして、アンロック条件になってるものはアンロックにする
		public void ClearSub(int id)
		{
			// Unknown IDs are ignored.
			if(m_Items.ContainsKey((uint)id))
			{
				this.m_Items[(uint)id].Clear();

                // サブシナリオを全部クリアしていたら
                bool isClear = true;
                 uint[] keys = this.m_Items.Keys.ToArray();
                for(int i = 0; i < this.m_Items.Count; i++)
                {
                    // もし、クリアしていない場合はだめ かつ、exは除く
                    if(!m_Items[keys[i]].IsClear && m_Items[keys[i]].BaseSubScenario.ViewType != Scenario.TYPE.EX)
                    {
                        isClear = false;
                        break;
                    }
                }

                // The last non-EX sub scenario to be cleared also clears the chapter.
                if (isClear)
                {
                    this.Clear();
                }

                // Sub scenarios listed in UnlockSubScenarioIDs are unlocked after every clear.
                uint[] unlocks = this.m_Items[(uint)id].BaseSubScenario.UnlockSubScenarioIDs;
                for (int i = 0; i < unlocks.Length; i++)
                {
                    this.UnlockSub(unlocks[i]);
                }
			}
		}

		// 旧シナリオから、新シナリオに変更する際に、statusの結果大項目、小項目へ返還する
		public void SetOldStatus(int status) 
		{
			switch (status) 
			{
			case 0:
				//　開けていない開いているが1項目もクリアしていないものは
                m_IsUnlock = false;
                break;
			case 1:
				// オールクリアではなくて、進行中のもの
                m_IsUnlock = true;
                SetUnlockItemAt(0, true);
                break;
			case 2:
				// オールクリアしているもの
                m_IsUnlock = true;
                // Unlocks every sub scenario of the chapter.
                UnlockSubs();
                break;
            }
		}

		public PlayData.ScenarioData.SubScenarioData FindScenarioItem(uint id)
		{
            if (m_Items.ContainsKey(id))
            {
                return m_Items[id];
            }

            return null;
		}
		#endregion

		/// <summary>
		/// Saved state for one sub scenario. The ID matches the master sub scenario ID.
		/// </summary>
		public class SubScenarioData
		{
			// 開放判定は上位でダイレクトでやると、上位クラスへの依存が強まるため、こちらのクラスでやる場合はメソッドを介す
			private int m_ID = 0;								// ID
			private Scenario.SubScenario m_BaseSubScenario;		// 読み込んだシナリオ
			private bool m_IsClear = false;						// クリアしたか ストーリー進行可能かどうか
			private bool m_IsUnlock = false;					// 開放されているか
            private bool m_IsNew = false;						// 新しく出現した
			// 大スロットを示すクラス
			private ScenarioData m_ParentScenario;
			public SubScenarioData(Scenario.SubScenario item)
			{
				m_BaseSubScenario = item;
				// A null master leaves ID 0 and locked.
				if(item != null)
				{
                    m_ID = item.ID;
                    m_IsUnlock = false;
                    if (m_BaseSubScenario.DefaultUnlock)
                    {
                        this.Unlock();
                    }
				}
			}

            public int ID
            {
                get
                {
                    return m_ID;
                }
                set
                {
                    m_ID = value;
                }
            }

            public Scenario.SubScenario BaseSubScenario
			{
				get
				{
					return m_BaseSubScenario;
				}
			}

            public bool IsClear
			{
				get
				{
					return m_IsClear;
				}
			}

			public bool IsUnlock
			{
				 get 
				{
					return m_IsUnlock;
				}
			}

            public bool IsNew
            {
                get
                {
                    return m_IsNew;
                }
            }

			public PlayData.ScenarioData ParentScenario
			{
				get
				{
					return m_ParentScenario;
				}
				set
				{
					m_ParentScenario = value;
				}
			}

			// アンロック切替
			public void Unlock(bool unlock = true)
			{
                // Marks the sub scenario new only on a locked to unlocked change.
                if (!m_IsUnlock && unlock)
                {
                    m_IsNew = true;
                }
				m_IsUnlock = unlock;
			}

			public void Clear(bool clear = true)
			{
				// Clearing removes the new flag. Un-clearing leaves it as it is.
				if(clear)
				{
					m_IsNew = false;
				}
				m_IsClear = clear;
			}

            public void New(bool isNew = true)
            {
                // Cleared sub scenarios can never be new.
                if (m_IsClear)
                {// クリアしているものは、NEW出来ない
                    m_IsNew = false;
                }
                else
                {
                    m_IsNew = isNew;
                }
            }
		}

	}

	#endregion


	#region ユニット情報

    /// <summary>
    /// One owned unit. Stats are the master values plus strengthening, plus equipment and skills.
    /// </summary>
    public class UnitData
    {
        /// <summary>
        /// The EquipIDs array always has this length. The equipment list length follows the
        /// master's EquipSlotCount.
        /// </summary>
        public const int MAX_EQUIP = 4;

		private Unit m_BaseUnit = null;					// ベースのユニット
        private PlayData.UnitTeam m_Team = null;        // もし、チームに入っている場合は、チームを参照する
        private uint m_UniqueID = 0;                    // ユニークＩＤ
        private uint m_UnitID = 0;                      // ユニットＩＤ
        private string m_Status;                        // ステータス
        private System.DateTime m_GetDate;              // 所持開始
        private int m_Lv = 0;                           // Lv
		private ulong m_Exp = 0;                        // 経験値
		private ulong m_NextLvExp = 0;			      // 次のLvまでの経験値
		private ulong m_NowLvStartExp = 0;				// 現在のレベルでのスタート経験値  ゲージの割合計算に使用
        private int m_Stamina = 0;                      // スタミナ
        private int m_HP = 0;                           // 現在体力
        private int m_MaxHP = 0;                        // 最大体力
        private int m_DEF = 0;                          // 強化防御
        private int m_STR = 0;                          // 強化STR
        private int m_DEX = 0;                          // 強化DEX
        private int m_SPD = 0;                          // 強化SPD
        private int m_LUC = 0;                          // 強化LUC
        /// <summary>
        /// Holds owned equipment IDs by slot, with 0 for an empty slot. The unit file saves this
        /// array.
        /// </summary>
        private uint[] m_EquipIDs = new uint[MAX_EQUIP];                // 装備のID達(装備のＩＤを入れてインスタンス化)
        private List<PlayData.EquipData> m_Equips = new List<PlayData.EquipData>();    // 取得した装備データ　//nullなら装備なし
        private List<Skill> m_Skills = new List<Skill>();               // 装備のスキルを格納
        private SpecialSkill m_SpecialSkill = null;     // 必登場スキル
        private int m_MaxSkillTurn = 0;                 // スキル発動に必要なターン数　必殺技
        private int m_SkillTurn = 0;                    // 発動ターン数 必殺技
        private bool m_IsLock = false;                  // ロックされているかどうか

        
        public UnitData(Unit baseUnit)
        {
            m_BaseUnit = baseUnit;
			// baseUnit must not be null.
			m_UnitID = baseUnit.ID;
			m_Lv = 1;
            m_GetDate = System.DateTime.Now;            // 取得時間を記載
            // Pads the equipment list with nulls up to EquipSlotCount, so slot indexes are valid.
            this.SettingEquipCount();
        }

		public Unit BaseUnit
		{
			get
			{
				return m_BaseUnit;
			}
		}

		public uint UniqueID
        {
            get
            {
                return m_UniqueID;
            }
            set
            {
                m_UniqueID = value;
            }
        }

		public uint UnitID
        {
            get
            {
                return m_UnitID;
            }
            set
            {
                m_UnitID = value;
            }
        }

        public string Status
        {
            get
            {
                return m_Status;
            }
            set
            {
                m_Status = value;
            }
        }

        public System.DateTime GetDate
        {
            get
            {
                return m_GetDate;
            }
            set
            {
                m_GetDate = value;
            }
        }

        public int Lv
        {
            get
            {
                return m_Lv;
            }
            set
            {
                m_Lv = value;
            }
        }

		public ulong Exp
		{
			get
			{
				return m_Exp;
			}
			set
			{
				m_Exp = value;
			}
		}

		public ulong NextLvExp
        {
            get
            {
                return m_NextLvExp;
            }
            set
            {
                m_NextLvExp = value;
            }
        }

		public ulong NowLvStartExp
		{
			get
			{
				return m_NowLvStartExp;
			}
			set
			{
				m_NowLvStartExp = value;
			}
		}

        public int Stamina
        {
            get
            {
                return m_Stamina;
            }
            set
            {
                m_Stamina = value;
            }
        }

        public int HP
        {
            get
            {
                return m_HP;
            }
            set
            {
                m_HP = value;
                // HP never goes below 0.
                m_HP = m_HP < 0 ? 0 : m_HP;
            }
        }

		public int MaxHP
		{
			get
			{
				// Reading gives the total of master, strengthening, equipment and skills. Writing
				// sets only the strengthening part.
				return this.GetMaxHP(true);
			}
			set
			{
				m_MaxHP = value;
			}
		}

		/// <summary>
		/// Same asymmetry as MaxHP: the getter returns the full total, the setter writes only
		/// strengthening.
		/// </summary>
		public int DEF
		{
			get
			{
				return this.GetDEF(true);
			}
			set
			{
				m_DEF = value;
			}
		}

		public int STR
		{
			get
			{
				return this.GetSTR(true);
			}
			set
			{
				m_STR = value;
			}
		}

		public int DEX
		{
			get
			{
				return this.GetDEX(true);
			}
			set
			{
				m_DEX = value;
			}
		}

		public int SPD
		{
			get
			{
				return this.GetSPD(true);
			}
			set
			{
				m_SPD = value;
			}
		}

		public int LUC
		{
			get
			{
				// The getter includes equipment and skills. The setter writes only the
				// strengthening part.
				return this.GetLUC();
			}
			set
			{
				m_LUC = value;
			}
		}

		public float Critical
		{
			get
			{
				return this.GetCritical();
			}
		}

		public uint[] EquipIDs
		{
			get
			{
				return m_EquipIDs;
			}
		}

		public PlayData.EquipData[] Equips
		{
			get
			{
				return m_Equips.ToArray();
			}
		}

		public PlayData.EquipData MainEquip
		{
			get
			{
				if(0 < m_Equips.Count)
				{
					return m_Equips[0];
				}
				return null;
			}
		}

		public PlayData.EquipData[] SubEquips
		{
			get
			{
				if(1 < m_Equips.Count)
				{
					int length = m_Equips.Count - 1;
					if(length <= 0)
					{
						return null;
					}
					
					PlayData.EquipData[] ids = new PlayData.EquipData[length];
					for(int i = 0; i < ids.Length; i++)
					{
						ids[i] = m_Equips[i+1];
					}

					return ids;
				}

				return null;
			}
		}

		public Skill[] Skills
		{
			get
			{
				return m_Skills.ToArray();
			}
		}

		public SpecialSkill SpecialSkill
		{
			get
			{
				return m_SpecialSkill;
			}
			set
			{
				m_SpecialSkill = value;
				if(m_SpecialSkill != null)
				{
					m_MaxSkillTurn = m_SpecialSkill.ChageTurn;
				}
				else
				{
					m_MaxSkillTurn = 0;
				}
			}
		}

		public int MaxSkillTurn
		{
			get
			{
				return m_MaxSkillTurn;
			}
		}

		public int SkillTurn
		{
			get
			{
				return m_SkillTurn;
			}
			set
			{
				m_SkillTurn = value;
			}
		}

		public bool IsLock
		{
			get
			{
				return m_IsLock;
			}
			set
			{
				m_IsLock = value;
			}
		}

        public ulong SameAfterExp 
        {
            get
            {
                // Exp left until the next level, and 0 once exp has passed it.
                if (m_NextLvExp < m_Exp)
                {
                    return 0;
                }
                return m_NextLvExp - m_Exp;
            }
        }

		public float ProgressSameAfterExp
		{
			get
			{
				// Share of the current level already earned. With a start of 100, next level 200
				// and exp 150, this is 0.5.
				ulong baseVal = m_NextLvExp - m_NowLvStartExp;
				float result = (float)((double)(baseVal - this.SameAfterExp) / (double)baseVal);
				return result;
			}
		}

		// ステータスを０にする
		public void StatusZero()
		{
			m_HP = 0;
			m_DEF = 0;
			m_STR = 0;
			m_DEX = 0;
			m_SPD = 0;
			m_LUC = 0;
		}


		#region ステータスコピー
		// ステータス（コピー元のユニットがトレーニング用のユニットとして利用されてるな
		// 状態保存はしない。ユニット消えて事故るなしな。
		public void CopyData(PlayData.UnitData from)
		{
			// Copies level, strengthening and exp, but not equipment.
			m_Lv = from.Lv;
			this.CopyStatus(from);
			this.CopyExp(from);
		}

		public void CopyStatus(PlayData.UnitData from)
		{
			this.m_MaxHP = from.GetStengtheningMaxHP();
			m_DEF = from.GetStengtheningDEF();
			m_STR = from.GetStengtheningSTR();
			m_DEX = from.GetStengtheningDEX();
			m_SPD = from.GetStengtheningSPD();
			m_LUC = from.GetStengtheningLUC();
		}

		public void CopyExp(PlayData.UnitData from)
		{
			this.m_Exp = from.Exp;
			m_NextLvExp = from.NextLvExp;
			m_NowLvStartExp = from.NowLvStartExp;
		}

		/// <summary>
		/// 装備をコピー
		/// </summary>
		/// <param name="from">From.</param>
		public void CopyEquip(PlayData.UnitData from)
		{
			this.SettingEquipCount();
			for(int i = 0; i < from.Equips.Length; i++)
			{
				// Equipment whose master level is above this unit's level is not attached and is
				// released to no owner.
				if (from.Equips[i] == null || from.Equips[i].BaseEquip.Lv <= this.Lv) 
				{
					// SetEquipAt makes this unit the owner of the shared EquipData.
					this.SetEquipAt(i, from.Equips[i]);
					
				}
				else 
				{ // 装備できないレベルの場合
					PlayData.EquipData data = from.Equips[i];
					// The released equipment's owner is cleared and the equipment file saved.
					data.EquipUnitUniqueID = 0;
					App.Instance.PlayData.UpdateUserEquipData(data, true);
				}
			}
		}
		#endregion

		#region インスタンス更新

		// チームの値を復帰に使用する
		public void Refresh()
		{
			// Restores HP to the full computed maximum and resets the special skill turn counter.
			this.HP = this.MaxHP;
			this.SkillTurn = 0;
		}


		public void ClearEquip()
		{
			m_Equips.Clear();
		}

        public void AddEquip(PlayData.EquipData equipData)
        {
            // Appends only while below both EquipSlotCount and MAX_EQUIP. Anything beyond that is
            // ignored.
            if (m_Equips.Count < m_BaseUnit.EquipSlotCount && m_Equips.Count < MAX_EQUIP)
            {
                if (equipData != null)
                {
                    equipData.EquipUnitUniqueID = m_UniqueID;
                }
                m_Equips.Add(equipData);
            }
        }

        // インデックスの番号は以下に依存
        // 0 : ウェポン
        // 1 : ドレス
        // 2 : カレント
        // 3 ; カンプ
        public void SetEquipAt(int index, PlayData.EquipData equipData)
        {
            // Slots at or beyond EquipSlotCount are ignored.
            if (index < 0 || m_BaseUnit.EquipSlotCount <= index)
            {
                return;
            }

            // 存在した場合、ユニークＩＤがなくなる
            if (m_Equips[index] != null)
            {
                // The equipment being replaced loses its owner and the equipment file is saved.
                m_Equips[index].EquipUnitUniqueID = 0;
				App.Instance.PlayData.UpdateUserEquipData(m_Equips[index], true);
            }

            // 装備データを挿入
            m_Equips[index] = equipData;
            if (m_Equips[index] != null)
            {
                // EquipIDs and the owner ID are kept in step with the slot.
                m_EquipIDs[index] = equipData.ID;
                m_Equips[index].EquipUnitUniqueID = m_UniqueID;
            }
            else 
            {
                m_EquipIDs[index] = 0;
            }

            // スキル等の更新
            // スキルクリア
            m_Skills.Clear();
            // Skills are rebuilt from every filled slot. The special skill comes only from slot 0.
            for (int i = 0; i < m_Equips.Count; i++)
            {
                if (m_Equips[i] == null)
                {
                    continue;
                }

                if (i == 0)
                {
					m_SpecialSkill = m_Equips[i].BaseEquip.SpecialSkill;
					if (m_SpecialSkill != null)
                    {
                        m_MaxSkillTurn = m_SpecialSkill.ChageTurn;
                    }
                }

                if (m_Equips[i].BaseEquip.Skill != null)
                {
					m_Skills.Add(m_Equips[i].BaseEquip.Skill);
                }
            }
        }

		// 指定した装備を排除する
		public void ExclusionEquip(PlayData.EquipData equip)
		{
			// Matches by reference. Equipment that is not equipped is ignored.
			int index = m_Equips.IndexOf(equip);
			if(index != -1)
			{
				equip.EquipUnitUniqueID = 0;
				m_Equips[index] = null;
				m_EquipIDs[index] = 0;
			}
		}

		public int EquipExitsCount()
		{
			int existCount = 0;
			for(int i = 0; i < m_Equips.Count; i++)
			{
				if(m_Equips[i] != null)
				{
					existCount++;
				}
			}
			return existCount;
		}

		public bool IsEquipFull()
		{
			// 配列としてあり得ないもの
			if (m_BaseUnit != null && m_Equips.Count < (int)m_BaseUnit.EquipSlotCount)
			{
				// A list shorter than the slot count counts as not full.
				return false;
			}

            for(int i = 0; i < m_Equips.Count; i++)
            {
                if (m_Equips[i] == null)
                {
                    return false;
                }
            }

            return true;
		}

		// 装備は４スロットのスペースを持っている
		// 使用できない数は、nullで値を入れていく
		public void SettingEquipCount()
		{
			if (m_BaseUnit == null)
			{
				return;
			}

			// Pads with nulls up to EquipSlotCount. A list that is already longer is left as it
			// is.
			if (m_Equips.Count < m_BaseUnit.EquipSlotCount)
			{
				while(m_Equips.Count < m_BaseUnit.EquipSlotCount) 
				{
					m_Equips.Add(null);
				} 
			}
		}

		#endregion

		#region ステータス取得系
		// ステータス系のステ振りと取得（インスタンス化されてインスタンスごとの内容に該当する）
		// アクセサーのGETのような役割では
		// ステ振り内容だけをnotメソッドで取得可能
		public int GetStengtheningMaxHP()
		{
			return m_MaxHP;
		}

		public int GetStengtheningDEF()
		{
			return m_DEF;
		}

		public int GetStengtheningSTR()
		{
			return m_STR;
		}

		public int GetStengtheningDEX()
		{
			return m_DEX;
		}
		
		public int GetStengtheningSPD()
		{
			return m_SPD;
		}
		
		public int GetStengtheningLUC()
		{
			return m_LUC;
		}

		// --保存用データ
		// ベースステータスからステ振りを算出するのに利用 read
		public void SetStengtheingMaxHP(int hp)
		{
			m_MaxHP = hp;
		}

		// ベースステータスからステ振りを算出するのに利用 read
		public void SetStengtheingDEF(int def)
		{
			m_DEF = def;
		}

		// ベースステータスからステ振りを算出するのに利用 read
		public void SetStengtheingSTR(int str)
		{
			m_STR = str;
		}

		// ベースステータスからステ振りを算出するのに利用 read
		public void SetStengtheingDEX(int dex)
		{
			m_DEX = dex;
		}

		// ベースステータスからステ振りを算出するのに利用 read
		public void SetStengtheingSPD(int spd)
		{
			m_SPD = spd;
		}

		// ベースステータスからステ振りを算出するのに利用 read
		public void SetStengtheingLUC(int luc)
		{
			m_LUC = luc;
		}

		public int GetMaxHP(bool unit = true, bool equip = true, bool skill = true)
		{
			if (m_BaseUnit == null)
			{
				return 0;
			}

			// ユニット
			// ユニット、装備、スキルを加算
			int result = 0;
			// Master HP plus strengthening is the base before equipment and skills.
			result = m_MaxHP + m_BaseUnit.HP;

			// 装備のステータスを選択しない時もあるので、そのためにif文を入れておく
			if (equip) 
			{
				result += this.GetEquipHP();
			}

			// スキルの値も入れておく
			if (skill) 
			{
				float skillValue = 0;
                for (int i = 0; i < m_Skills.Count; i++)
                {
                    if (m_Skills[i] == null)
                    {
                        continue;
                    }
                    // Each skill multiplier adds its gain over the same pre-skill base, so gains
                    // add up rather than compound. On a base of 100, multipliers of 1.2 and 1.1
                    // add 30, giving 130.
                    skillValue += m_Skills[i].HP * result - result;
                }
                // A negative total gain is dropped, so skills never lower a stat.
                skillValue = skillValue < 0 ? 0 : skillValue;
				result += (int)skillValue;
			}

			return result;
		}

		public int GetDEF(bool equip = true, bool skill = true)
		{
			if (m_BaseUnit == null)
			{
				return 0;
			}

			int result = 0;
			result = m_DEF + m_BaseUnit.DEF;

			if (equip)
			{
				result += this.GetEquipDEF();
			}
			
			if (skill)
			{
				float skillValue = 0;
                for (int i = 0; i < m_Skills.Count; i++)
                {
                    if (m_Skills[i] == null)
                    {
                        continue;
                    }
					skillValue += m_Skills[i].DEF * result - result;
                }

				skillValue = skillValue < 0 ? 0 : skillValue;
				result += (int)skillValue;
			}

			return result;
		}

		public int GetSTR(bool equip = true, bool skill = true)
		{

			if (m_BaseUnit == null)
			{
				return 0;
			}

			int result = 0;
			result = m_STR + m_BaseUnit.STR;
			
			if (equip)
			{
				result += this.GetEquipSTR();
			}

            if (skill)
            {
                float skillValue = 0;
                for (int i = 0; i < m_Skills.Count; i++)
                {
                    if (m_Skills[i] == null)
                    {
                        continue;
                    }

                    skillValue += m_Skills[i].STR * result - result;
                }

				skillValue = skillValue < 0 ? 0 : skillValue;
                result += (int)skillValue;
            }

			return result;
		}

		public int GetDEX(bool equip = true, bool skill = true)
		{

			if (m_BaseUnit == null)
			{
				return 0;
			}

			int result = 0;
			result = m_DEX + m_BaseUnit.DEX;
			
			if (equip)
			{
				result += this.GetEquipDEX();
			}
			
			if (skill)
			{
                float skillValue = 0;
                for (int i = 0; i < m_Skills.Count; i++)
                {
                    if (m_Skills[i] == null)
                    {
                        continue;
                    }

					skillValue += m_Skills[i].DEX * result - result;
                }

				skillValue = skillValue < 0 ? 0 : skillValue;
                result += (int)skillValue;
			}

			return result;
		}

		public int GetSPD(bool equip = true, bool skill = true)
		{

			if (m_BaseUnit == null)
			{
				return 0;
			}

			int result = 0;
			result = m_SPD + m_BaseUnit.SPD;
			
			if (equip)
			{
				result += this.GetEquipSPD();
			}
			
			if (skill)
			{
                float skillValue = 0;
                for (int i = 0; i < m_Skills.Count; i++)
                {
                    if (m_Skills[i] == null)
                    {
                        continue;
                    }

					skillValue += m_Skills[i].SPD * result - result;
                }

				skillValue = skillValue < 0 ? 0 : skillValue;
				result += (int)skillValue;
			}

			return result;
		}

		public int GetLUC(bool equip = true, bool skill = true)
		{
			if (m_BaseUnit == null)
			{
				return 0;
			}

			// Same rule as the other stats: base plus strengthening, then equipment, then
			// non-negative skill gains.
			int result = m_LUC + m_BaseUnit.LUC;
			
			if (equip)
			{
				result += this.GetEquipLUC();
			}
			
			if (skill)
			{
                float skillValue = 0;
                for (int i = 0; i < m_Skills.Count; i++)
                {
                    if (m_Skills[i] == null)
                    {
                        continue;
                    }

					skillValue += m_Skills[i].LUC * result - result;
                }

				skillValue = skillValue < 0 ? 0 : skillValue;
                result += (int)skillValue;
			}

			return result;
		}

		public float GetCritical()
		{
			// Critical is the plain sum of each skill's Critical value.
			float result = 0f;

            for (int i = 0; i < m_Skills.Count; i++)
            {
                if (m_Skills[i] == null)
                {
                    continue;
                }
				result += m_Skills[i].Critical;
            }

			return result;
		}

        #region スキルに入ってる装備のステータス合計
        
        public int GetEquipHP()
        {
            int result = 0;
            for (int i = 0; i < m_Equips.Count; i++)
            {
                if (m_Equips[i] != null)
                {
                    result += m_Equips[i].HP;
                }
            }

            return result;
        }

        public int GetEquipDEF()
        {
            int result = 0;
            for (int i = 0; i < m_Equips.Count; i++)
            {
				if(m_Equips[i] != null)
				{
					result += m_Equips[i].DEF;
				}
            }
            
            return result;
        }

        public int GetEquipSTR()
        {
            int result = 0;
            for (int i = 0; i < m_Equips.Count; i++)
            {
                if (m_Equips[i] != null)
                {
                    result += m_Equips[i].STR;
                }
            }
            
            return result;
        }

        public int GetEquipDEX()
        {
            int result = 0;
            for (int i = 0; i < m_Equips.Count; i++)
            {
                if (m_Equips[i] != null)
                {
                    result += m_Equips[i].DEX;
                }
            }
            
            return result;
        }

        public int GetEquipSPD()
        {
            int result = 0;
            for (int i = 0; i < m_Equips.Count; i++)
            {
                if (m_Equips[i] != null)
                {
                    result += m_Equips[i].SPD;
                }
            }
            
            return result;
        }

        public int GetEquipLUC()
        {
            int result = 0;
            for (int i = 0; i < m_Equips.Count; i++)
            {
                if (m_Equips[i] != null)
                {
                    result += m_Equips[i].LUC;
                }
            }
            
            return result;
        }
	#endregion
        #endregion

		#region 経験値
		// 経験値を追加
		// もし経験値がMAXを超えて、レベル限界でない場合、余りの経験値を算出する
		public ulong AddExpAndReturn(ulong exp)
		{
			m_Exp += exp;
			// The threshold is the table exp for the next level of this unit's ExpTableID,
			// compared with total exp.
			ulong nextLvExp = App.Instance.UnitExpTable.GetExp(m_BaseUnit.ExpTableID, m_Lv + 1);
			
			// Units stop at level 99. Exp beyond that stays in the total.
			if (nextLvExp <= m_Exp && m_Lv + 1 <= 99)
			{
				m_Lv++;
				ulong differ = m_Exp - nextLvExp;
				// The total is pinned to the threshold and the excess returned for the next pass.
				// With a threshold of 300, a total of 340 gives 40 back.
				m_Exp = nextLvExp;
				// Both gauge ends move to the new level.
				m_NextLvExp = App.Instance.UnitExpTable.GetExp(m_BaseUnit.ExpTableID, m_Lv + 1);	// 指定したユニットタイプのレベルに応じた経験値を入力
				m_NowLvStartExp = App.Instance.UnitExpTable.GetExp(m_BaseUnit.ExpTableID, m_Lv);	// 指定したユニットタイプのレベルに応じた経験値を入力
				return differ;
			}
			
			m_NextLvExp = nextLvExp;
			
			return 0;
		}

		/// <summary>
		/// 経験値追加
		/// </summary>
		/// <param name="exp">Exp.</param>
		public void AddExp(ulong exp)
		{
			ulong addExp = exp;
			bool isAddExp = true;
			// Loops until no excess is returned. Each pass raises the level by at most one.
			while (isAddExp)
			{
				addExp = AddExpAndReturn(addExp);
				if (addExp == 0)
				{
					isAddExp = false;
				}
			}
			// Refreshes the next-level exp for the final level.
			m_NextLvExp = App.Instance.UnitExpTable.GetExp(m_BaseUnit.ExpTableID, m_Lv + 1);
		}

		#endregion
    }
	
	// チーム情報を格納しているクラス
	public class UnitTeam
	{
		// ユニットデータ群はindexとidが等しいものを保管する配列、nullの場合が存在する
		private uint m_ID = 0;												// ID
		private string m_Name = null;                       // チーム名
		private Define.TEAM_TYPE m_TeamType = 0;							// チームタイプ
		private Define.JOB_STATE m_Status = 0;								// ステータス ジョブ関連の状態
		private bool m_IsSelect = false;									// 選択しているか
		private List<PlayData.UnitData> m_Units = new List<PlayData.UnitData>();	// UnitDataで所持するユニット
		/// <summary>
		/// Every team has exactly this many slots. Empty slots hold null.
		/// </summary>
		public const int UNIT_MAX = 4;

		/// <summary>
		/// A team made with this constructor has TeamType 0 until it is set.
		/// </summary>
		public UnitTeam()
		{
			m_Name = null;
            this.SettingUnitCount();
		}

		public UnitTeam(Define.TEAM_TYPE type)
		{
			m_TeamType = type;
            this.SettingUnitCount();
		}

		/// <summary>
		/// IDプロパティ
		/// </summary>
		public uint ID
		{
			get 
			{
				return m_ID;
			}
			set 
			{
				m_ID = value;
			}
		}

		public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

		public bool IsSelect
		{
			get
			{
				return m_IsSelect;
			}
			set
			{
				m_IsSelect = value;
			}
		}

		public Define.TEAM_TYPE TeamType
		{
			get
			{
				return m_TeamType;
			}
			set
			{
				m_TeamType = value;
			}
		}

		public Define.JOB_STATE Status
		{
			get
			{
				return m_Status;
			}
			set
			{
				m_Status = value;
			}
		}
		
		public PlayData.UnitData[] Units
		{
			get
			{
				// A copy in slot order, including null slots.
				return m_Units.ToArray();
			}
		}

		public PlayData.UnitData FirestUnit
		{
			get
			{
				// Returns the first slot holding a unit with master data, or null.
				for(int i = 0; i < m_Units.Count; i++)
				{
					if(m_Units[i] != null && m_Units[i].BaseUnit != null)
					{
						return m_Units[i];
					}
				}
				return null;
			}
		}

		// 配列に入っているユニットの数を取得します
		public int ExistUnitCount
		{
			get
			{
				int length = 0;
				for(int i = 0; i < m_Units.Count; i++)
				{
					if(m_Units[i] != null)
					{
						length++;
					}
				}
				return length;
			}
		}
		
		// ユニットは４スロットのスペースを持っている
		// 使用できない数は、nullで値を入れていく
		private void SettingUnitCount()
		{
			// Pads with nulls up to four slots.
			if (m_Units.Count < UNIT_MAX)
			{
				while(m_Units.Count < UNIT_MAX) 
				{
					m_Units.Add(null);
				} 
			}
		}

		// ユニットの設定し直し
		public void TeamUnitRefresh()
		{
			for(int i = 0; i < m_Units.Count; i++)
			{
				if(m_Units[i] != null)
				{
					m_Units[i].Refresh();
				}
			}
		}

		public PlayData.UnitData GetUnit(int index)
		{
			if(index >= 0 && index < m_Units.Count)
			{
				return m_Units[index];
			}

			return null;
		}
		
		public void SetUnitAt(int index, PlayData.UnitData data, PlayData playData)
		{
			// Indexes outside 0 to 3 are ignored.
			if (index < 0 || UNIT_MAX <= index)
			{
				return;
			}
			
			// For an operation team, the unit is removed from every expedition team, but other
			// operation teams are not searched. One unit can therefore sit in several operation
			// teams.
			if (this.TeamType == Define.TEAM_TYPE.OPERATION) 
			{
				// 搜査チームに入れる場合
				// ①遠征配列を検索し指定したユニットが存在するかどうか
				// ②もし存在していたらnullに入れ替え
				// ③入れ替え完了後に、ユニットのセーブデータをだけ変更する（チームは呼んだ先で行う方が２進行のため

				// ①
				if(data != null)
				{
					// Clears matching slots directly in the other teams' lists, found by
					// reference.
					PlayData.UnitTeam[] keysExpedition = playData.ExpeditionTeams;
					for (int i = 0; i < keysExpedition.Length; i++) 
					{
						List<PlayData.UnitData> exUnits = keysExpedition[i].m_Units;
						for (int j = 0; j < exUnits.Count; j++) 
						{
							if (exUnits[j] == data)
							{
								exUnits[j] = null;
							}
						}
					}

					// 同じこのチームでかぶるユニットが存在するかを確認
					for (int i = 0; i < m_Units.Count; i++)
					{
						// Any unit in this team with the same profile is removed, including one
						// already in the target slot.
						if (m_Units[i] == null)
						{
							continue;
						}

						// もし同じ場所に同じユニットが入っていた場合は、外す
						if (m_Units[i].BaseUnit.ProfileID == data.BaseUnit.ProfileID)
						{
							m_Units[i] = null;
						}
					}
				}

				// ②
				m_Units[index] = data;
				// Only a non-null unit is stored back to PlayData.
				if(m_Units[index] != null)
				{
					playData.UpdateUnitData(m_Units[index]);
				}
			}
			else 
			{ 
				// 遠征チームに入れる場合
				// ①搜査チームを検索し指定したユニットが存在するかどうか
				// ②もし存在していたらnullに入れ替え
				// ③入れ替え完了後に、ユニットのセーブデータをだけ変更する（チームは呼んだ先で行う方が２進行のため
                if (data != null)
                {

					// 遠征検証
					PlayData.UnitTeam[] keysExpedition = playData.ExpeditionTeams;
					// For an expedition team, the unit is removed from every expedition team and
					// every operation team first.
					for (int i = 0; i < keysExpedition.Length; i++) 
					{
						List<PlayData.UnitData> exUnits = keysExpedition[i].m_Units;
						for (int j = 0; j < exUnits.Count; j++) 
						{
							if (exUnits[j] == data)
							{
								exUnits[j] = null;
							}
						}
					}

					// Operation teams are searched through a copied array, but each team's slot
					// list is edited directly.
					PlayData.UnitTeam[] keysSearch = playData.Team;
					for (int j = 0; j < keysSearch.Length; j++) 
					{
						List<PlayData.UnitData> exUnits = keysSearch[j].m_Units;
						for (int i = 0; i < exUnits.Count; i++) 
						{
							if (exUnits[i] == data)
							{
								exUnits[i] = null;
							}
						}
					}
                    

					// Any unit with the same profile in this team is removed too.
					for(int i = 0; i < m_Units.Count; i++)
					{
						if(m_Units[i] != null && m_Units[i].BaseUnit.ProfileID == data.BaseUnit.ProfileID)
						{
							m_Units[i] = null;
						}
					}
                }

                // ②
                m_Units[index] = data;
                // A null unit is ignored by UpdateUnitData.
                playData.UpdateUnitData(m_Units[index]);
            }
		}

		// FirstUnit以外のデータを配列に詰めて取得
		// 遠征で一人派遣する時に使用する
		public PlayData.UnitData[] GetOtherThanFirstUnit()
		{
			// The result always has four slots.
			PlayData.UnitData[] datas = new PlayData.UnitData[4];
			bool isFind = true;
			for(int i = 0 ; i < datas.Length; i++)
			{
				if(i < m_Units.Count)
				{
					// The first unit is taken out of this team itself, and its position in the
					// result stays null. The other units keep their positions.
					if(m_Units[i] != null && isFind)
					{
						isFind = false;
						m_Units[i] = null;
					}
					else
					{
						datas[i] = m_Units[i]; 
					}
				}
			}
			return datas;
		}

		// ユニットのProfileIDを配列で返却する。
		public uint[] GetUnitProfileIDs()
		{
			List<uint> ids = new List<uint>();
			for(int i = 0; i < m_Units.Count; i++)
			{
				if(m_Units[i] != null)
				{
                    ids.Add(m_Units[i].BaseUnit.ProfileID);
				}
			}
			return ids.ToArray();
		}

		// 指定したidのプロフィールがチーム内にいるかどうかを確認します
		// 判定しないidを入力することができます。判定しない場合はこの引数を変数をそのままにしてください。
		public bool IsExistUnitFromProfileID(uint id, uint exclutionID = 0)
		{
			// Checks profile IDs of filled slots. An ID equal to exclutionID never matches.
			uint[] ids = this.GetUnitProfileIDs();
			for(int i = 0; i < ids.Length; i++)
			{
				if(ids[i] == id && ids[i] != exclutionID)
				{
					return true;
				}
			}

			return false;
		}

		// 持っている人数を取得
		public int GetWhatNumberToHave(PlayData.UnitData unitData)
		{
			// Slot index found by reference, or -1 when the unit is not in the team.
			return m_Units.IndexOf(unitData);
		}

        //指定したユニットが存在しているかどうか
        public bool CheckMember(PlayData.UnitData unit)
        {
            if (unit == null)
            {
                return false;
            }

            for (int i = 0; i < m_Units.Count; i++)
            {
                // Matches the same UnitData object, not the same profile.
                if (m_Units[i] == unit)
                {
                    return true;
                }
            }

            return false;
        }

		// ProfileIDをもとにユニットを探します
		public bool CheckMemberByProfileID(PlayData.UnitData unit)
		{
			if(unit == null)
			{
				return false;
			}
			
			for(int i = 0; i < m_Units.Count; i++)
			{
				// Matches any unit sharing the profile, even a different owned copy.
				if(m_Units[i] != null && m_Units[i].BaseUnit.ProfileID == unit.BaseUnit.ProfileID)
				{
					return true;
				}
			}
			
			return false;
		}
	}
	#endregion
}
