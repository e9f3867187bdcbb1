/*
 * Sortie screen for one stage. A caller sets the stage with SetSubScenarioData and then calls
 * Setup, which copies the player's selected team index and fills the labels. The arrow buttons
 * page through PlayData teams within bounds. The start button requires a non-empty team, shows
 * OperationUnitWindow when CheckScenarioTeam returns true, and checks stamina. Only then does it
 * spend stamina, count the play, save, clear the stage's new flag and switch to SearchScene with
 * the team's filled slots.
 */
using UnityEngine;

/// <summary>
/// 出撃ウィンドウ（捜査チームを選んでスタミナを使い、捜査を開始する）
/// </summary>
public class UnitStartingWindow : Window
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_StaminaLabel;
	[SerializeField] private UILabel m_TeamNameLabel;
	[SerializeField] private UnitTeamPanel m_TeamPanel;

	private PlayData.ScenarioData.SubScenarioData m_SubScenarioData;
	/// <summary>
	/// A local copy of the team index; paging does not write back to SelectOperationTeamIndex, and
	/// the chosen team is only applied through SetCurrentTeam on start.
	/// </summary>
	private int m_TeamIndex;

	/// <summary>
	/// 開始するステージを設定
	/// </summary>
	public void SetSubScenarioData(PlayData.ScenarioData.SubScenarioData subScenarioData)
	{
		m_SubScenarioData = subScenarioData;
	}

	/// <summary>
	/// 表示内容を設定
	/// </summary>
	public void Setup()
	{
		m_TeamIndex = App.Instance.PlayData.SelectOperationTeamIndex;
		m_TitleLabel.text = m_SubScenarioData.BaseSubScenario.Name;
		m_StaminaLabel.text = "消費スタミナ：" + m_SubScenarioData.BaseSubScenario.Stamina;
		SetTeam();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Skipped until a stage has been set, so an enable before Setup draws nothing; later
		// re-enables, such as returning from team editing, redraw the possibly edited team.
		if (m_SubScenarioData != null) SetTeam();
	}

	// 選択中のチームを表示
	private void SetTeam()
	{
		PlayData.UnitTeam team = App.Instance.PlayData.GetTeamAt(m_TeamIndex);
		m_TeamNameLabel.text = team.Name;
		m_TeamPanel.SetUnitTeam(team);
	}

	public void OnClickLeftArrowButton()
	{
		// Stops at the first team instead of wrapping around.
		if (m_TeamIndex <= 0) return;
		m_TeamIndex--;
		SetTeam();
	}

	public void OnClickRightArrowButton()
	{
		// With 3 teams and index 2, 3 <= 3 returns, so the index never passes the last team.
		if (App.Instance.PlayData.Team.Length <= m_TeamIndex + 1) return;
		m_TeamIndex++;
		SetTeam();
	}

	/// <summary>
	/// チーム編集ボタン
	/// </summary>
	public void OnClickTeamEditButton()
	{
		// The unit page is loaded before the team editor opens, and this window is set as its
		// NextWindow.
		PagePool.FindPagePool<HomePagePool>().LoadUnitPage();
		TeamSettingWindow window = Window.FindWindow<TeamSettingWindow>();
		window.NextWindow = this;
		window.SetMode(TeamSettingWindow.MODE.EDIT);
		window.Show();
		Hide();
	}

	/// <summary>
	/// 出撃ボタン
	/// </summary>
	public void OnClickStartButton()
	{
		PlayData playData = App.Instance.PlayData;
		PlayData.UnitTeam team = playData.GetTeamAt(m_TeamIndex);
		Scenario.SubScenario sub = m_SubScenarioData.BaseSubScenario;

		if (team.ExistUnitCount == 0)
		{
			HomeDialogWindow.Show(string.Empty, "チームにユニットがいません", HomeDialogWindow.Buttons.OK);
			return;
		}

		// 必須キャラ・編成禁止キャラの確認
		playData.SetCurrentTeam(m_TeamIndex);
		if (playData.CheckScenarioTeam(team, m_SubScenarioData.ParentScenario))
		{
			OperationUnitWindow window = Window.FindWindow<OperationUnitWindow>();
			window.Setup(m_SubScenarioData.ParentScenario.BaseScenario);
			window.Show();
			return;
		}

		// Stamina is only checked after the team checks pass, and nothing is spent on any early
		// return.
		if (playData.GetPlayerStamina() < sub.Stamina)
		{
			StaminaWindow.Show("スタミナが足りません");
			return;
		}

		// Stamina, play count and save all happen before the scene change, so leaving the search
		// does not refund the stamina.
		playData.UsePlayerStamina(sub.Stamina);
		playData.Info.SearchPlayCount++;
		playData.SaveUserInfoData();
		playData.SetScenarioNew((uint)sub.ScenarioID, (uint)sub.ID, false);

		SearchSceneParameter param = new SearchSceneParameter();
		param.ScenarioFileName = sub.ScenarioFiliName;
		param.subScenarioData = m_SubScenarioData;
		// Empty slots are skipped, so PlayerUnits holds only filled units, in slot order.
		for (int i = 0; i < team.Units.Length; i++)
		{
			if (team.Units[i] != null) param.PlayerUnits.Add(team.Units[i]);
		}
		SceneManager.Instance.ChangeScene<SearchScene>(param, true);
		Hide();
	}

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	public void OnClickCancelButton()
	{
		Window.FindWindow<OperationSubsectiosWindow>().Show();
		Hide();
	}
}
