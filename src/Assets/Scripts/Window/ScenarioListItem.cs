/*
 * A scroll-list row that shows either a whole scenario (name, progress percent, new and clear
 * marks) or one sub-scenario (name, stamina cost, marks). Only SetSubScenarioData stores its data
 * for the SubScenarioData property, and SetScenarioData leaves that stored value as it was.
 */
using UnityEngine;

/// <summary>
/// 作戦（シナリオ）リストのアイテム
/// </summary>
public class ScenarioListItem : CustomScrollViewItem
{
	[SerializeField] private UILabel	m_NameLabel;
	[SerializeField] private UILabel	m_InfoLabel;	// スタミナ・進捗
	[SerializeField] private GameObject	m_NewMark;
	[SerializeField] private GameObject	m_ClearMark;

	private PlayData.ScenarioData.SubScenarioData m_SubScenarioData;

	public PlayData.ScenarioData.SubScenarioData SubScenarioData { get { return m_SubScenarioData; } }

	public void SetParent(Transform parent)
	{
		// Passing false keeps the row's local values instead of its world placement, and scale is
		// then forced to 1 so the parent's layout does not resize the row.
		transform.SetParent(parent, false);
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 大項目を表示する
	/// </summary>
	public void SetScenarioData(PlayData.ScenarioData scenarioData)
	{
		m_NameLabel.text = scenarioData.BaseScenario.Name;
		// For example, a progress of 40 shows as "40%".
		m_InfoLabel.text = scenarioData.GetProgressPercent() + "%";
		m_NewMark.SetActive(scenarioData.IsNew);
		m_ClearMark.SetActive(scenarioData.IsClear);
	}

	/// <summary>
	/// 小項目を表示する
	/// </summary>
	public void SetSubScenarioData(PlayData.ScenarioData.SubScenarioData subScenarioData)
	{
		// Kept so callers can read the chosen stage back through SubScenarioData.
		m_SubScenarioData = subScenarioData;
		m_NameLabel.text = subScenarioData.BaseSubScenario.Name;
		m_InfoLabel.text = "スタミナ " + subScenarioData.BaseSubScenario.Stamina;
		m_NewMark.SetActive(subScenarioData.IsNew);
		m_ClearMark.SetActive(subScenarioData.IsClear);
	}
}
