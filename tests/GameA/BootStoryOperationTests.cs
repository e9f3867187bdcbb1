// Game A (VOCADOL): boot, registration, start, home header and stamina (A1-A4), operations: stage choice, story, search with
// battles, result (A15-A18) and expeditions (A19), each run from the Player's start through the game's own handlers.
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GameA;

public class BootStoryOperationTests
{
	// the commands one by one, the last one's output (Play.Run's Select(..).LastOrDefault() runs only the last command under Mono)
	static string Run(params string[] commands)
	{
		// No commands give "", and each Play.Run output overwrites the last, so only the final
		// command's text is returned.
		string s = "";
		foreach (string c in commands) s = Play.Run(c);
		return s;
	}

	// a device at the title, once the title's loading (registration, sync) is over
	static string Title(bool fresh = true)
	{
		if (fresh) Play.Boot("vocadol");
		else
		{
			// the app started again on the same device
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Play.DataDir);
			Player.Game.Boot("vocadol");
		}
		Run("until Ver 60");
		// Waits at most 60 real seconds, 10 frames per poll; if the title never shows, the
		// callers' asserts fail rather than the loop hanging.
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!Scene.FindScene<TitleScene>().IsShowed && clock.Elapsed.TotalSeconds < 60) Run("frames 10");
		return Run("print");
	}

	// a fresh device at the home screen (the first play's story skipped, its result and the home tutorial closed)
	static PlayData Home()
	{
		Title();
		Run("tap TitleScene.OnTouchScreen", "until StoryScene 60", "tap StoryScene.OnClickSkipButton");
		// Asserted before tapping, so a missing result window fails here and not at a later tap.
		Assert.Contains("window OperationResultWindow", Run("until OperationResultWindow 60"));
		Taps("tap OperationResultWindow.OnClickOKButton", "tap TutorialWindow.OnClickCloseButton");
		// This is the live PlayData, so changes made through it reach the running game; Reload
		// reads what was saved.
		return App.Instance.PlayData;
	}

	// the save as a fresh PlayData reads it back from the encrypted files
	static PlayData Reload()
	{
		var p = new PlayData();
		p.Load();
		return p;
	}

	// taps with a second between them (a window hidden and shown again within its hide tween stays hidden)
	static string Taps(params string[] taps)
	{
		// Taps("a", "b") runs a, seconds 1, b, seconds 1, print.
		return Run(taps.SelectMany(t => new[] { t, "seconds 1" }).Concat(new[] { "print" }).ToArray());
	}

	// home -> operation 1 -> its first open stage (捜査開始: search, 5 stamina) -> the team's start window
	static string StartWindow()
	{
		Taps("tap HomeScene.OnClickOperationButton", "tap TutorialWindow.OnClickCloseButton");
		Taps("tap OperationSelectWindow.OnClickListItem 0");
		return Taps("tap OperationSubsectiosWindow.OnClickListItem 0");
	}

	// in search001-02: an item, the talk event, then the battle, fought until the search is back
	static void WalkThroughBattle()
	{
		Assert.Contains("ゲット！", Taps("tap TutorialWindow.OnClickCloseButton", "tap SearchScene.OnClickSearchButton", "seconds 2"));
		Assert.Contains("物陰から物音がした", Run("tap SearchScene.OnClickSearchButton", "until 物陰から物音がした 30"));
		Taps("tap EventStoryWindow.OnTouchScreen", "tap EventStoryWindow.OnTouchScreen", "seconds 3");
		Taps("tap SearchScene.OnClickSearchButton", "tap TutorialWindow.OnClickCloseButton");
		Assert.Contains("scene BattleScene", Run("until BattleScene 60"));
		// each round the player ends the formation (the drag) and the units fight; a lost fight is continued for a gold coin
		string s = "", battle = "";
		// Capped at 60 rounds of 2 seconds, so a battle that never ends fails at the Assert below.
		for (int i = 0; i < 60 && !s.Contains("scene SearchScene"); i++)
		{
			if (s.Contains("window BattleContinueWindow")) Run("tap BattleContinueWindow.OnClickYesButton");
			else Play.Try("tap BattleScene.OnPress False");
			// All prints are kept so that the HP lines of any round can be matched.
			battle += s = Run("seconds 2", "print");
		}
		Assert.Contains("scene SearchScene", s);
		// the player's unit (120 HP) beside both enemies (Lv1 60, Lv2 90); the enemies' side ends at 0, the player's does not
		Assert.Contains("  120/120\n  60/60\n  90/90\n  120/120\n  150/150\n", battle);
		Assert.Matches("  [1-9]\\d*/120\n  0/150\n", battle);
	}

	[Fact]
	public void A1_BootCachesBundlesLoadsMasterDataAndShowsTitle()
	{
		string s = Title();
		Assert.Contains("scene TitleScene", s);
		// The title shows the version from GameSettings, not a fixed string.
		Assert.Contains("Ver" + VOCADOL.GameSettings.Instance.Version, s);
		// the master tables of the gamedata bundle
		Assert.Equal("第1章 はじまり", App.Instance.FindScenario(1).Name);
		Assert.Equal("初音ミク", App.Instance.FindUnit(11101).Name);
		// This is level 2's stamina; level 1 gives the 22 seen in the header.
		Assert.Equal(24, App.Instance.FindPlayerExp(2).Stamina);
		// the bundles cached, their list kept for the next boot
		Assert.True(File.Exists(Path.Combine(Play.DataDir, "persistent", "SaveData", "assetbundles.txt")));
		Assert.Contains(Directory.GetFileSystemEntries(Path.Combine(Play.DataDir, "bundles")), f => f.Contains("gamedata"));
	}

	[Fact]
	public void A2_RegistrationKeepsTheAccountAndUploads()
	{
		Title();
		PlayData.PlayInfoData info = Reload().Info;
		Assert.False(string.IsNullOrEmpty(info.UserID));
		Assert.False(string.IsNullOrEmpty(info.UserPW));
		// the server stand-in got the statistics and the save (when it runs in this process)
		if (GameServer.Server.DataDir != null)
		{
			Assert.Contains(File.ReadAllLines(Path.Combine(GameServer.Server.DataDir, "vocadol_playdata.txt")), l => l.StartsWith(info.UserID + "\t"));
			Assert.True(File.Exists(Path.Combine(GameServer.Server.DataDir, "vocadol_saves", info.UserID + ".zip")));
		}
		// started again: the account is asked for its status, not registered anew
		Title(false);
		// Each Reload reads the files afresh.
		Assert.Equal(info.UserID, Reload().Info.UserID);
		Assert.Equal(info.UserPW, Reload().Info.UserPW);
	}

	[Fact]
	public void A3_FirstPlayStartsTheStoryThenTheHome()
	{
		Title();
		string s = Run("tap TitleScene.OnTouchScreen", "until 本部 60");
		Assert.Contains("scene StoryScene", s);
		Assert.DoesNotContain("scene HomeScene", s);
		Run("tap StoryScene.OnClickSkipButton", "until OperationResultWindow 60");
		// the next start on this device: the story is cleared, the home comes
		Title(false);
		s = Run("tap TitleScene.OnTouchScreen", "until HomeScene 60");
		Assert.Contains("scene HomeScene", s);
		Assert.DoesNotContain("scene StoryScene", s);
	}

	[Fact]
	public void A4_HeaderShowsThePlayerAndStaminaComesBackEvery180Seconds()
	{
		PlayData p = Home();
		string s = Run("print");
		Assert.Contains("  1\n  無名のマネージャー\n  5\n  0/50\n  22/22\n", s);
		// 22 − 10 = 12; 400 s at one point per 180 s adds 2 whole points, giving 14.
		p.UsePlayerStamina(10);
		// 400 s since the last recovery: two points back, the time of recovery saved
		p.LastStaminaRecoveryDate = DateTime.Now.AddSeconds(-400);
		// Refreshed after the back-dating, so the recovery is computed from that time.
		Panel.FindPanel<MainHeaderPanel>().Refresh();
		Assert.Contains("14/22", Run("seconds 1", "print"));
		Assert.Equal(14, Reload().GetPlayerStamina());
		Assert.InRange((DateTime.Now - Reload().LastStaminaRecoveryDate).TotalSeconds, 0, 60);
		// a clock set back: nothing is added
		p.LastStaminaRecoveryDate = DateTime.Now.AddSeconds(600);
		Assert.Contains("14/22", Run("seconds 1", "print"));
		Assert.Equal(14, Reload().GetPlayerStamina());
	}

	[Fact]
	public void A15_StageChoiceStartsTheSearchWithTheTeamAndUsesStamina()
	{
		PlayData p = Home();
		string s = StartWindow();
		Assert.Contains("window UnitStartingWindow", s);
		Assert.Contains("消費スタミナ：5", s);
		Assert.Contains("捜査チーム1", s);
		// not enough stamina: the stamina window, no search
		p.UsePlayerStamina(20);
		s = Taps("tap UnitStartingWindow.OnClickStartButton");
		Assert.Contains("window StaminaWindow", s);
		Assert.DoesNotContain("scene SearchScene", s);
		// The refused start took no stamina.
		Assert.Equal(2, Reload().GetPlayerStamina());
		// 2 + 20 = 22, and the start below costs 5, which leaves 17.
		p.AddPlayerStamina(20);
		Taps("tap StaminaWindow.OnClickNoButton");
		s = Run("tap UnitStartingWindow.OnClickStartButton", "until 探索開始 60");
		Assert.Contains("scene SearchScene", s);
		Assert.Contains("捜査開始", s);
		Assert.Contains("初音ミク", App.Instance.PlayData.CurrentTeam.FirestUnit.BaseUnit.Name);
		Assert.Equal(17, Reload().GetPlayerStamina());
		Assert.Equal(1, Reload().Info.SearchPlayCount);
	}

	[Fact]
	public void A16_StoryRunsItsScriptAndSavesClearsUnlocksAndItems()
	{
		Title();
		string s = Run("tap TitleScene.OnTouchScreen", "until 本部 60"), all = s;
		// Up to 20 taps, 2 seconds apart; all gathers every print, while s holds only the last
		// one.
		for (int i = 0; i < 20 && !s.Contains("OperationResultWindow"); i++) { Play.Try("tap StoryScene.OnTouchScreen"); all += s = Run("seconds 2", "print"); }
		Assert.Contains("はじめまして！今日から配属されたミクです", all);
		Assert.Contains("初めての任務が始まる", all);
		Assert.Contains("金貨 x5", s);
		PlayData p = Reload();
		Assert.True(p.FindScenarioData(1).FindScenarioItem(1).IsClear);
		Assert.True(p.FindScenarioData(1).FindScenarioItem(2).IsUnlock);
		Assert.False(p.FindScenarioData(1).FindScenarioItem(3).IsUnlock);
		Assert.Contains(p.GetExpeditionUnlockDatas(), e => e.ID == 1);
		// Item 101 is the story's 金貨 x5.
		Assert.Equal(5, p.GetItemCount(101));
		Assert.Equal(1, p.GetItemCount(121));
	}

	[Fact]
	public void A17_SearchWalksFindsItemsFightsAndRetires()
	{
		PlayData p = Home();
		StartWindow();
		Run("tap UnitStartingWindow.OnClickStartButton", "until 探索開始 60");
		WalkThroughBattle();
		Assert.Equal(1, Reload().Info.BattlePlayCount);
		// retired: home, nothing of the search kept
		Taps("tap SearchScene.OnClickMenuButton", "tap SearchMenuWindow.OnClickRetireButton", "tap MessageBoxWindow.OnClickYesButton");
		string s = Run("until HomeScene 60");
		Assert.DoesNotContain("scene SearchScene", s);
		Assert.DoesNotContain("OperationResultWindow", Run("seconds 2", "print"));
		// The items found in the search are not kept after retiring.
		Assert.Equal(0, Reload().GetItemCount(111) + Reload().GetItemCount(112));
		// Stage 2 stays uncleared, unlike after a result.
		Assert.False(Reload().FindScenarioData(1).FindScenarioItem(2).IsClear);
	}

	[Fact]
	public void A18_ResultAppliesExpAndDrops()
	{
		Home();
		StartWindow();
		Run("tap UnitStartingWindow.OnClickStartButton", "until 探索開始 60");
		WalkThroughBattle();
		Assert.Contains("何も見つかりませんでした", Taps("tap SearchScene.OnClickSearchButton", "seconds 2"));
		string s = Run("tap SearchScene.OnClickSearchButton", "until OperationResultWindow 60");
		// the enemies' exp to the player and each unit of the team; the item point's coins and the talk's 2 coins
		ulong exp = ulong.Parse(System.Text.RegularExpressions.Regex.Match(s, "EXP \\+(\\d+)  Lv").Groups[1].Value);
		// The exp of the two enemies together, 10 + 20 = 30.
		Assert.Equal(10ul + 20ul, exp);
		PlayData p = Reload();
		Assert.Equal(exp, p.Exp);
		// Single: the starting unit is the only one owned.
		Assert.Equal(exp, p.Units.Single().Exp);
		// The talk's 2 coins plus 1 or 2 from the item point.
		Assert.InRange(p.GetItemCount(111) + p.GetItemCount(112), 3, 4);
		Assert.True(p.GetItemCount(112) >= 2);
		Assert.True(p.FindScenarioData(1).FindScenarioItem(2).IsClear);
		Assert.True(p.FindScenarioData(1).FindScenarioItem(3).IsUnlock);
		// OK: back to the operation's stages
		Assert.Contains("window OperationSubsectiosWindow", Taps("tap OperationResultWindow.OnClickOKButton"));
	}

	[Fact]
	public void A19_ExpeditionSendsTheTeamAwayAndRewardsOnReturn()
	{
		PlayData p = Home();
		Assert.Contains("近所の見回り", Taps("tap HomeScene.OnClickExpeditionButton", "tap TutorialWindow.OnClickCloseButton"));
		// the expedition team is empty: nobody leaves
		Taps("tap ExpeditionWindow.OnClickStartButton", "tap TeamSettingWindow.OnClickStartButton");
		// Still 22: an empty team is not charged stamina.
		Assert.Equal(22, Reload().GetPlayerStamina());
		// a second unit (the first one works in the operation team) in expedition team 1
		var unit = new PlayData.UnitData(App.Instance.FindUnit(11201));
		p.AddUnitData(unit);
		p.SetExpeditionTeamUnit(0, 0, unit, true);
		string s = Taps("tap TeamSettingWindow.OnClickStartButton");
		Assert.Contains("遠征中 遠征チーム1", s);
		PlayData r = Reload();
		// 22 − 5 = 17 for the expedition.
		Assert.Equal(17, r.GetPlayerStamina());
		Assert.Equal(PlayData.ExpeditionData.STATUS.RECIVE, r.Expeditions.Single(e => e.ID == 1).Status);
		Assert.Equal(Define.JOB_STATE.EXPEDITION, r.ExpeditionTeams[0].Status);
		// 5 s later the team is back: reward 101 (10 fire coins), the team free again
		Assert.Contains("近所の見回り：成功 見回りの成果", Run("until 遠征結果 30"));
		r = Reload();
		// Item 111 is the 10 fire coins of reward 101.
		Assert.Equal(10, r.GetItemCount(111));
		Assert.Equal(PlayData.ExpeditionData.STATUS.UNRECIVE, r.Expeditions.Single(e => e.ID == 1).Status);
		Assert.Equal(Define.JOB_STATE.IDLE, r.ExpeditionTeams[0].Status);
	}
}
