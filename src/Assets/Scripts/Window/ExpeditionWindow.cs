/*
 * Lists the unlocked expeditions one at a time, sends a team out on the selected one, and settles
 * returned expeditions. OnEnable reloads the list, clamps the selection and collects any results.
 * Update watches the selected expedition while it is out, refreshes its countdown, and collects
 * results when it completes. CollectRewards rolls success for every completed expedition, pays out
 * rewards, frees the team and shows a summary dialog. The start button checks that an expedition
 * can start and then passes it to TeamSettingWindow.
 */
using UnityEngine;

/// <summary>
/// 遠征ウィンドウ（遠征を選んでチームを送り出し、帰還したら報酬を受け取る）
/// </summary>
public class ExpeditionWindow : Window
{
	[SerializeField] private UILabel m_NameLabel;
	[SerializeField] private UILabel m_InfoLabel;
	[SerializeField] private UILabel m_StatusLabel;

	private PlayData.ExpeditionData[] m_Datas = new PlayData.ExpeditionData[0];
	private int m_Index;

	protected override void OnEnable()
	{
		base.OnEnable();
		App.Instance.PlayData.CheckExpeditionUnlocks();
		m_Datas = App.Instance.PlayData.GetExpeditionUnlockDatas();
		// This keeps the selection valid if the list shrank. For example, index 4 with 3
		// expeditions becomes 2, and an empty list gives 0.
		m_Index = Mathf.Clamp(m_Index, 0, Mathf.Max(0, m_Datas.Length - 1));
		CollectRewards();
		ShowData();
	}

	protected override void OnShowed()
	{
		base.OnShowed();
		TutorialWindow.ShowFirst(TutorialData.TUTORIAL_ID.EXPEDITION);
	}

	protected override void Update()
	{
		base.Update();
		if (m_Datas.Length == 0) return;

		// 帰還の確認と残り時間の更新
		PlayData.ExpeditionData data = m_Datas[m_Index];
		if (data.Status == PlayData.ExpeditionData.STATUS.RECIVE)
		{
			data.UpdateStatus();
			if (data.Status == PlayData.ExpeditionData.STATUS.COMPLETE) CollectRewards();
			ShowData();
		}
	}

	// 選択中の遠征を表示する
	private void ShowData()
	{
		if (m_Datas.Length == 0)
		{
			m_NameLabel.text = "遠征がありません";
			m_InfoLabel.text = m_StatusLabel.text = string.Empty;
			return;
		}

		PlayData.ExpeditionData data = m_Datas[m_Index];
		Expedition ex = data.BaseExpedition;
		m_NameLabel.text = (m_Index + 1) + "/" + m_Datas.Length + " " + ex.Name;
		m_InfoLabel.text = "遠征時間：" + ex.TimeRequired + "\n消費スタミナ：" + ex.Stamina;
		if (data.Status == PlayData.ExpeditionData.STATUS.RECIVE)
		{
			System.TimeSpan ts = data.GetTimeLeft();
			// Hours use TotalHours, so 1 day, 2 hours, 3 minutes and 4 seconds shows as
			// "26:03:04".
			PlayData.UnitTeam team = App.Instance.PlayData.FindTeam(Define.TEAM_TYPE.EXPEDITION, data.UnitTeamID);
			m_StatusLabel.text = "遠征中 " + ((team != null) ? team.Name : string.Empty)
				+ "\n残り " + string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
		}
		else
		{
			m_StatusLabel.text = "待機中";
		}
	}

	// 帰還した遠征の成否を判定して報酬を受け取る
	private void CollectRewards()
	{
		PlayData playData = App.Instance.PlayData;
		string message = string.Empty;

		PlayData.ExpeditionData[] datas = playData.GetExpeditionUnlockDatas();
		for (int i = 0; i < datas.Length; i++)
		{
			PlayData.ExpeditionData data = datas[i];
			// Every unlocked expedition is settled here, not only the selected one.
			data.UpdateStatus();
			if (data.Status != PlayData.ExpeditionData.STATUS.COMPLETE) continue;

			PlayData.UnitTeam team = playData.FindTeam(Define.TEAM_TYPE.EXPEDITION, data.UnitTeamID);
			// point is a success chance in percent, and with no team it is 0. Random.Range(0, 100)
			// gives 0 to 99, so a point of 70 succeeds 70% of the time, 0 never succeeds and 100
			// always does.
			int point = (team != null) ? data.BaseExpedition.CheckPoint(team.Units) : 0;
			if (Random.Range(0, 100) < point)
			{
				playData.ItemIncreaseFromReward(data.BaseExpedition.RewardID);
				data.ClearCount++;
				foreach (var m in playData.FindMissionDatasFromCategory(Mission.CATEGORY.EXPEDITION_SUCCESS))
				{
					if (m.IsCheck()) playData.AddMissionCount(m.ID, 1, false);
				}
				Reward reward = App.Instance.FindReward(data.BaseExpedition.RewardID);
				message += data.BaseExpedition.Name + "：成功 " + ((reward != null) ? reward.Name : string.Empty) + "\n";
			}
			else
			{
				message += data.BaseExpedition.Name + "：失敗\n";
			}

			// Whether the expedition succeeds or fails, the team goes back to idle and the
			// expedition to UNRECIVE so it can be started again.
			if (team != null) team.Status = Define.JOB_STATE.IDLE;
			data.Status = PlayData.ExpeditionData.STATUS.UNRECIVE;
			playData.UpdateExpeditionData(data, false);
		}

		// An empty message means nothing was settled, so the save, reload and dialog are skipped.
		if (message == string.Empty) return;

		playData.SaveUserExpeditionTeamData();
		playData.SaveUserMissionData();
		// The unlock check runs again after the clear counts have changed, and the list is
		// reloaded.
		playData.CheckExpeditionUnlocks();
		m_Datas = playData.GetExpeditionUnlockDatas();
		HomeDialogWindow.Show("遠征結果", message, HomeDialogWindow.Buttons.OK);
		Panel.FindPanel<MainHeaderPanel>().Refresh();
	}

	public void OnClickLeftArrowButton()
	{
		if (m_Index <= 0) return;
		m_Index--;
		ShowData();
	}

	public void OnClickRightArrowButton()
	{
		if (m_Datas.Length <= m_Index + 1) return;
		m_Index++;
		ShowData();
	}

	/// <summary>
	/// 出発ボタン：遠征チームを選ぶ
	/// </summary>
	public void OnClickStartButton()
	{
		if (m_Datas.Length == 0) return;
		PlayData.ExpeditionData data = m_Datas[m_Index];
		PlayData playData = App.Instance.PlayData;

		// Only an expedition that is waiting can start; one already out is ignored.
		if (data.Status != PlayData.ExpeditionData.STATUS.UNRECIVE) return;
		if (playData.IsAllTeamDuringExpedition())
		{
			HomeDialogWindow.Show(string.Empty, "出発できるチームがありません", HomeDialogWindow.Buttons.OK);
			return;
		}
		// For example, stamina 8 against a cost of 10 opens the stamina window instead of team
		// selection.
		if (playData.GetPlayerStamina() < data.BaseExpedition.Stamina)
		{
			StaminaWindow.Show("スタミナが足りません");
			return;
		}

		PagePool.FindPagePool<HomePagePool>().LoadUnitPage();
		TeamSettingWindow window = Window.FindWindow<TeamSettingWindow>();
		window.SetMode(TeamSettingWindow.MODE.EXPEDITION);
		window.SetExpeditionData(data);
		window.Show();
		Hide();
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public override void OnClickBackButton()
	{
		Hide();
	}
}
