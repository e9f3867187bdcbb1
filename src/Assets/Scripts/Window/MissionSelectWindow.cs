/*
 * Lists the missions that can be shown as rows. Each row's button either accepts the mission or
 * collects its reward. The list is rebuilt from the play data each time the window is enabled and
 * after every button press.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任務（ミッション）一覧ウィンドウ
/// </summary>
public class MissionSelectWindow : Window
{
	[SerializeField] private MissionListItem m_MasterItem;
	[SerializeField] private UIGrid m_Grid;

	private List<MissionListItem> m_Items = new List<MissionListItem>();

	protected override void OnEnable()
	{
		// 日・週・月の更新
		App.Instance.PlayData.CheckEveryDate();
		SetList();
		base.OnEnable();
	}

	protected override void OnShowed()
	{
		base.OnShowed();
		TutorialWindow.ShowFirst(TutorialData.TUTORIAL_ID.MISSION);
	}

	// 表示できる任務のリストを作成する
	private void SetList()
	{
		// Old rows are removed from the grid and destroyed, and a new row is made for each
		// mission.
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Grid.RemoveChild(m_Items[i].transform);
			Destroy(m_Items[i].gameObject);
		}
		m_Items.Clear();

		PlayData.MissionData[] missions = App.Instance.PlayData.GetViewMissions();
		for (int i = 0; i < missions.Length; i++)
		{
			if (m_MasterItem.gameObject.activeSelf) m_MasterItem.SetActive(false);
			var item = GameObject.Instantiate(m_MasterItem) as MissionListItem;
			m_Grid.AddChild(item.transform);
			item.transform.localScale = Vector3.one;
			item.SetData(missions[i]);
			item.AddOrderButtoEvent(this, "OnClickOrderButton");
			item.SetActive(true);
			m_Items.Add(item);
		}
		m_Grid.Reposition();
	}

	/// <summary>
	/// 任務のボタン：未受注なら受注、達成済みなら報酬を受け取る
	/// </summary>
	public void OnClickOrderButton(MissionListItem item)
	{
		PlayData playData = App.Instance.PlayData;
		PlayData.MissionData data = item.Data;

		// Accepting records the order time, marks the mission RECIVE, re-runs the mission checks
		// and saves.
		if (data.Status == PlayData.MissionData.STATUS.UNRECIVE)
		{
			data.OrderTime = System.DateTime.Now;
			playData.SetMissionStatus(data.ID, PlayData.MissionData.STATUS.RECIVE, false);
			playData.MissionReChecks();
			playData.SaveUserMissionData();
		}
		else if (data.Status == PlayData.MissionData.STATUS.COMPLETE)
		{
			playData.ItemIncreaseFromReward(data.BaseMission.RewardID);
			playData.SetMissionStatus(data.ID, PlayData.MissionData.STATUS.DISABLE, true);

			Reward reward = App.Instance.FindReward(data.BaseMission.RewardID);
			// With no reward found, the message is only "を受け取りました".
			HomeDialogWindow.Show("報酬受取", ((reward != null) ? reward.Name + "\n" : string.Empty) + "を受け取りました", HomeDialogWindow.Buttons.OK);
			Panel.FindPanel<MainHeaderPanel>().Refresh();
		}

		// The rebuild destroys the clicked row, so item must not be used after this line.
		SetList();
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public override void OnClickBackButton()
	{
		Hide();
	}
}
