/*
 * Builds the list of sub-scenarios for one scenario and sends the player to the matching scene or
 * setup window when an entry is tapped. SetData reloads the scenario list and filters the entries
 * by m_Filter. It then rebuilds the grid from the template item and picks the header layout from
 * the first entry's category. The two remember buttons share one handler, which stores the new
 * filter and calls SetData again. After a tap, m_SelectListItem blocks further selections until
 * the window is disabled or the box-over dialog releases it.
 */
using UnityEngine;
using System.Collections.Generic;

public class OperationSubsectiosWindow : Window
{
	public enum Filter
	{
		NONE,
		REMEMBERS,
		MAX
	}
	 
	/// <summary>
	/// Defaults to NONE, so a fresh window hides cleared story entries until a remember button
	/// changes it.
	/// </summary>
	Filter m_Filter;
	private List<ScenarioListItem> m_Items = new List<ScenarioListItem>();

	/// <summary>
	/// m_Headers and m_RememberButtons are indexed the same way: 0 belongs to NORMAL mode and 1 to
	/// EVENT mode, as SetMode uses them.
	/// </summary>
	[SerializeField] private HomeWindowHeader[] m_Headers;
	[SerializeField] private SwitchButton[] m_RememberButtons;
	[SerializeField] private UIScrollView m_ScrollView;
	[SerializeField] private UIGrid m_Grid;
	[SerializeField] private ScenarioListItem m_MasiterItem;
	[SerializeField] private ScenarioListItem m_LargeItem;
	private OperationSelectWindow.MODE m_Mode = OperationSelectWindow.MODE.EVENT;

	private PlayData.ScenarioData m_ScenarioData;
	/// <summary>
	/// Holds the filtered entries in list order. Each list item's Index points into this array, not
	/// into the scenario's full item list.
	/// </summary>
	private PlayData.ScenarioData.SubScenarioData[] m_SubScenarioDatas;

	protected override void Awake()
	{
		base.Awake();
		ShowOffset = Vector3.zero;
		// Both buttons start on the current filter and route to the same handler, so either
		// header's toggle drives the same list.
		m_RememberButtons[0].SetIndex((int)m_Filter);
		m_RememberButtons[0].AddButtonEvent(this, "OnClickRememberButton", false);
		m_RememberButtons[1].SetIndex((int)m_Filter);
		m_RememberButtons[1].AddButtonEvent(this, "OnClickRememberButton", false);
	}

	private ScenarioListItem m_SelectListItem;

	protected override void OnDisable()
	{
		m_SelectListItem = null;
		base.OnDisable();
	}

	/// <summary>
	/// Only NORMAL and EVENT change the headers; any other mode is stored without touching the UI.
	/// </summary>
	public void SetMode(OperationSelectWindow.MODE mode)
	{
		m_Mode = mode;
		if (mode == OperationSelectWindow.MODE.NORMAL)
		{
			m_Headers[0].SetActive(true);
			m_Headers[1].SetActive(false);
			m_RememberButtons[0].SetIndex((int)m_Filter);
		}
		else if (mode == OperationSelectWindow.MODE.EVENT)
		{
			m_Headers[0].SetActive(false);
			m_Headers[1].SetActive(true);
			m_RememberButtons[1].SetIndex((int)m_Filter);
		}
	}

	public void SetData(PlayData.ScenarioData scenarioData)
	{
		// The list data is reloaded and the scenario is looked up again by ID. The passed object
		// only supplies that ID, so each rebuild sees the current clear and unlock flags.
		App.Instance.PlayData.LoadScenarioListData();
		m_ScenarioData = App.Instance.PlayData.FindScenarioData(scenarioData.BaseScenario.ID);
		
		// With NONE, STORY entries are kept only while uncleared, and every other type is kept;
		// REMEMBERS keeps everything. Example: a cleared story, an uncleared story and a cleared
		// battle give two entries under NONE and three under REMEMBERS.
		var items = new List<PlayData.ScenarioData.SubScenarioData>();
		//フィルターの設定
		if ((int)m_Filter == (int)Filter.NONE)
		{
			var list = m_ScenarioData.Items;
			foreach (var it in list)
			{
				if (it.BaseSubScenario.ViewType == Scenario.TYPE.STORY)
				{
					if (!it.IsClear) items.Add(it);
				}
				else
				{
					items.Add(it);
				}
			}
		}
		else if (m_Filter == Filter.REMEMBERS)
		{
			items.AddRange(m_ScenarioData.Items);
		}

		var temp = items.ToArray();
		m_SubScenarioDatas = temp;

		//内容がない場合はここで処理を止める
		if(m_SubScenarioDatas == null || m_SubScenarioDatas.Length == 0)
		{
			// An empty result clears the grid and returns before SetMode and the large item
			// update, so the header keeps whatever mode it had.
			var oldChildren = m_Grid.GetChildList().ToArray();
			foreach (var child in oldChildren)
			{
				child.parent = null;
				Destroy(child.gameObject);
				m_Grid.RemoveChild(child);
			}
			m_Grid.Reposition();
			return;
		}

		//モードの設定
		if (m_SubScenarioDatas[0].BaseSubScenario.Scenario.Category == Scenario.LARGE_CATEGORY.SPECIAL) 
		{
			// The mode follows the first entry's parent category: SPECIAL selects EVENT, and
			// anything else selects NORMAL.
			SetMode (OperationSelectWindow.MODE.EVENT);
		}
		else
		{
			SetMode(OperationSelectWindow.MODE.NORMAL);
		}

		if(m_LargeItem != null)m_LargeItem.SetScenarioData(scenarioData);
		//リストを作成
		//初期化後UIGridを更新
		//古いリストを削除
		var children = m_Grid.GetChildList().ToArray();
		foreach (var child in children)
		{
			child.parent = null;
			Destroy(child.gameObject);
			m_Grid.RemoveChild(child);
		}
		m_Grid.Reposition();

		//リスト生成
		for (int i = 0; i < m_SubScenarioDatas.Length; i++)
		{
			//シナリオの解放情報
			if (!m_SubScenarioDatas[i].IsUnlock) continue;
			
			// Locked entries get no list item but keep their slot in m_SubScenarioDatas, so Index
			// stays i. With entry 0 locked and entry 1 unlocked, the single item has Index 1.
			var item = GameObject.Instantiate(m_MasiterItem) as ScenarioListItem;
			item.SetParent(m_Grid.transform);
			item.SetSubScenarioData(m_SubScenarioDatas[i]);
			item.Index = i;
			item.SetActive(true);
			item.AddButtonEvent(this, "OnClickListItem", true);
			m_Items.Add(item);
			m_Grid.Reposition();
			m_ScrollView.ResetPosition();
			m_ScrollView.currentMomentum = Vector3.zero;
		}
		// After the loop, the scroll view is moved back to its origin, reset and given a tiny
		// scroll of 0.01.
		m_Grid.Reposition();
		m_ScrollView.transform.localPosition = Vector3.zero;
		m_ScrollView.ResetPosition();
		m_ScrollView.Scroll(0.01f);
	}

    /// <summary>
    /// リストのフィルターの変更する
    /// </summary>
    /// <param name="btn"></param>
	public void OnClickRememberButton(SwitchButton btn)
	{
		// The button's Index is read as a Filter; any value other than NONE or REMEMBERS leaves
		// the list as it is. Both branches rebuild from the stored scenario.
		m_Filter = (Filter)btn.Index;
		if (m_Filter == Filter.NONE)
		{
			SetData(m_ScenarioData);
		}
		else if (m_Filter == Filter.REMEMBERS)
		{
			SetData(m_ScenarioData);
		}
	}

    /// <summary>
    /// 戻るボタン
    /// </summary>
	public void OnClickBackButton()
	{
        // All windows are hidden first. The select window's mode comes from the scenario's
        // category; with no scenario loaded, the window is shown without Setup. The home panel is
        // shown only if it exists.
        Window.HideAll();
        //前のシーンに戻る
        OperationSelectWindow window = Window.FindWindow<OperationSelectWindow>();

        if (m_ScenarioData != null)
        {
            if (m_ScenarioData.BaseScenario.Category == Scenario.LARGE_CATEGORY.NORMAL)
            {
                window.Setup(OperationSelectWindow.MODE.NORMAL);
            }
            else if (m_ScenarioData.BaseScenario.Category == Scenario.LARGE_CATEGORY.SPECIAL)
            {
                window.Setup(OperationSelectWindow.MODE.EVENT);
            }
        }
		
        window.Show();
        var panel = Panel.FindPanel<HomePanel>();
        if (panel != null) panel.Show();
	}

    /// <summary>
    /// 戦場のボタン
    /// </summary>
	public void OnClickOperationButton()
	{
		SceneManager.Instance.ChangeScene<SearchScene>(null, true);
	}

    /// <summary>
    /// ストーリーのボタン
    /// </summary>
	public void OnClickStoryButton()
	{
        SceneManager.Instance.ChangeScene<StoryScene>(null, true);
	}

    /// <summary>
    /// バトルのボタン
    /// </summary>
	public void OnClickBattleButton()
	{
        SceneManager.Instance.ChangeScene<BattleScene>(null, true);
	}

    /// <summary>
    /// リストのアイテムを選択したとき
    /// </summary>
    /// <param name="item"></param>
	public void OnClickListItem(ScenarioListItem item)
	{
		// Ignores taps while a selection is pending. If the box-over dialog appears, the lock is
		// released and nothing else happens.
		if (m_SelectListItem != null) return;
		m_SelectListItem = item;
        // 特殊
		if (Window.FindWindow<InductionDialogWindow>().ShowBoxOverDialog(InductionDialogWindow.Mode.UnitAndEquipBox))
		{
			m_SelectListItem = null;
			return;
		}

		var playData = App.Instance.PlayData;
		var subScenario = m_SubScenarioDatas[item.Index].BaseSubScenario;
		// Mission progress and the last-played entry are recorded before dispatching on the
		// entry's view type.
		App.Instance.PlayData.MissionCheck_Operation();
        App.Instance.PlayData.SetLastPlayScenario(m_SubScenarioDatas[item.Index]);
		// BATTLE_AND_SEARCH and EX go through UnitStartingWindow; STORY, BATTLE_ONLY and
		// SEARCH_ONLY change scene directly, passing the entry's file name.
		if (subScenario.ViewType == Scenario.TYPE.BATTLE_AND_SEARCH
			|| subScenario.ViewType == Scenario.TYPE.EX)
		{
			var window = Window.FindWindow<UnitStartingWindow>();
			window.SetSubScenarioData(item.SubScenarioData);
			window.Show();
			window.Setup();
		}
		else if(subScenario.ViewType == Scenario.TYPE.STORY)
        {
            // Clears the entry's new flag, by scenario ID and sub-scenario ID, before the story
            // scene loads.
            App.Instance.PlayData.SetScenarioNew((uint)m_SubScenarioDatas[item.Index].BaseSubScenario.ScenarioID, (uint)m_SubScenarioDatas[item.Index].ID, false);
            StorySceneParameter ssp = new StorySceneParameter();
            ssp.ScenarioFileName = subScenario.ScenarioFiliName;
            ssp.subScenarioData  = item.SubScenarioData;
			SceneManager.Instance.ChangeScene<StoryScene>(ssp, true);
		}
		else if(subScenario.ViewType == Scenario.TYPE.BATTLE_ONLY)
		{
			BattleSceneParameter param = new BattleSceneParameter();
			param.BattleSceneFile = subScenario.ScenarioFiliName;
			param.SearchParam.subScenarioData = item.SubScenarioData;
			SceneManager.Instance.ChangeScene<BattleScene>(param, true);
		}
        else if (subScenario.ViewType == Scenario.TYPE.SEARCH_ONLY)
        {
            SearchSceneParameter param = new SearchSceneParameter();
            param.ScenarioFileName = subScenario.ScenarioFiliName;
            param.subScenarioData = item.SubScenarioData;
            SceneManager.Instance.ChangeScene<SearchScene>(param, true);
        }
        
        // Runs after every branch, including view types that none of the branches handle.
        Hide();
	}
}
