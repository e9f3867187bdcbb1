/*
 * Builds the list of operations (scenarios) for the normal or event category. Only unlocked
 * scenarios that run every day or on today's weekday are listed. Choosing an item opens the
 * sub-scenario window for it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// オペレーション（大項目）選択ウィンドウ
/// </summary>
public class OperationSelectWindow : Window
{
	public enum MODE
	{
		NORMAL,
		EVENT,
	}

	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UIGrid m_Grid;
	[SerializeField] private ScenarioListItem m_MasterItem;

	private List<ScenarioListItem> m_Items = new List<ScenarioListItem>();
	private PlayData.ScenarioData[] m_ScenarioDatas;

	protected override void OnShowed()
	{
		base.OnShowed();
		TutorialWindow.ShowFirst(TutorialData.TUTORIAL_ID.INVENSTIGATION);
	}

	/// <summary>
	/// モードに合わせてシナリオのリストを作成する
	/// </summary>
	public void Setup(MODE mode)
	{
		m_TitleLabel.text = (mode == MODE.NORMAL) ? "メインオペレーション" : "イベントオペレーション";

		// Rows from an earlier Setup are removed and destroyed, so switching modes does not mix
		// lists.
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Grid.RemoveChild(m_Items[i].transform);
			Destroy(m_Items[i].gameObject);
		}
		m_Items.Clear();

		App.Instance.PlayData.LoadScenarioListData();
		// EVENT mode reads the SPECIAL category.
		m_ScenarioDatas = App.Instance.PlayData.FindScenarioDatas(
			(mode == MODE.NORMAL) ? Scenario.LARGE_CATEGORY.NORMAL : Scenario.LARGE_CATEGORY.SPECIAL);

		// 今日の曜日 (Define.WEEK は月曜が1、日曜が7)
		System.DayOfWeek day = System.DateTime.Now.DayOfWeek;
		// System.DayOfWeek counts Sunday as 0 and Monday to Saturday as 1 to 6, so only Sunday
		// needs mapping to 7. Wednesday, for example, casts to 3.
		Define.WEEK today = (day == System.DayOfWeek.Sunday) ? Define.WEEK.SUNDAY : (Define.WEEK)(int)day;

		for (int i = 0; i < m_ScenarioDatas.Length; i++)
		{
			Define.WEEK week = m_ScenarioDatas[i].BaseScenario.Week;
			// A scenario for Tuesday appears only on Tuesdays; ALL_WEEK scenarios appear every
			// day.
			if (!m_ScenarioDatas[i].IsUnlock || (week != Define.WEEK.ALL_WEEK && week != today)) continue;

			if (m_MasterItem.gameObject.activeSelf) m_MasterItem.SetActive(false);
			var item = GameObject.Instantiate(m_MasterItem) as ScenarioListItem;
			item.SetParent(m_Grid.transform);
			item.SetScenarioData(m_ScenarioDatas[i]);
			// Index points into m_ScenarioDatas, not m_Items, so filtered-out scenarios leave
			// gaps, and OnClickListItem still finds the right data.
			item.Index = i;
			item.SetActive(true);
			item.AddButtonEvent(this, "OnClickListItem", true);
			m_Items.Add(item);
		}
		m_Grid.Reposition();
	}

	/// <summary>
	/// リストのシナリオを選択したとき
	/// </summary>
	public void OnClickListItem(ScenarioListItem item)
	{
		OperationSubsectiosWindow window = Window.FindWindow<OperationSubsectiosWindow>();
		window.SetData(m_ScenarioDatas[item.Index]);
		window.Show();
		Hide();
		// The home panel is hidden along with this window while the sub-scenario list is open.
		Panel.FindPanel<HomePanel>().Hide();
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public override void OnClickBackButton()
	{
		Hide();
	}
}
