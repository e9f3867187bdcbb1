// Game A (VOCADOL) jobs A5-A12 from the Player's start: stamina recovery, gacha, unit box, power-up, evolution,
// destruction, teams, equipment. Each test boots a new device, reaches the home screen, taps the windows' handlers
// and reads the result back from the saved (encrypted) files through a fresh PlayData.
using System;
using System.Linq;
using Xunit;

namespace GameA;

/// <summary>
/// Each test starts from a new device through Home(), so no test depends on another's saved state.
/// </summary>
public class UnitGachaEquipTests
{
	// a new device: title, the first story skipped, the home screen
	static PlayData Home()
	{
		Play.Boot("vocadol");
		string s = Play.Run("until Ver 60");
		// Waits for the title's loading in steps of 10 frames, at most 60 times, so a stuck load
		// reaches the asserts below instead of hanging.
		for (int i = 0; i < 60 && s.Contains("scene LoadingScene"); i++) s = Play.Run("frames 10", "print");	// the title's loading
		// Play.Try returns text instead of throwing, so the title is tapped again until its
		// handler answers "tapped".
		for (int i = 0; i < 60 && !Play.Try("tap TitleScene.OnTouchScreen").StartsWith("tapped"); i++) Play.Run("frames 10");
		s = Play.Run("until StoryScene 60");
		Assert.True(s.Contains("scene StoryScene"), s);
		// The skip is tapped once a second until home appears. Try keeps a missing skip button
		// from ending the loop early.
		for (int i = 0; i < 60 && !s.Contains("scene HomeScene"); i++) { Play.Try("tap StoryScene.OnClickSkipButton"); s = Play.Run("seconds 1", "print"); }
		Assert.True(s.Contains("scene HomeScene"), s);
		// Closes the windows the first home shows, so later taps reach the home screen's own
		// handlers.
		Play.Run("seconds 2", "tap OperationResultWindow.OnClickOKButton", "seconds 1", "tap TutorialWindow.OnClickCloseButton", "seconds 1");
		return App.Instance.PlayData;
	}

	/// <summary>
	/// A fresh PlayData loaded from the files, so asserts see what was saved rather than the
	/// in-memory state.
	/// </summary>
	static PlayData Reload()
	{
		var p = new PlayData();
		p.Load();
		return p;
	}

	// A5: short of stamina at an expedition's start, the stamina window adds a full bar (what is left stays as over-stamina)
	// for 1 item 121, then, with no item left (the item button does nothing), for 1 gold coin
	[Fact]
	public void StaminaIsRefilledForAnItemOrAGoldCoin()
	{
		PlayData p = Home();
		// The delta may be negative, so item 121 ends at exactly 1 whatever the start count (3
		// held gives -2).
		p.ItemIncrease(121, 1 - p.GetItemCount(121));
		p.ItemIncrease(101, 1);
		int gold = p.GetItemCount(101), max = p.MaxStamina;
		// Leaves 2 stamina. A full bar on top gives max + 2, kept as over-stamina.
		p.UsePlayerStamina(max - 2);
		Assert.Contains("スタミナが足りません", Play.Run("tap HomeScene.OnClickExpeditionButton", "seconds 1", "tap ExpeditionWindow.OnClickStartButton", "print"));
		Play.Run("tap StaminaWindow.OnClickStaminaItemButton", "seconds 1");
		Assert.Equal(max + 2, Reload().GetPlayerStamina());
		Assert.Equal(0, Reload().GetItemCount(121));
		// p is App.Instance.PlayData, the live data, so this takes the game itself back to 2
		// stamina.
		p.UsePlayerStamina(p.GetPlayerStamina() - 2);
		// Closes the shortage message and tries the start again to bring the stamina window back.
		Play.Run("tap HomeDialogWindow.OnClickOKButton", "seconds 1", "tap ExpeditionWindow.OnClickStartButton", "seconds 1");
		Play.Run("tap StaminaWindow.OnClickStaminaItemButton", "seconds 1");		// no item left: nothing happens
		Assert.Equal(2, p.GetPlayerStamina());
		Assert.Contains("スタミナが全回復しました", Play.Run("tap StaminaWindow.OnClickYesButton", "seconds 1", "print"));
		Assert.Equal(max + 2, Reload().GetPlayerStamina());
		// Gold was read after the +1 above, so exactly one coin is spent.
		Assert.Equal(gold - 1, Reload().GetItemCount(101));
	}

	// a draw: the confirmation's Yes, then the letters opened one tap at a time until the home is back
	static void Gacha(string button, string type, string cost)
	{
		// The Yes handler takes the draw type and the cost as its arguments.
		Play.Run("tap GachaWindow." + button, "seconds 1", "tap GachaWindow.OnClickPopupYesButton " + type + " " + cost);
		Assert.DoesNotContain("timeout", Play.Run("until scene GachaScene 30"));
		string s = "";
		// At most 60 taps, one a second. Try keeps a tap between letters from failing the test.
		for (int i = 0; i < 60 && !s.Contains("scene HomeScene"); i++) { Play.Try("tap GachaScene.OnTouchScreen"); s = Play.Run("seconds 1", "print"); }
		Play.Run("seconds 3");
	}

	// A6: normal (attribute coins), rare ten (gold) and event single draws from tables 1-3; costs paid, units saved
	[Fact]
	public void GachaDrawsUnitsFromTheTablesAndPaysTheCosts()
	{
		PlayData p = Home();
		Assert.Contains("属性コイン各50枚で1回", Play.Run("tap HomeScene.OnClickGachaButton", "seconds 1", "print"));	// the normal scout's cost
		Assert.Contains("0 枚", Play.Run("tap GachaWindow.OnClickGacharButton", "seconds 1", "print"));		// the attribute coins held
		Assert.Contains("足りないコインがあります", Play.Run("tap GachaWindow.OnClickPopupYesButton 1 50", "print"));	// no attribute coins yet
		Play.Run("tap HomeDialogWindow.OnClickOKButton", "seconds 1");
		// 60 of each coin against a cost of 50 leaves 10, checked on coin 113 below.
		foreach (uint c in new uint[] { 111, 112, 113, 114 }) p.ItemIncrease(c, 60);
		// Gold set to exactly 55: the ten draw costs 50 (5 left), then the event draw costs 5 (0
		// left).
		p.ItemIncrease(101, 55 - p.GetItemCount(101));
		uint[] before = p.Units.Select(u => u.UniqueID).ToArray();
		Gacha("OnClickGacharButton", "1", "50");
		// Single() also asserts that the normal draw adds exactly one unit.
		Assert.Contains(Drawn(ref before).Single(), new uint[] { 11101, 11201, 11301 });
		Assert.Equal(10, Reload().GetItemCount(113));
		Gacha("OnClickTenRareGachaButton", "0", "50");	// the gacha window is still open: its draw guard was reset when the scene changed
		uint[] ten = Drawn(ref before);
		// The ten draw saves 11 units.
		Assert.Equal(11, ten.Length);
		Assert.All(ten, id => Assert.Contains(id, new uint[] { 11201, 11301, 11102 }));
		Assert.Equal(5, Reload().GetItemCount(101));
		Assert.Equal(1, Reload().Info.GachaR_TenCount);
		Play.Run("tap HomeScene.OnClickHomeButton", "seconds 1", "tap HomeScene.OnClickGachaButton", "seconds 1");
		Gacha("OnClickEventGachaButton", "0", "5");
		Assert.Contains(Drawn(ref before).Single(), new uint[] { 11301, 11102 });
		Assert.Equal(0, Reload().GetItemCount(101));
	}

	// the unit IDs of the saved units that were not there before
	static uint[] Drawn(ref uint[] before)
	{
		// Units are matched by UniqueID, so a second copy of an already owned UnitID is still
		// counted as drawn.
		PlayData.UnitData[] now = Reload().Units;
		uint[] old = before;
		// before is replaced so the next call returns only the units saved after this one.
		before = now.Select(u => u.UniqueID).ToArray();
		return now.Where(u => !old.Contains(u.UniqueID)).Select(u => u.UnitID).ToArray();
	}

	// A7: a unit's detail from the box, its lock switch, the sort window (cancel keeps the mode, OK saves the next one)
	[Fact]
	public void UnitBoxLockAndSortModeAreSaved()
	{
		PlayData p = Home();
		// Adds a second unit, which the list shows at icon 1.
		p.ItemIncrease(11301, 1);
		Define.UnitSortMode mode = p.UnitSortMode;
		Play.Run("tap HomeScene.OnClickUnitButton", "seconds 1", "tap UnitWindow.OnClickUnitListButton", "seconds 1");
		Assert.Contains("巡音ルカ", Play.Run("tap UnitListWindow.OnClickCharaIcon 1", "seconds 1", "print"));
		// Single() asserts the detail window holds exactly one switch. Its onClick delegates are
		// run directly.
		SwitchButton lockSwitch = Window.FindWindow<UnitDetailWindow>().GetComponentsInChildren<SwitchButton>().Single();
		EventDelegate.Execute(lockSwitch.Button.onClick);				// the lock button's click
		Play.Run("seconds 1");
		Assert.True(Reload().Units.Single(u => u.UnitID == 11301).IsLock);
		// Next changes the mode on screen only; Cancel must leave the saved mode as it was.
		Play.Run("tap UnitDetailWindow.OnClickCloseButton", "seconds 1", "tap UnitListWindow.OnClickSearchButton", "seconds 1",
			"tap UnitSearchWindow.OnClickNextButton", "tap UnitSearchWindow.OnClickCancelButton", "seconds 1");
		Assert.Equal(mode, Reload().UnitSortMode);
		// Two Nexts from the saved mode reach EXP, which OK saves.
		Assert.Contains("表示順:EXP", Play.Run("tap UnitListWindow.OnClickSearchButton", "seconds 1", "tap UnitSearchWindow.OnClickNextButton",
			"tap UnitSearchWindow.OnClickNextButton", "tap UnitSearchWindow.OnClickOKButton", "seconds 1", "print"));
		Assert.Equal(Define.UnitSortMode.EXP, Reload().UnitSortMode);
	}

	// A8: power-up without materials is refused; with one material it is used up and the base unit gains its exp; the result skipped
	[Fact]
	public void PowerUpUsesTheMaterialsAndRaisesTheBaseUnit()
	{
		PlayData p = Home();
		p.ItemIncrease(11301, 1);
		// The base unit is found again by its UniqueID after the power-up.
		uint miku = p.Units[0].UniqueID;
		Play.Run("tap HomeScene.OnClickUnitButton", "seconds 1", "tap UnitWindow.OnClickPowerUpButton", "seconds 1", "tap UnitListWindow.OnClickCharaIcon 0", "seconds 1");
		Assert.Contains("素材を選択してください", Play.Run("tap UnitPowerUpWindow.OnClickPowerUpButton", "seconds 1", "print"));
		Play.Run("tap HomeDialogWindow.OnClickOKButton", "tap UnitPowerUpWindow.OnClickMaterialButton", "seconds 1",
			"tap UnitListWindow.OnClickCharaIcon 0", "tap UnitListWindow.OnClickOKButtonEvent", "seconds 1");
		Assert.DoesNotContain("timeout", Play.Run("tap UnitPowerUpWindow.OnClickPowerUpButton", "until scene PowerUpScene 30"));
		Assert.Contains("window UnitPoweUpResultWindow", Play.Run("until スキップ 60", "print"));
		// With the skip shown, OK jumps to the result, so the skip label must be gone afterwards.
		Assert.DoesNotContain("スキップ", Play.Run("tap UnitPoweUpResultWindow.OnClickOKButton", "print"));	// Skip: the result at once, the button OK
		PlayData s = Reload();
		// The material is used up, so only the base unit is left.
		Assert.Single(s.Units);
		PlayData.UnitData u = s.FindUnitData(miku);
		// 150 exp, or 150 × 1.5 = 225 on a great success.
		Assert.Contains(u.Exp, new ulong[] { 150, 225 });				// Luka's material exp, x1.5 on a great success
		Assert.True(u.Lv >= 3);
	}

	// A9: a unit short of level or coins cannot be picked; with both it evolves into 11102 in place, coins paid
	[Fact]
	public void EvolutionPaysCoinsAndReplacesTheUnit()
	{
		PlayData p = Home();
		PlayData.UnitData miku = p.Units[0];
		p.ItemIncrease(111, 10);
		Play.Run("tap HomeScene.OnClickUnitButton", "seconds 1", "tap UnitWindow.OnClickEvolutionButton", "seconds 1");
		Assert.DoesNotContain("window UnitEvolutionWindow", Play.Run("tap UnitListWindow.OnClickCharaIcon 0", "seconds 1", "print"));	// Lv1 < 2
		// AddExp changes only this copy. UpdateUnitData writes it back.
		miku.AddExp(20);
		p.UpdateUnitData(miku);
		// The list is opened again so that it reads the raised level.
		Play.Run("tap HomeScene.OnClickHomeButton", "tap HomeScene.OnClickUnitButton", "seconds 1", "tap UnitWindow.OnClickEvolutionButton", "seconds 1");
		Assert.Contains("window UnitEvolutionWindow", Play.Run("tap UnitListWindow.OnClickCharaIcon 0", "seconds 1", "print"));
		Assert.DoesNotContain("timeout", Play.Run("tap UnitEvolutionWindow.OnClickEvolutionButtonEvent", "until scene EvolutionScene 30"));
		Play.Run("until scene HomeScene 60", "seconds 2");
		PlayData s = Reload();
		Assert.Equal(11102u, s.Units.Single().UnitID);
		// Same UniqueID with a new UnitID: the unit is replaced in place, not removed and
		// re-added.
		Assert.Equal(miku.UniqueID, s.Units.Single().UniqueID);
		// All 10 of coin 111 given above are spent.
		Assert.Equal(0, s.GetItemCount(111));
	}

	// A10: a team member cannot be picked and OK with nothing picked does nothing; two units destroyed for their coins
	[Fact]
	public void DestructionRemovesUnitsAndAddsTheirCoins()
	{
		PlayData p = Home();
		p.ItemIncrease(11301, 1);
		p.ItemIncrease(11201, 1);
		Play.Run("tap HomeScene.OnClickUnitButton", "seconds 1", "tap UnitWindow.OnClickRemoveButton", "seconds 1");
		// Icon 0 is a team member and cannot be picked, so OK has nothing to confirm.
		Assert.DoesNotContain("window UnitDestructionConfirmWindow", Play.Run("tap UnitListWindow.OnClickCharaIcon 0", "tap UnitListWindow.OnClickOKButtonEvent", "seconds 1", "print"));
		Assert.Contains("風属性コイン x2", Play.Run("tap UnitListWindow.OnClickCharaIcon 1", "tap UnitListWindow.OnClickCharaIcon 2", "tap UnitListWindow.OnClickOKButtonEvent", "seconds 1", "print"));
		Play.Run("tap UnitDestructionConfirmWindow.OnClickOKButtonEvent", "seconds 1");
		PlayData s = Reload();
		Assert.Equal(11101u, s.Units.Single().UnitID);
		Assert.Equal(2, s.GetItemCount(112));
		Assert.Equal(3, s.GetItemCount(114));
	}

	// A11: a unit put in the operation team (a member already there cannot be picked again), the team renamed, an expedition team set and renamed
	[Fact]
	public void TeamsAndTeamNamesAreSaved()
	{
		PlayData p = Home();
		p.ItemIncrease(11301, 1);
		p.ItemIncrease(11201, 1);
		Play.Run("tap HomeScene.OnClickUnitButton", "seconds 1", "tap UnitWindow.OnClickTeamButton", "seconds 2", "tap UnitTeamPanel.OnClickUnitIcon 1", "seconds 1");
		// Tapping the unit already in the team leaves the list open.
		Assert.Contains("window UnitListWindow", Play.Run("tap UnitListWindow.OnClickCharaIcon 0", "seconds 1", "print"));	// Miku is in the team
		Play.Run("tap UnitListWindow.OnClickCharaIcon 1", "seconds 2", "type TeamSettingWindow.m_NameInput AlphaTeam", "seconds 1");
		PlayData s = Reload();
		Assert.Equal(new uint[] { 11101, 11301 }, s.Team[0].Units.Where(u => u != null).Select(u => u.UnitID).ToArray());
		Assert.Equal("AlphaTeam", s.Team[0].Name);
		Play.Run("tap TeamSettingWindow.OnClickSwitchButton", "seconds 2", "type TeamSettingWindow.m_NameInput BetaTeam", "seconds 1",
			"tap UnitTeamPanel.OnClickUnitIcon 0", "seconds 1", "tap UnitListWindow.OnClickCharaIcon 2", "seconds 2");
		s = Reload();
		Assert.Equal(11201u, s.ExpeditionTeams[0].Units.Where(u => u != null).Single().UnitID);
		Assert.Equal(new[] { "AlphaTeam", "BetaTeam" }, new[] { s.Team[0].Name, s.ExpeditionTeams[0].Name });	// the name goes to the team shown
		// a member of the operation team put in the expedition team leaves the operation team
		PlayData p2 = App.Instance.PlayData;
		p2.SetExpeditionTeamUnit(0, 1, p2.Team[0].Units.First(u => u != null && u.UnitID == 11301));
		Assert.Equal(new uint[] { 11101 }, p2.Team[0].Units.Where(u => u != null).Select(u => u.UnitID).ToArray());
		Assert.Equal(new uint[] { 11201, 11301 }, Reload().ExpeditionTeams[0].Units.Where(u => u != null).Select(u => u.UnitID).ToArray());
	}
	/// <summary>
	/// Slot 0 of the saved unit, or null when nothing is worn there.
	/// </summary>
	static PlayData.EquipData Slot0(uint uniqueId) { return Reload().FindUnitData(uniqueId).Equips[0]; }

	// A12: no accessory to put on (refused), a microphone put on, taken off, put on again and passed on to another unit
	[Fact]
	public void EquipmentIsPutOnTakenOffAndPassedOn()
	{
		PlayData p = Home();
		// The equipment is saved explicitly before the windows read it.
		p.AddEquip(new PlayData.EquipData(App.Instance.FindEquip(1101)));
		p.SaveUserEquipData();
		p.ItemIncrease(11102, 1);
		uint miku = p.Units[0].UniqueID, other = p.Units[1].UniqueID;
		Play.Run("tap HomeScene.OnClickUnitButton", "seconds 1", "tap UnitWindow.OnClickEquipButton", "seconds 1", "tap UnitListWindow.OnClickCharaIcon 0", "seconds 1");
		// The accessory slot is the second list item and is clicked directly. The taps below reach
		// the first slot.
		Window.FindWindow<EquipUnitWindow>().GetComponentsInChildren<EquipChangeListItem>()[1].OnClickChangeButton();	// the accessory slot
		Assert.Contains("装備できる装備品がありません", Play.Run("seconds 1", "print"));
		// The output is gathered so a failing assert shows what the screens printed.
		string s = Play.Run("tap HomeDialogWindow.OnClickOKButton", "tap EquipChangeListItem.OnClickChangeButton", "seconds 2", "print");
		s += Play.Run("tap EquipListWindow.OnClickListItem 0", "seconds 1", "print");
		Assert.True(Slot0(miku) != null, s);
		Assert.Equal(1101u, Slot0(miku).EquipID);
		Play.Run("tap EquipChangeListItem.OnClickChangeButton", "seconds 2", "tap EquipListWindow.OnClickExclusionItem", "seconds 1");
		Assert.Null(Slot0(miku));
		Play.Run("tap EquipChangeListItem.OnClickChangeButton", "seconds 2", "tap EquipListWindow.OnClickListItem 0", "seconds 1");
		Assert.Equal(1101u, Slot0(miku).EquipID);
		// Putting the worn microphone on a second unit first asks in EquipPassWindow.
		Play.Run("tap EquipUnitWindow.OnClickBackButton", "seconds 1", "tap UnitListWindow.OnClickCharaIcon 1", "seconds 1",
			"tap EquipChangeListItem.OnClickChangeButton", "seconds 2", "tap EquipListWindow.OnClickListItem 0", "seconds 1");
		Assert.Contains("window EquipPassWindow", Play.Run("print"));
		Play.Run("tap EquipPassWindow.OnClickYesButton", "seconds 1");
		Assert.Null(Slot0(miku));
		Assert.Equal(1101u, Slot0(other).EquipID);
	}
}
