/*
 * Shows which characters a scenario requires and which it forbids, as two rows of icons. Setup
 * fills each row from the scenario's ID arrays, hides unused slots and shows a "none" label when a
 * row has no visible icon. The team edit button opens the team setting window in edit mode with
 * the select window as its next window, then hides both this window and the select window.
 */
using UnityEngine;

public class OperationUnitWindow : Window
{
	[SerializeField]
	private UIAtlas m_DefaultAtlas;
	[SerializeField]
	private UIAtlas m_OpAtlas;
	[SerializeField]
	private UISprite[] m_NeedCharaIcons;
	[SerializeField]
	private UILabel m_NeedCharaNoneLabel;
	[SerializeField]
	private UISprite[] m_ExclusionIcons;
	[SerializeField]
	private UILabel m_ExclusionNoneLabel;
	private Scenario m_Scenario;


	public void Setup(Scenario scenario)
	{
		m_Scenario = scenario;
		// A null scenario is stored, and the icons are left as they were.
		if (m_Scenario == null) return;

		//必須キャラ
		var needCharaID = scenario.NeedCharaIDs;
		bool isNeed = false;
		// Example: three icons and IDs {12, 0} show icon 0 as sousa_unit_12 and hide icons 1 and
		// 2, one for its zero ID and one for falling past the array. The label is hidden.
		for (int i = 0; i < m_NeedCharaIcons.Length; i++)
		{
			if (i < needCharaID.Length && needCharaID[i] != 0)
			{
				m_NeedCharaIcons[i].spriteName = "sousa_unit_" + needCharaID[i];
				m_NeedCharaIcons[i].gameObject.SetActive(true);
				isNeed = true;
			}
			else
			{
				m_NeedCharaIcons[i].spriteName = "none_icon";
				m_NeedCharaIcons[i].gameObject.SetActive(false);
			}
		}
		m_NeedCharaNoneLabel.gameObject.SetActive(!isNeed);

		//編成禁止
		var exclusionCharaID = scenario.ExclusionCharaIDs;
		isNeed = false;
		for (int i = 0; i < m_ExclusionIcons.Length; i++)
		{
			if (i < exclusionCharaID.Length && exclusionCharaID[i] != 0)
			{
				m_ExclusionIcons[i].spriteName = "sousa_unit_" + exclusionCharaID[i];
				m_ExclusionIcons[i].gameObject.SetActive(true);
				isNeed =  true;
			}
			else
			{
				m_ExclusionIcons[i].spriteName = "none_icon";
				m_ExclusionIcons[i].gameObject.SetActive(false);
			}
		}
		m_ExclusionNoneLabel.gameObject.SetActive(!isNeed);
	}

	public void OnClickOKButton()
	{
        
        Hide();
	}

	public void OnClickCanceleButton()
	{
        
        Hide();
	}

	public void OnClickTeamEditButton()
	{
		PagePool.FindPagePool<HomePagePool>().LoadUnitPage();
		var selectWindow = Window.FindWindow<OperationSelectWindow>();
      
		var team = Window.FindWindow<TeamSettingWindow>();
        team.NextWindow = selectWindow;
		team.SetMode(TeamSettingWindow.MODE.EDIT);
		team.Show();
		Hide();
		selectWindow.Hide();
	}
}
