/*
 * Shows the player's units as a scrolling icon grid and drives several flows from it, chosen by
 * the mode set through SetMode: browsing, team editing, power-up and material choice, evolution,
 * equipment and discarding. Refresh copies the units from PlayData and passes them to OnSortList.
 * OnSortList sorts them with one of the static comparisons, stores and saves the sort mode, and
 * calls Setup, whose coroutine adds or removes mode-specific entries and lays out the list view.
 * The list view then calls OnSwapListItemDelegate to fill its recycled items, hiding, locking or
 * marking each unit by mode and team membership. Clicks go through OnClickCharaIcon to other
 * windows or into the multi-select list, which the OK button passes on; SetTeamParameter must be
 * called before a list is built in the team modes, since its indices read the team arrays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitListWindow : SubWindow {

	/// <summary>
	/// Chooses the title, the buttons, which units are hidden or locked, and what a click does; it
	/// is set through SetMode and starts as SELECT.
	/// </summary>
	public enum MODE{
		LIST,
		SELECT,
		TEAM,
		TEAM_EX,
		MATERIAL,
		POWER_UP,
		EVOLUTION,
		SYNTHESIS,
		REMOVE,
		EQUIP,
	}

	/// <summary>
	/// Selects which of the OK and Clear buttons SetButtonSetting shows; OKAndClea shows both and
	/// NONE hides both.
	/// </summary>
	public enum BUTTON_SET{
		NONE,
		OK,
		OKAndClea,
	}
	
	public enum LockStatus
	{
		NONE,
		LOCKED,			//ロック済み
		EXPEDITION,		//遠征中
		OPERATION,
		SAME,			//チームメンバーと同じキャラ
		LACK_LEVEL,		//進化レベル不足
		LACK_MATERIAL,	//進化素材不足
	}



	/// <summary>
	/// Unit the list is built around, set by SetTargetUnit. It is left out of the list in MATERIAL,
	/// TEAM and TEAM_EX, and in the team modes whether it is set decides if a null entry goes
	/// first.
	/// </summary>
	PlayData.UnitData m_TargetUnit;
	
	/// <summary>
	/// Units in display order. In the team modes it may hold one null entry at index 0, which
	/// OnSortList removes before sorting because every comparison dereferences both arguments.
	/// </summary>
	List<PlayData.UnitData> m_Units = new List<PlayData.UnitData>();
	/// <summary>
	/// Units picked in MATERIAL or REMOVE mode, in pick order; each unit's position plus one is the
	/// number shown on its icon.
	/// </summary>
	List<PlayData.UnitData> m_SelectDatas = new List<PlayData.UnitData>();
	MODE			m_Mode				= MODE.SELECT;
	/// <summary>
	/// Index into PlayData.Team or ExpeditionTeams, and the slot within that team;
	/// OnSwapListItemDelegate reads them in the team modes and OnClickCharaIcon passes them to
	/// TeamSettingWindow.
	/// </summary>
	int				m_SelectTeamIndex;
	int				m_SelectTeamSlotIndex;


	#region Inspector variables

	[SerializeField]
	UILabel m_TitleLabel;
	
	[SerializeField]
	UILabel m_UnitCountLabel;	
	
	[SerializeField]
	UnitListItem m_ListItemMaster;
	
	[SerializeField]
	GameObject m_RemoveIcon;
	
	#endregion
	
	#region UnityObject
	
	[SerializeField]
	UnitListView m_UnitListView;
	
	[SerializeField]
	UIButton		m_OKButton;
	
	[SerializeField]
	UIButton		m_ClearButton;
	
	#endregion

	//otherInspector
	[SerializeField] UILabel				m_SortLabel;


	public UnitListWindow()
	{
	}

	
	
	// Callbacks
	
	
	protected override void OnEnable()
	{
		base.OnEnable();
		// Each time the window becomes active, the unit copy is rebuilt and re-sorted, so changes
		// made in other windows show up.
		Refresh();
	}
	
	
	
	public override void Refresh()
	{
		base.Refresh();
		
		// Clearing first keeps repeated refreshes from doubling the list. AddRange copies only
		// references, so sorting or inserting here leaves the order of PlayData.Units untouched.
		this.m_Units.Clear();
		this.m_Units.AddRange(App.Instance.PlayData.Units);

        // Reuses the stored sort mode; OnSortList then calls Setup(false), which keeps this
        // freshly sorted copy instead of reloading it unsorted.
        Define.UnitSortMode sort = App.Instance.PlayData.UnitSortMode;
        OnSortList(sort);
	}


    /// <summary>
    /// Which stat each icon shows. Each sort sets it so the sorted value is visible, except EXP,
    /// which leaves whatever the previous sort set.
    /// </summary>
    UnitListItem.VIEW_STATUS_TYPE m_ViewIconStatusType;

    /// <summary>
    /// Every comparison returns a difference whose sign orders the pair, negative putting a first.
    /// Equal primary keys fall back to ProfileID ascending and then BaseUnit.ID ascending, so
    /// copies of one character stay together. Units sharing a base unit tie on every key, and
    /// Array.Sort is not stable, so their relative order is not fixed.
    /// </summary>
    static System.Comparison<PlayData.UnitData> s_CompareByProfile = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // キャラIDで比較
        int result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    /// <summary>
    /// Lv ascending: a Lv 3 unit against a Lv 10 unit gives 3 - 10 = -7, so the Lv 3 unit comes
    /// first.
    /// </summary>
    static System.Comparison<PlayData.UnitData> s_CompareByLvAsc = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // Lv昇順で比較
        int result = (int)(a.Lv - b.Lv);
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    /// <summary>
    /// The operands are swapped for descending order: with a at Lv 3 and b at Lv 10 the result is
    /// 10 - 3 = 7, so the Lv 10 unit comes first.
    /// </summary>
    static System.Comparison<PlayData.UnitData> s_CompareByLvDes = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // Lv降順で比較
        int result = (int)(b.Lv - a.Lv);
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    /// <summary>
    /// Attribute, HP, the four stats, rarity and material EXP all subtract a's value from b's, so
    /// the largest value is listed first.
    /// </summary>
    static System.Comparison<PlayData.UnitData> s_CompareByAttribute = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // 属性で比較
        int result = (int)(b.BaseUnit.Attribute - a.BaseUnit.Attribute);
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    static System.Comparison<PlayData.UnitData> s_CompareByHP = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // HPで比較
        int result = (int)(b.GetMaxHP(true, false, false) - a.GetMaxHP(true, false, false));
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    /// <summary>
    /// DEF, STR, DEX, SPD and LUC call their getter with the same false, false arguments for both
    /// units, so only the units themselves differ in the comparison.
    /// </summary>
    static System.Comparison<PlayData.UnitData> s_CompareByDEF = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // DEFで比較
        int result = (int)(b.GetDEF(false, false) - a.GetDEF(false, false));
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    static System.Comparison<PlayData.UnitData> s_CompareBySTR = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // STRで比較
        int result = (int)(b.GetSTR(false, false) - a.GetSTR(false, false));
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    static System.Comparison<PlayData.UnitData> s_CompareByDEX = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // DEXで比較
        int result = (int)(b.GetDEX(false, false) - a.GetDEX(false, false));
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    static System.Comparison<PlayData.UnitData> s_CompareBySPD = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // SPDで比較
        int result = (int)(b.GetSPD(false, false) - a.GetSPD(false, false));
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    static System.Comparison<PlayData.UnitData> s_CompareByLUC = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // LUCで比較
        int result = (int)(b.GetLUC(false, false) - a.GetLUC(false, false));
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    static System.Comparison<PlayData.UnitData> s_CompareByRarity = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // レア度で比較
        int result = (int)(b.BaseUnit.Rarity - a.BaseUnit.Rarity);
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    static System.Comparison<PlayData.UnitData> s_CompareByGetDate = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // 取得日時で比較
        int result = (a.GetDate < b.GetDate) ? -1 : (a.GetDate == b.GetDate) ? 0 : 1;
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    static System.Comparison<PlayData.UnitData> s_CompareByExp = delegate(PlayData.UnitData a, PlayData.UnitData b)
    {
        // 素材経験値で比較
        int result = (int)(b.BaseUnit.MaterialExp - a.BaseUnit.MaterialExp);
        if (result == 0)
            result = (int)(a.BaseUnit.ProfileID - b.BaseUnit.ProfileID);
        if (result == 0)
            result = (int)(a.BaseUnit.ID - b.BaseUnit.ID);
        return result;
    };
    
    protected override void OnShowed()
    {
        base.OnShowed();

        // For evolution or power-up, the matching tutorial opens when PlayData marks it as not yet
        // watched. The tutorial window is shown before TutorialSetup receives its data.
        if (m_Mode == MODE.EVOLUTION)
        {
            TutorialData.TutorialListData data = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.UNIT_EVOLUTION);
            if (data.isWatch == false)
            {
                TutorialWindow win = Window.FindWindow<TutorialWindow>();
                win.Show();
                win.TutorialSetup(data);
            }
        }
        else if (m_Mode == MODE.POWER_UP)
        {
            TutorialData.TutorialListData data = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.UNIT_POWERUP);
            if (data.isWatch == false)
            {
                TutorialWindow win = Window.FindWindow<TutorialWindow>();
                win.Show();
                win.TutorialSetup(data);
            }
        }
    }


	/// <summary>
	/// モード設定
	/// </summary>
	public void SetMode(MODE mode)
	{
		// Only the title and buttons change here; the unit list changes on the next Setup, which
		// reads m_Mode.
		this.m_Mode = mode;

		// Both buttons are hidden first, so only MATERIAL and REMOVE turn them back on.
		// BUTTON_SET.OK alone would leave a Clear button showing from REMOVE.
		SetButtonSetting( BUTTON_SET.NONE );	

		if( m_Mode == MODE.LIST)
		{
			m_TitleLabel.text = "ユニットBOX";
		}
		else if( m_Mode == MODE.SELECT )
		{
			m_TitleLabel.text = "ユニット選択";
		}
		else if( m_Mode == MODE.TEAM || m_Mode == MODE.TEAM_EX )
		{
			m_TitleLabel.text = "ユニット選択";
		}
		else if( m_Mode == MODE.POWER_UP )
		{
			m_TitleLabel.text = "ユニット強化";
		}
		else if( m_Mode == MODE.SYNTHESIS )
		{
			m_TitleLabel.text = "合成";
		}
		else if( m_Mode == MODE.MATERIAL )
		{
			m_TitleLabel.text = "素材選択";
			SetButtonSetting( BUTTON_SET.OK );	
		}
		else if( m_Mode == MODE.EVOLUTION )
		{
			m_TitleLabel.text = "ユニット進化";
		}
		else if( m_Mode == MODE.REMOVE )
		{
			m_TitleLabel.text = "ユニット破棄";
			SetButtonSetting( BUTTON_SET.OKAndClea );	
		}
		else if( m_Mode == MODE.EQUIP)
		{
			m_TitleLabel.text = "ユニット装備";
		}
	}
	
	
	/// <summary>
	/// キャラクター一覧更新
	/// </summary>
	public void Setup(bool allUnit = true)
	{
		// The coroutine starts only while this object is active, since Unity cannot run coroutines
		// on an inactive object; in that case Refresh from OnEnable rebuilds the list later.
		if (this.gameObject.activeSelf)
		{
			StartCoroutine( SetupCoroutine(allUnit) );
		}
	}
	
	IEnumerator SetupCoroutine(bool allUnit = true)
	{
		LoadingWindow.Show("読み込んでいます...");
		
		// Real time is used so the minimum loading display below does not depend on
		// Time.timeScale.
		float startTime = Time.realtimeSinceStartup;

		// Any selection is dropped on every rebuild, since all list items are refilled from
		// scratch.
		this.m_SelectDatas.Clear();
		// With allUnit false, m_Units keeps the order OnSortList just gave it; with true, it is
		// reloaded unsorted from PlayData.
		if (allUnit)
		{
			this.m_Units.Clear();
			this.m_Units.AddRange( App.Instance.PlayData.Units );
		}

		// The count is taken after the reload but before the null entry or the target removal
		// below.
		m_UnitCountLabel.text = "所持数：" + m_Units.Count + "/" + App.Instance.PlayData.UnitListSlot;
        // The count turns red when PlayData reports the unit box over capacity, and dark brown
        // otherwise.
        if (App.Instance.PlayData.IsOverUnitBox())
		{
			m_UnitCountLabel.color = new Color( 1.0f, 0, 0);
		}
		else
		{
			m_UnitCountLabel.color = new Color( 0.37f, 0.26f, 0.05f);
		}

		// In the team modes a null entry goes first when the current team has other than exactly
		// one slot and a target unit is set. TEAM adds it only when GetWhatNumberToHave for the
		// target is non-zero, while TEAM_EX always adds it. OnSwapListItemDelegate draws the entry
		// as an item with no unit and no lock filter.
		if( m_Mode == MODE.TEAM || m_Mode == MODE.TEAM_EX )
		{
			if( App.Instance.PlayData.CurrentTeam != null )
			{
				if( App.Instance.PlayData.CurrentTeam.Units.Length != 1 )
				{
					if( m_TargetUnit != null )
					{
						if( m_Mode == MODE.TEAM )
						{
							if( App.Instance.PlayData.CurrentTeam.GetWhatNumberToHave( m_TargetUnit ) != 0 )
				            {
						  	  	m_Units.Insert(0,null);
				            }
						}
						else if( m_Mode == MODE.TEAM_EX )
						{
							m_Units.Insert(0,null);
						}
					}
				}
			}
		}
		else if( m_Mode == MODE.MATERIAL )
		{
			// Removes the target by reference, so it never appears among the selectable units in
			// MATERIAL mode.
			if( m_TargetUnit != null)
			{
				//編集キャラを除く-------------------------
				m_Units.Remove(m_TargetUnit);
			}
		}

		// The delegate is assigned before Reposition so the view can call back into this window
		// whenever it recycles items while scrolling.
		m_UnitListView.swapListItemsDelegate = OnSwapListItemDelegate;
		m_UnitListView.Reposition( m_Units.Count );

		// Waits a quarter second for the view to lay out its items, then fills them by hand
		// starting from unit index 0.
		yield return new WaitForSeconds( 0.25f );
		
		UnitListItem[] items = m_UnitListView.Items;
		OnSwapListItemDelegate( 0,items);
		
		float endTime = Time.realtimeSinceStartup;

		// Keeps the loading window up for at least half a second in total, with the 0.25 s wait
		// above counted toward it. If the work took 0.3 s, it waits another 0.2 s.
		if( ( endTime - startTime ) < 0.5f )
		{
			yield return new WaitForSeconds( 0.5f - ( endTime - startTime ) );
		}

		LoadingWindow.Hide();
	}
	
	/// <summary>
	/// Takes effect on the next Setup. With null, all target-based exclusions and the leading null
	/// entry are skipped.
	/// </summary>
	public void SetTargetUnit( PlayData.UnitData targetUnitData )
	{
		this.m_TargetUnit = targetUnitData;
	}
	
	/// <summary>
	/// Both indices are used directly as array subscripts in OnSwapListItemDelegate, so in TEAM or
	/// TEAM_EX mode they must be valid for PlayData.Team or ExpeditionTeams.
	/// </summary>
	public void SetTeamParameter(int selectTeamIndex, int selectTeamSlotIndex)
	{
		m_SelectTeamIndex = selectTeamIndex;
		m_SelectTeamSlotIndex = selectTeamSlotIndex;
	}

	
	/// <summary>
	/// Each mode returns to the window it came from. SYNTHESIS and MATERIAL instead step between
	/// each other inside this window without hiding it.
	/// </summary>
	public void OnClickBackButton()
	{
		if( m_Mode == MODE.SELECT)
		{
			Window.FindWindow<TeamSettingWindow>().Show();	
			
			Hide();
		}
		else if( m_Mode == MODE.LIST )
		{
			Window.FindWindow<UnitWindow>().Show();
			
			Hide();
		}
		else if( m_Mode == MODE.TEAM || m_Mode == MODE.TEAM_EX )
		{
			Window.FindWindow<TeamSettingWindow>().Show();	
			
			Hide();
		}
		else if( m_Mode == MODE.POWER_UP )
		{
			Window.FindWindow<UnitWindow>().Show();	
			
			Hide();
		}
		else if( m_Mode == MODE.SYNTHESIS )
		{
			// Leaving SYNTHESIS closes the power-up window, drops any picks and goes back to
			// choosing the unit to power up.
			Window.FindWindow<UnitPowerUpWindow>().Hide();	
			UnSelectCharaIconAll();

			SetMode( MODE.POWER_UP );
		}
		else if( m_Mode == MODE.MATERIAL )
		{
			// Leaving material choice returns to SYNTHESIS and reshows the power-up window with
			// the picks cleared, so nothing chosen here is passed on.
			SetMode( MODE.SYNTHESIS );
			UnSelectCharaIconAll();
			
			Window.FindWindow<UnitPowerUpWindow>().Show();
		}
		else if( m_Mode == MODE.EVOLUTION )
		{
			Window.FindWindow<UnitWindow>().Show();	
			
			Hide();
		}
		else if( m_Mode == MODE.EQUIP )
		{
			Window.FindWindow<UnitWindow>().Show();	
			
			Hide();
		}
		else if( m_Mode == MODE.REMOVE )
		{
			Window.FindWindow<UnitWindow>().Show();	
			
			Hide();
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Toggles one item in the multi-select list. REMOVE allows up to 10 picks and MATERIAL up to
	/// 5; further picks are ignored.
	/// </summary>
	private void SelectCharaIcon( UnitListItem item )
	{
		if( item.Status == UnitListItem.STATUS.UNSELECT )
		{
			if( 10 <= m_SelectDatas.Count && m_Mode == MODE.REMOVE )
			{
				return;
			}

			if( 5 <= m_SelectDatas.Count && m_Mode == MODE.MATERIAL )
			{
				return;
			}
			
			item.SetActiveSelectFilter(true);
			m_SelectDatas.Add( item.UnitData );
			// The number shown is the new count, which equals the item's place in pick order.
			item.ShowNum( m_SelectDatas.Count );
		}
		else if( item.Status == UnitListItem.STATUS.SELECT )
		{
			item.SetActiveSelectFilter(false);
			item.HideNum();
			// num is the last index before removal. The search matches by UniqueID, then Remove
			// drops the entry equal to item.UnitData.
			int num = m_SelectDatas.Count - 1;
			int id = 0;
			for( int i = 0; i < m_SelectDatas.Count; i++ )
			{
				if( m_SelectDatas[ i ].UniqueID == item.UnitData.UniqueID )
				{
					id = i;
					m_SelectDatas.Remove( item.UnitData );
					break;
				}
			}
			
			// Only removing a middle pick shifts later ones, so only then are visible items
			// renumbered. With A, B, C shown as 1, 2, 3, removing B gives id 1 < num 2 and C
			// becomes 2; removing C needs no renumbering.
			if(  id < num )
			{
				UnitListItem[] allItems = m_UnitListView.Items;
	
				// Only items the view currently holds are renumbered; others get their numbers
				// from m_SelectDatas when OnSwapListItemDelegate refills them.
				for( int i = 0; i < allItems.Length; i++ )
				{
					if( allItems[ i ].UnitData != null )
					{
						for( int j = 0; j < m_SelectDatas.Count; j++ )
						{
							if( allItems[ i ].UnitData.UniqueID == m_SelectDatas[ j ].UniqueID )
							{
								allItems[ i ].ShowNum( j + 1 );
							}
						}
					}
				}
			}
		}
	}

	public void UnSelectCharaIconAll()
	{
		// Clears the select filter on held items that were picked, then empties the list; other
		// items are reset when next refilled.
		UnitListItem[] items = m_UnitListView.Items;
		for( int i = 0; i < items.Length; i++ )
		{
			if( m_SelectDatas.Contains( items[ i ].UnitData ) )
			{
				items[ i ].SetActiveSelectFilter(false);
			}
		}

		m_SelectDatas.Clear();
	}
	

	public PlayData.UnitData[] GetSelectUnitDatas()
	{
		// Returns the picks as an array in pick order, or null rather than an empty array when
		// nothing is picked, so callers must handle null.
		if( m_SelectDatas.Count == 0 )
		{
			return null;
		}

		return m_SelectDatas.ToArray();
	}
	
	
	/// <summary>
	/// Fills the view's items starting at unit index index; the list view calls it, and
	/// SetupCoroutine calls it once. itemIndex walks m_Units while i walks items. A skipped unit
	/// does i-- and itemIndex++ so the same item takes the next unit, while a locked unit in REMOVE
	/// or MATERIAL uses up both. Items past the end of m_Units are hidden.
	/// </summary>
	public void OnSwapListItemDelegate( int index, UnitListItem[] items )
	{
		PlayData.UnitTeam[] arenaTeams      = App.Instance.PlayData.ExpeditionTeams;
		PlayData.UnitTeam[] teams			= App.Instance.PlayData.Team;		
		PlayData.UnitTeam currentTeam 		= null;
		PlayData.UnitData teamMemberData 	= null;
		// In the team modes, the team being edited and the unit already in the chosen slot are
		// read up front for the member and same-character checks below.
		if( m_Mode == MODE.TEAM )
		{
			currentTeam = teams[ m_SelectTeamIndex ];
			teamMemberData = currentTeam.Units[ m_SelectTeamSlotIndex ];
		}else if( m_Mode == MODE.TEAM_EX )
		{
			currentTeam = arenaTeams[m_SelectTeamIndex];
			teamMemberData = currentTeam.Units[ m_SelectTeamSlotIndex ];
		}

		int itemIndex = index;
		
		for( int i = 0; i < items.Length; i ++ )
		{
			// Each item is rebound to OnClickCharaIcon and its equipment marker is reset, because
			// items are reused for different units.
			items[i].AddButtonEvent(this,"OnClickCharaIcon",true);
			items[i].SetActiveE(false);		
			if( itemIndex < m_Units.Count )
			{
				PlayData.UnitData unitData = m_Units[ itemIndex ];
				
				items[ i ].SetUnitData(unitData,m_ViewIconStatusType);
			
				// bFlag marks a unit in an expedition team, bFlag2 a unit in a regular team, and
				// bFlag3 an expedition team with status EXPEDITION.
				bool bFlag 		= false;
				bool bFlag2		= false;
				bool bFlag3		= false;
				List<PlayData.UnitTeam> usingTeams = new List<PlayData.UnitTeam>();

				// The loop stops at the first expedition team holding the unit, so bFlag3 reflects
				// that team alone; all regular teams are scanned.
				for( int m = 0; m < arenaTeams.Length; m++ )
				{
					if (arenaTeams[ m ].CheckMember(unitData) == true)
					{
						bFlag = true;
						usingTeams.Add(arenaTeams[ m ]);
						if (arenaTeams[ m ].Status == Define.JOB_STATE.EXPEDITION)
							bFlag3 = true;
						break;
					}
				}

				for( int m = 0; m < teams.Length; m++ )
				{
					if (teams[ m ].CheckMember(unitData) == true)
					{
						bFlag2 = true;
						usingTeams.Add(teams[ m ]);
					}
				}
				
				if (unitData != null)
				{
					// In REMOVE and MATERIAL, locked units get a yellow lock filter and skip every
					// other check. itemIndex is advanced here because continue bypasses the
					// increment at the end of the loop.
					if( unitData.IsLock == true)
					{
						if( m_Mode == MODE.REMOVE || m_Mode == MODE.MATERIAL)
						{
							items[ i ].SetActiveLockFilter(true, "ロック中", new Color(1.0f,1.0f,0.0f));	
							items[ i ].Atlas      = App.Instance.GetUnitIconAtlasFromID( unitData.BaseUnit.ID );
							items[ i ].SpriteName = ((int)unitData.BaseUnit.ID ) + "_21" ;
							
							itemIndex++;
							continue;
						}
					}
					
					// In the team, equip and power-up modes, units whose base unit has IsUseTeam
					// false are left out entirely.
					if( unitData.BaseUnit.IsUseTeam == false )
					{
						if( m_Mode == MODE.TEAM || m_Mode == MODE.TEAM_EX || m_Mode == MODE.EQUIP || m_Mode == MODE.POWER_UP )
						{
							i--;
							itemIndex++;
							continue;
						}
					}

					
					// Selection marks are restored from m_SelectDatas, so a reused item still
					// shows its pick number after scrolling.
					if( this.m_SelectDatas.Contains( unitData ) )
					{
						items[ i ].ShowNum( m_SelectDatas.IndexOf( unitData ) +1 );
						items[ i ].SetActiveSelectFilter(true);
					}
					else
					{
						items[ i ].SetActiveSelectFilter(false);
					}
					
					// Units with EvolutionID 0 are left out. For the rest, expedition status comes
					// first. A unit with both the cost and enough level gets no filter; otherwise
					// missing level is reported before missing materials. With EvolutionLv 30 at
					// Lv 25, Lv不足 shows even when the cost is also lacking.
					if( m_Mode == MODE.EVOLUTION )
					{
						if( unitData.BaseUnit.EvolutionID == 0 )
						{
							i--;
							itemIndex++;
							continue;
						}
						
						if( bFlag3 == true )
						{
							items[ i ].SetActiveLockFilter(true, "遠征中", new Color(0.4f,0.83f,1.0f));
						}
						else if( ( App.Instance.PlayData.IsHaveEvolutionCost(unitData) ) &&
								 unitData.BaseUnit.EvolutionLv <= unitData.Lv )
						{
							items[ i ].SetActiveLockFilter(false, string.Empty, new Color());
						}
						else if( unitData.Lv < unitData.BaseUnit.EvolutionLv )
						{
							items[ i ].SetActiveLockFilter(true, "Lv不足", Color.red);
						}
						else if( ( !App.Instance.PlayData.IsHaveEvolutionCost(unitData) ) )
						{
							items[ i ].SetActiveLockFilter(true, "素材不足", Color.red);
						}
					}
					else if( m_Mode == MODE.TEAM || m_Mode == MODE.TEAM_EX )
					{
						// The target unit is left out of the list in both team modes.
						if (m_TargetUnit != null && m_TargetUnit.UniqueID == unitData.UniqueID)
						{
							i--;
							itemIndex++;
							continue;
						}
						
						if (m_Mode == MODE.TEAM)
						{
							// In TEAM, expedition team membership comes first, then membership of
							// the team being edited, then sharing a ProfileID with a member.
							if (bFlag == true)
							{
								{
                                 	if (bFlag3 == true)
									{
								 		items[ i ].SetActiveLockFilter(true, "遠征中", new Color(0.4f,0.83f,1.0f));
                                    }
                                    else
                                    {
                                        items[i].SetActiveLockFilter(true, "遠征\n使用中", new Color(0.4f, 0.83f, 1.0f));
                                    }
								}
							}
							else if ( currentTeam.CheckMember(unitData) == true )
							{
								items[ i ].SetActiveLockFilter(true, "チーム\nメンバー", new Color(1.0f,0.76f,0.29f));
							}
							else if(currentTeam.CheckMemberByProfileID(unitData) == true)
							{
								// A same-character unit stays selectable when the slot being
								// filled already holds that character, so one copy can replace
								// another. An empty slot never allows this.
								if (teamMemberData == null || teamMemberData.BaseUnit.ProfileID != unitData.BaseUnit.ProfileID)
								{
									items[ i ].SetActiveLockFilter(true, "同キャラ\n選択不可", new Color(1.0f,0.0f,0.0f));
								}
							}
						}
						else if (m_Mode == MODE.TEAM_EX)
						{
							if (m_TargetUnit != null && m_TargetUnit.UniqueID == unitData.UniqueID)
							{
								i--;
								itemIndex++;
								continue;
							}			

							// In TEAM_EX the checks run in this order: regular team membership,
							// membership of an expedition team other than the first in
							// ExpeditionTeams (a reference comparison), membership of the team
							// being edited, then same character.
							if (bFlag2 == true)
							{
								items[ i ].SetActiveLockFilter(true, "捜査\n使用中", new Color(1.0f,0.76f,0.29f));
							}
							else if (bFlag == true && arenaTeams[0] != currentTeam)
							{	
								if( bFlag3 == true )
								{
									items[ i ].SetActiveLockFilter(true, "遠征中", new Color(0.4f,0.83f,1.0f));
								}else{
									items[ i ].SetActiveLockFilter(true, "遠征\n使用中", new Color(0.4f,0.83f,1.0f));
								}

							}
							else if ( currentTeam.CheckMember(unitData) == true )
							{
								items[ i ].SetActiveLockFilter(true, "チーム\nメンバー", new Color(1.0f,0.76f,0.29f));
							}
							else if(currentTeam.CheckMemberByProfileID(unitData) == true)
							{
								if (teamMemberData == null || teamMemberData.BaseUnit.ProfileID != unitData.BaseUnit.ProfileID)
								{
									items[ i ].SetActiveLockFilter(true, "同キャラ\n選択不可", new Color(1.0f,0.0f,0.0f));
								}
							}
							
						}
					}
					else if( this.m_Mode == MODE.EQUIP )
					{
						// Shows the equipment marker for units with any equipment;
						// items[i].UnitData was set to unitData by SetUnitData above.
						if (items[i].UnitData.EquipExitsCount() != 0)
						{
							items[ i ].SetActiveE(true);
						}else{
							items[ i ].SetActiveE(false);
						}
					}
					else if( this.m_Mode == MODE.REMOVE )
					{
						// Expedition membership is shown in preference to regular team membership,
						// which appears only when the unit is in no expedition team.
						if ((bFlag2 == true) ||(bFlag == true))
						{
							if (bFlag == true)
							{
								if( bFlag3 == true)
								{
									items[ i ].SetActiveLockFilter(true, "遠征中", new Color(0.4f,0.83f,1.0f));
								}
								else
								{
			                        items[ i ].SetActiveLockFilter(true, "遠征\n使用中", new Color(0.4f,0.83f,1.0f));
								}
							}
							else if (bFlag2 == true)
							{
								items[ i ].SetActiveLockFilter(true, "捜査\n使用中", new Color(1.0f,0.76f,0.29f));
							}
						}
					}
					else if( this.m_Mode == MODE.MATERIAL )
					{
						// Repeats the removal done in SetupCoroutine, but matches by UniqueID
						// rather than by reference.
						if( m_TargetUnit != null )
						{
							if( m_TargetUnit.UniqueID == unitData.UniqueID )
							{
								i--;
								itemIndex++;
								continue;
							}
						}
						
						if ((bFlag2 == true) ||(bFlag == true))
						{
							if (bFlag == true)
							{
								if( bFlag3 == true)
								{
									items[ i ].SetActiveLockFilter(true, "遠征中", new Color(0.4f,0.83f,1.0f));
								}
								else
								{
			                        items[ i ].SetActiveLockFilter(true, "遠征\n使用中", new Color(0.4f,0.83f,1.0f));
								}
							}
							else if (bFlag2 == true)
							{
								items[ i ].SetActiveLockFilter(true, "捜査\n使用中", new Color(1.0f,0.76f,0.29f));
							}
						}
						
					}
					
					// The sprite name is the base unit ID followed by a fixed suffix; the locked
					// path sets the same atlas and sprite before skipping.
					items[ i ].Atlas      = App.Instance.GetUnitIconAtlasFromID( unitData.BaseUnit.ID );
					items[ i ].SpriteName = ((int)unitData.BaseUnit.ID ) + "_21" ;
				}
				else
				{
					// The null entry only has its lock filter cleared; SetUnitData has already
					// received null for it.
					items[ i ].SetActiveLockFilter(false, string.Empty, new Color());
				}
				
				items[ i ].SetActive(true);
				
				
			}
			else
			{
				// Items past the end of m_Units are hidden.
				items[ i ].SetActive(false);
			}
			
			itemIndex++;
		}
		
	}
	
	
	
	public void OnClickCharaIcon( UnitListItem item )
	{
		// Items with LOCK status ignore clicks. Otherwise the mode picks which window receives
		// item.UnitData.
		if( item.Status == UnitListItem.STATUS.LOCK )
		{
			return;
		}
		
		int selectID = 0;
		if( item != null )
		{
			selectID = item.Index;
		}
		
		
		if( m_Mode == MODE.TEAM || m_Mode == MODE.TEAM_EX )
		{
			TeamSettingWindow teamSettingWindow = Window.FindWindow<TeamSettingWindow>();
			teamSettingWindow.SetMode( TeamSettingWindow.MODE.EDIT );
			
			// TEAM_EX overrides the EDIT mode just set with EDIT_EXPEDITION and switches the team
			// type to expedition.
			if( this.m_Mode == MODE.TEAM_EX )
			{
				teamSettingWindow.SetMode( TeamSettingWindow.MODE.EDIT_EXPEDITION );
				teamSettingWindow.ChangeTeamType( Define.TEAM_TYPE.EXPEDITION );
			}
			
			teamSettingWindow.SetUnitData( item.UnitData,this.m_SelectTeamIndex, this.m_SelectTeamSlotIndex );
			
			teamSettingWindow.Show();
			Hide();
		}
		else if( m_Mode == MODE.POWER_UP )
		{
			// Only units usable in a team open the power-up window, with its materials emptied.
			// This window stays shown and switches to SYNTHESIS.
			if( true == item.UnitData.BaseUnit.IsUseTeam )
            {
                UnitPowerUpWindow powerUpWindow = Window.FindWindow<UnitPowerUpWindow>();
                powerUpWindow.SetUnitData(item.UnitData);
                powerUpWindow.SetMaterialEmptyAll();
                powerUpWindow.Show();
            
			    SetMode( MODE.SYNTHESIS );
            }
		}
		else if( m_Mode == MODE.MATERIAL || m_Mode == MODE.REMOVE )
		{
			SelectCharaIcon( item );		
		}
		else if( m_Mode == MODE.EVOLUTION )
		{
			UnitEvolutionWindow window = Window.FindWindow<UnitEvolutionWindow>();
			window.Setup( item.UnitData );
			window.Show();
			
			Hide();
		}
		else if( m_Mode == MODE.LIST )
		{
			UnitDetailWindow window = Window.FindWindow<UnitDetailWindow>();
			// UnitDetailWindow gets this window as NextWindow before it is shown.
			window.NextWindow = this;
			window.SetUnitData( item.UnitData,UnitDetailWindow.MODE.ALL );
			window.Show();
			
			Hide();
		}
		else if( m_Mode == MODE.EQUIP )
		{
			EquipUnitWindow window = Window.FindWindow<EquipUnitWindow>();
			window.SetUnitData( item.UnitData );
			window.Show();
		}
	}

	
	/// <summary>
	/// OK leaves the Clear button as it is; SetMode hides it first with NONE.
	/// </summary>
	private void SetButtonSetting( BUTTON_SET set )
	{
		if( set == BUTTON_SET.OK )
		{
			m_OKButton.gameObject.SetActive( true );
		}
		else if( set == BUTTON_SET.OKAndClea )
		{
			m_OKButton.gameObject.SetActive( true );
			m_ClearButton.gameObject.SetActive( true );
		}
		else
		{
			m_OKButton.gameObject.SetActive( false );
			m_ClearButton.gameObject.SetActive( false );
		}
	}
	
	public void OnClickOKButtonEvent()
	{
		// MATERIAL hands the picks, or null when there are none, to the power-up window and
		// returns to SYNTHESIS. REMOVE needs at least one pick before opening the confirmation.
		if( m_Mode == MODE.MATERIAL )
		{
			UnitPowerUpWindow window = Window.FindWindow<UnitPowerUpWindow>();
			window.SetMaterialUnitDatas( GetSelectUnitDatas() );
			SetMode( MODE.SYNTHESIS );
			window.Show();
		}
		else if( m_Mode == MODE.REMOVE )
		{
			if( m_SelectDatas.Count == 0 )
			{
				return;
			}
			
			UnitDestructionConfirmWindow window = Window.FindWindow<UnitDestructionConfirmWindow>();
			window.SetUnitDatas( GetSelectUnitDatas() );
			window.Show();
		}
	}

	public void OnClickClearButtonEvent()
	{
		UnSelectCharaIconAll();
	}

	public void OnClickSearchButton()
	{
		UnitSearchWindow win = Window.FindWindow<UnitSearchWindow>();
		// The search window receives the current sort mode, this window and the name OnSortList as
		// its callback.
		win.Show( App.Instance.PlayData.UnitSortMode, this, "OnSortList" );
	}


	private void OnSortList( Define.UnitSortMode mode )
	{
		// Every branch stores and saves the mode, removes the first null entry, sorts an array
		// copy, writes it back and rebuilds through Setup(false). A mode matching no branch is
		// still saved, but the list is neither sorted nor rebuilt.
		App.Instance.PlayData.UnitSortMode = mode;
		App.Instance.PlayData.SavePlayerData();

		if( mode == Define.UnitSortMode.Chara )
		{
			// Remove(null) drops only the first null; Setup adds it back after sorting in the team
			// modes.
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
			System.Array.Sort ( units, s_CompareByProfile );
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.LV;
			m_SortLabel.text = "表示順:キャラ";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.LvAsc )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
			System.Array.Sort ( units, s_CompareByLvAsc);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.LV;
			m_SortLabel.text = "表示順:Lv昇順";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.LvDes )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByLvDes);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.LV;
			m_SortLabel.text = "表示順:Lv降順";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.Attribute )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByAttribute);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.LV;
			m_SortLabel.text = "表示順:属性";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.HP )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByHP);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			// HP and the four stat sorts show that stat on the icons; the other sorts show Lv.
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.HP;
			m_SortLabel.text = "表示順:HP";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.DEF )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByDEF);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.DEF;
			m_SortLabel.text = "表示順:DEF";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.STR )
		{
			m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareBySTR);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.STR;
			m_SortLabel.text = "表示順:STR";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.DEX )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByDEX);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.DEX;
			m_SortLabel.text = "表示順:DEX";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.SPD )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareBySPD);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.SPD;
			m_SortLabel.text = "表示順:SPD";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.LUC )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByLUC);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.LUC;
			m_SortLabel.text = "表示順:LUC";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.RARE )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByRarity);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.LV;
			m_SortLabel.text = "表示順:レア度";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.GET_DATE )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByGetDate);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			m_ViewIconStatusType = UnitListItem.VIEW_STATUS_TYPE.LV;
			m_SortLabel.text = "表示順:取得順";
			this.Setup(false);
		}
		else if( mode == Define.UnitSortMode.EXP )
		{
			this.m_Units.Remove( null );
			PlayData.UnitData[] units = this.m_Units.ToArray();
            System.Array.Sort ( units, s_CompareByExp);
			this.m_Units.Clear();
			this.m_Units.AddRange( units );
			// EXP starts Setup before setting its label and keeps the previous icon status type.
			this.Setup(false);
			m_SortLabel.text = "表示順:EXP";
		}
	}

	
}
