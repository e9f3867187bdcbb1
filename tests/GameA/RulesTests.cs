// Game A (VOCADOL): the rules that the jobs rest on, through the first commit's own code and the shipped master data
// (the game is booted to the title, so App holds the tables the program loaded itself).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace GameA;

public class RulesTests
{
	/// <summary>
	/// Boots to the title and waits until it is showing. The loop stops after 3000 single frames,
	/// so a title that never shows fails the assert below instead of hanging.
	/// </summary>
	static PlayData Boot()
	{
		Play.Boot("vocadol");
		// The loading screen's version text has to appear within the 60 limit before the title
		// wait starts.
		Assert.Contains("Ver", Play.Run("until Ver 60"));
		for (int i = 0; i < 3000 && !Scene.FindScene<TitleScene>().IsShowed; i++) Play.Run("frames 1");	// the title's sync reloads the save
		Assert.True(Scene.FindScene<TitleScene>().IsShowed);
		return App.Instance.PlayData;
	}

	// the home (the first story skipped), whose level holds the windows and the header
	static PlayData Home()
	{
		Boot();
		string s = Play.Run("tap TitleScene.OnTouchScreen", "until StoryScene 60");
		for (int i = 0; i < 60 && !s.Contains("scene HomeScene"); i++) { Play.Try("tap StoryScene.OnClickSkipButton"); s = Play.Run("seconds 1", "print"); }
		Play.Run("seconds 2", "tap OperationResultWindow.OnClickOKButton", "seconds 1");
		App.Instance.PlayData.ItemIncrease(101, -App.Instance.PlayData.GetItemCount(101));	// the story's gold coins: none, as at the title
		return App.Instance.PlayData;
	}

	// the save as a fresh PlayData reads it back from the encrypted files
	static PlayData Reload()
	{
		var p = new PlayData();
		p.Load();
		return p;
	}

	/// <summary>
	/// Attribute coin counts in the fixed order 111 to 116. The expected arrays in these tests use
	/// the same order, so index 0 is coin 111.
	/// </summary>
	static int[] Coins(PlayData p) { return new uint[] { 111, 112, 113, 114, 115, 116 }.Select(p.GetItemCount).ToArray(); }

	// catches a broken cumulative walk in GachaTable (draws off the table's percentages or outside the table) and a wrong date window
	[Fact]
	public void GachaDrawsFollowTheRatesAndDateWindow()
	{
		Boot();
		GachaTable normal = App.Instance.FindGachaTable(1);
		// 1000 draws of 11 each give 11000 unit IDs, enough for the percentage bands below.
		var drawn = Enumerable.Range(0, 1000).SelectMany(i => normal.GetRandomRates(11)).Select(r => r.UnitID).ToList();
		Assert.Equal(11000, drawn.Count);
		Assert.All(drawn, id => Assert.Contains(id, new uint[] { 11101, 11201, 11301 }));
		// 60% of 11000 is 6600. The band allows three points either way, and the 30% and 10% rates
		// below get the same margin.
		Assert.InRange(drawn.Count(id => id == 11101) / 11000.0, 0.57, 0.63);
		Assert.InRange(drawn.Count(id => id == 11201) / 11000.0, 0.27, 0.33);
		Assert.InRange(drawn.Count(id => id == 11301) / 11000.0, 0.08, 0.12);
		// a table is offered only inside its StartDate..EndDate
		Assert.Null(GachaTable.Crate("9\told\tx.txt\t2000-01-01 00:00:00\t2001-01-01 00:00:00"));
		Assert.Null(GachaTable.Crate("9\tfuture\tx.txt\t2098-01-01 00:00:00\t2099-01-01 00:00:00"));
		Assert.NotNull(GachaTable.Crate("9\tnow\tx.txt\t2000-01-01 00:00:00\t2099-01-01 00:00:00"));
	}

	// catches a gacha that draws or takes coins while one cost coin is short, or takes more than the exact cost
	[Fact]
	public void GachaCostsArePaidOrTheDrawIsRefused()
	{
		PlayData p = Home();
		GachaWindow win = Window.FindWindow<GachaWindow>();
		int units = p.Units.Length;
		// Gives 4 gold coins and 50 each of coins 111-113. Coin 114 gets 49 on the next line, one
		// short of the normal draw's 50.
		foreach (uint c in new uint[] { 101, 111, 112, 113 }) p.ItemIncrease(c, c == 101 ? 4 : 50);
		p.ItemIncrease(114, 49);
		// Opens the rare gacha so the popup handlers below act on the window's current state.
		win.OnClickRareGachaButton();
		win.OnClickPopupYesButton(0, 5);			// rare: 5 gold coins asked, 4 held
		win.OnClickPopupYesButton(1, 50);			// normal: 50 of each of coins 111-114 asked, 114 one short
		Assert.Equal(4, p.GetItemCount(101));
		Assert.Equal(new[] { 50, 50, 50, 49, 0, 0 }, Coins(p));
		Assert.Equal(units, p.Units.Length);

		p.ItemIncrease(101, 1);
		win.OnClickPopupYesButton(0, 5);
		Assert.Equal(0, p.GetItemCount(101));
		Assert.Equal(new[] { 50, 50, 50, 49, 0, 0 }, Coins(p));
		// A fresh load has to see the drawn unit, so the draw is saved as well as held in memory.
		Assert.Equal(units + 1, Reload().Units.Length);
		Assert.Contains(p.Units.Last().BaseUnit.ID, new uint[] { 11201, 11301, 11102 });	// the rare table's units
	}

	// catches wrong level-ups against the cumulative player and unit exp tables, and levels past the tables' end
	[Fact]
	public void ExpRaisesLevelsByTheTables()
	{
		PlayData p = Boot();
		// 250 is past 200 (Lv3) but short of 450 (Lv4), so the level is 3 and the exp is kept
		// whole.
		p.AddPlayerExp(250);					// Lv2 at 50, Lv3 at 200, Lv4 at 450
		Assert.Equal(3, p.Lv);
		Assert.Equal(250ul, p.Exp);
		Assert.Equal(26, p.MaxStamina);
		Assert.Equal(26, p.GetPlayerStamina(false));	// a level-up refills stamina
		p.AddPlayerExp(1000000);
		Assert.Equal(20, p.Lv);					// the table's last level

		// A bare UnitData with no save behind it, so only the exp table drives its level.
		var unit = new PlayData.UnitData(App.Instance.FindUnit(11101));	// exp table 1: Lv2 20, Lv3 80, Lv4 180, Lv5 320
		unit.AddExp(200);
		Assert.Equal(4, unit.Lv);
		Assert.Equal(200ul, unit.Exp);
		Assert.Equal(320ul, unit.NextLvExp);
		// 200 + 7100 = 7300, which is past Lv20's 7220 and short of Lv21's 8000.
		unit.AddExp(7100);						// 7300: Lv20 at 7220, Lv21 at 8000
		Assert.Equal(20, unit.Lv);
		unit.AddExp(10000000);
		Assert.Equal(99, unit.Lv);				// the level cap
	}

	// catches a miss chance that stays at 5% between a quarter and four times the attacker's dexterity (equal: 20%)
	[Fact]
	public void BattleMissChanceScalesWithDexterity()
	{
		Boot();
		// BattleUnit is a component made here without its usual setup, so its private unit data is
		// set by reflection.
		FieldInfo data = typeof(BattleUnit).GetField("m_UnitData", BindingFlags.NonPublic | BindingFlags.Instance);
		var units = new BattleUnit[2];
		for (int i = 0; i < 2; i++)
		{
			units[i] = new UnityEngine.GameObject("unit" + i).AddComponent<BattleUnit>();
			data.SetValue(units[i], new PlayData.UnitData(App.Instance.FindUnit(11101)));
		}
		Assert.True(units[0].DEX > 0);
		// 4000 attacks between equal units at 20% expect 800 misses. The 650-950 band keeps a flat
		// 5% (about 200) out.
		int misses = Enumerable.Range(0, 4000).Count(i => BattleUnit.CalcDamage(units[0], units[1], true).isMiss);
		Assert.InRange(misses, 650, 950);
	}

	// catches strengthening that passes the strengthening table's value for the unit's level, or ignores the level's row
	[Fact]
	public void PowerUpStrengtheningStopsAtTheTableCap()
	{
		PlayData p = Home();
		UnitPowerUpWindow win = Window.FindWindow<UnitPowerUpWindow>();
		PlayData.UnitData baseUnit = p.Units[0];
		// Each call makes five new 11102 units and adds them to the save, so the power-up has its
		// own materials to use up.
		Func<PlayData.UnitData[]> materials = () => Enumerable.Range(0, 5).Select(i => { var m = new PlayData.UnitData(App.Instance.FindUnit(11102)); p.AddUnitData(m); return m; }).ToArray();

		win.SetUnitData(baseUnit);
		win.SetMaterialUnitDatas(materials());		// Lv1 → below Lv10: the table's Lv0 row caps everything at 0
		win.OnClickPowerUpButton();
		Assert.Equal(0, baseUnit.GetStengtheningMaxHP());
		Assert.True(baseUnit.Lv > 1);
		Assert.Single(p.Units);					// materials used up

		// Exp is set to table 1's Lv10 value so that level and exp agree before the next
		// power-ups.
		baseUnit.Lv = 10; baseUnit.Exp = App.Instance.UnitExpTable.GetExp(1, 10);
		for (int i = 0; i < 2; i++)				// 5 × 11102 give hp 40, def/str/dex/spd 10; row Lv10 caps hp 50, others 10
		{
			win.SetUnitData(baseUnit);
			win.SetMaterialUnitDatas(materials());
			win.OnClickPowerUpButton();
		}
		// Material exp raises the level, but not far enough to reach the table's next row.
		Assert.InRange(baseUnit.Lv, 11, 19);
		Assert.Equal(new[] { 50, 10, 10, 10, 10 }, new[] { baseUnit.GetStengtheningMaxHP(), baseUnit.GetStengtheningDEF(),
			baseUnit.GetStengtheningSTR(), baseUnit.GetStengtheningDEX(), baseUnit.GetStengtheningSPD() });
		// The capped value has to survive a reload, not just hold in memory.
		Assert.Equal(50, Reload().FindUnitData(baseUnit.UniqueID).GetStengtheningMaxHP());
	}

	// catches unit sale refunds paid in the wrong attribute coins or units kept, and evolution that does not check or take its coins
	[Fact]
	public void DestructionRefundsAndEvolutionCosts()
	{
		PlayData p = Home();
		var rin = new PlayData.UnitData(App.Instance.FindUnit(11201));	// sale 0:2:0:0:0:0
		var luka = new PlayData.UnitData(App.Instance.FindUnit(11301));	// sale 0:0:0:3:0:0
		p.AddUnitData(rin); p.AddUnitData(luka);
		var destroy = Window.FindWindow<UnitDestructionConfirmWindow>();
		destroy.SetUnitDatas(new[] { rin, luka });
		destroy.OnClickOKButtonEvent();
		// Rin sells for 2 of coin 112 and Luka for 3 of coin 114. Nothing else changes.
		Assert.Equal(new[] { 0, 2, 0, 3, 0, 0 }, Coins(Reload()));
		Assert.Single(Reload().Units);

		// evolution of 11101 (Lv2 needed, 10 fire coins) into 11102: refused while short, paid when held
		PlayData.UnitData miku = p.Units[0];
		// 100 exp is past table 1's Lv3 at 80, so the Lv2 requirement is met. Only the coins are
		// missing.
		miku.AddExp(100);
		Assert.False(p.IsHaveEvolutionCost(miku));
		p.ItemIncrease(111, 10);
		Assert.True(p.IsHaveEvolutionCost(miku));
		var evo = Window.FindWindow<UnitEvolutionWindow>();
		// scene data the stand-in leaves empty: the cost view's six coin labels
		var cost = (UnitEvolutionCostView)typeof(UnitEvolutionWindow).GetField("m_CostView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(evo);
		// Setup writes to these six labels, so they must exist before it runs.
		foreach (string f in new[] { "m_CostLabels", "m_HaveCountLabels" })
			typeof(UnitEvolutionCostView).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cost,
				Enumerable.Range(0, 6).Select(i => new UnityEngine.GameObject().AddComponent<UILabel>()).ToArray());
		evo.Setup(miku);
		evo.OnClickEvolutionButtonEvent();
		PlayData after = Reload();
		// Exactly the 10 fire coins are taken, leaving only the sale coins from above.
		Assert.Equal(new[] { 0, 2, 0, 3, 0, 0 }, Coins(after));
		Assert.Equal(11102u, after.FindUnitData(miku.UniqueID).BaseUnit.ID);
		Assert.Single(after.Units);				// the base unit is replaced, not kept
	}

	// catches missions that never reset, reset twice a day, lose or mistake an unclaimed reward, or reset weekly/monthly ones daily
	[Fact]
	public void MissionResetsTurnUnclaimedRewardsIntoPresents()
	{
		PlayData p = Boot();
		// The first check stamps today, so the second one below is a same-day call.
		p.CheckEveryDate();
		int presents = p.Presents.Length;
		p.FindMissionData(7).ChangeStatus(PlayData.MissionData.STATUS.COMPLETE);	// daily, done, not claimed; its reward is 6
		p.FindMissionData(6).SetCount(1);										// daily, half done
		p.FindMissionData(4).SetCount(2);										// weekly
		p.FindMissionData(5).SetCount(3);										// monthly
		p.SaveUserMissionData();
		p.CheckEveryDate();														// same day: nothing resets
		Assert.Equal(1, p.FindMissionData(6).Count);
		Assert.Equal(presents, p.Presents.Length);

		// Moving the daily stamp back a day makes the next check a new day for daily missions
		// only.
		p.Info.LastUpdateDailyDate = DateTime.Now.Date.AddDays(-1);
		p.CheckEveryDate();
		Assert.Equal(PlayData.MissionData.STATUS.UNRECIVE, p.FindMissionData(7).Status);
		Assert.Equal(0, p.FindMissionData(6).Count);
		// The weekly and monthly counts are untouched by a daily reset.
		Assert.Equal(2, p.FindMissionData(4).Count);
		Assert.Equal(3, p.FindMissionData(5).Count);
		Assert.Equal(presents + 1, p.Presents.Length);
		Assert.Equal(2, p.Presents.Last().GetItemCount(121));					// reward 6: 2 stamina medicines

		// 8 days is over a week, and a month and a day is over a month, so both resets are due.
		p.Info.LastUpdateWeeklyDate = DateTime.Now.Date.AddDays(-8);
		p.Info.LastUpdateMonthlyDate = DateTime.Now.Date.AddMonths(-1).AddDays(-1);
		p.CheckEveryDate();
		PlayData saved = Reload();
		Assert.Equal(0, saved.FindMissionData(4).Count);
		Assert.Equal(0, saved.FindMissionData(5).Count);
		// The weekly and monthly missions were not complete, so their resets add no present.
		Assert.Equal(presents + 1, saved.Presents.Length);
	}

	// catches stamina that does not come back (+1 per 180 s), passes the maximum, is not saved, spends the overflow last, or a header counter that never starts again
	[Fact]
	public void StaminaRegeneratesAndOverflowIsSpentFirst()
	{
		PlayData p = Home();
		Assert.Equal(22, p.MaxStamina);
		p.SetPlayerStamina(10);
		// 420 s holds two whole 180 s periods (360 s), so 10 + 2 = 12. The leftover 60 s gives
		// nothing yet.
		p.LastStaminaRecoveryDate = DateTime.Now.AddSeconds(-7 * 60);	// two whole periods of 180 s
		MainHeaderPanel header = Panel.FindPanel<MainHeaderPanel>();
		header.gameObject.SetActive(true);
		header.Refresh();
		// The header's counter applies the recovery during these frames.
		Play.Run("frames 5");
		Assert.Equal(12, p.GetPlayerStamina());
		Assert.Equal(12, Reload().GetPlayerStamina());

		// 10 hours is 200 periods, far more than needed, so stamina stops at the maximum of 22.
		p.LastStaminaRecoveryDate = DateTime.Now.AddHours(-10);
		Play.Run("frames 5");
		Assert.Equal(22, p.GetPlayerStamina());

		p.AddPlayerStamina(p.MaxStamina);		// recovery beyond the maximum is kept as overflow
		Assert.Equal(44, p.GetPlayerStamina());
		Assert.Equal(44, Reload().GetPlayerStamina());
		// 44 - 30 = 14. The 22 overflow goes first, then 8 of the base 22, so no overflow is left.
		p.UsePlayerStamina(30);
		Assert.Equal(14, p.GetPlayerStamina());
		Assert.Equal(0, p.OverStamina);

		// the counter, stopped at the maximum, runs again once stamina is spent and the header refreshed
		p.SetPlayerStamina(p.MaxStamina);
		Play.Run("frames 10");
		// 22 - 12 = 10, and the next two periods bring it back to 12 only if the counter
		// restarted.
		p.UsePlayerStamina(12);
		header.Refresh();
		p.LastStaminaRecoveryDate = DateTime.Now.AddSeconds(-7 * 60);
		Play.Run("frames 5");
		Assert.Equal(12, p.GetPlayerStamina());
	}

	// catches a save that loses or shifts a column, files written in plain text, and a cipher that does not read back its own output
	[Fact]
	public void SaveAndLoadRoundTripThroughTheEncryptedFiles()
	{
		PlayData p = Boot();
		p.SetUserName("テスト隊長");
		p.AddPlayerExp(60);
		p.ItemIncrease(101, 7);
		p.ItemIncrease(121, 2);
		p.Birthday = new DateTime(2001, 4, 1);
		p.IsBirthdayAreStored = true;
		p.UnitSortMode = Define.UnitSortMode.Chara;
		PlayData.UnitData u = p.Units[0];
		u.AddExp(100);
		u.SetStengtheingSTR(7);
		u.IsLock = true;
		p.Save();

		string file = App.Instance.SAVEDATA_DIRECTORYNAME + "/playerdata.txt";
		// The name is missing from the raw bytes but present once decrypted, so the file is not
		// stored as plain text.
		Assert.DoesNotContain("テスト隊長", File.ReadAllText(file));
		Assert.Contains("テスト隊長", Define.ReadText(file));

		PlayData q = Reload();
		Assert.Equal("テスト隊長", q.Name);
		Assert.Equal(2, q.Lv);
		Assert.Equal(60ul, q.Exp);
		Assert.Equal(7, q.GetItemCount(101));
		Assert.Equal(2, q.GetItemCount(121));
		Assert.True(q.IsBirthdayAreStored);
		Assert.Equal(new DateTime(2001, 4, 1), q.Birthday);
		Assert.Equal(Define.UnitSortMode.Chara, q.UnitSortMode);
		PlayData.UnitData v = q.FindUnitData(u.UniqueID);
		Assert.Equal(u.Lv, v.Lv);
		Assert.Equal(u.Exp, v.Exp);
		Assert.Equal(u.NextLvExp, v.NextLvExp);
		Assert.Equal(7, v.GetStengtheningSTR());
		Assert.Equal(u.GetSTR(), v.GetSTR());
		Assert.True(v.IsLock);

		var c = new CSCipher(VOCADOL.GameSettings.Instance.CipherKey, VOCADOL.GameSettings.Instance.CipherIV);
		Assert.Equal("uid\tpw\t漢字", c.DecryptRJ256(c.EncryptRJ256("uid\tpw\t漢字")));
	}

	// catches a spending cap not applied by age (unknown or <16: 5000, 16-19: 30000, 20+: none) and coins granted without payment
	[Fact]
	public void CoinPurchasesAreCappedByAgeAndGrantedOnlyWhenPaid()
	{
		PlayData p = Home();
		// the store stand-in is static: a game B boot earlier in this process left its catalogue and handlers there
		typeof(Soomla.Store.SoomlaStore).GetProperty("Initialized").SetValue(null, false);
		Soomla.Store.StoreEvents.OnMarketPurchase = delegate { };
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled = delegate { };
		var win = Window.FindWindow<BuyCoinWindow>();
		win.Show();
		Play.Run("frames 2");
		ShopItem[] packs = App.Instance.GetShopItemsFromCategory(ShopItem.ProductCategory.Coin);
		Action<uint> buy = id =>
		{
			var item = new UnityEngine.GameObject("item" + id).AddComponent<ShopListItem>();
			item.SetupCoinMode(packs.Single(s => s.ID == id), win, "OnClickListBuyButton");
			item.OnClickBuyButton();
		};

		Assert.Equal(-1, p.Age);				// age not given yet
		// Age -1 is treated as under 16, with a cap of 5000.
		buy(57);								// ¥9800 > 5000: refused
		Assert.Contains("買える金貨がありません", Play.Run("print"));
		buy(53);								// ¥4800: asked of the store, which answers unpaid
		Assert.Equal(0, p.GetItemCount(101));
		Soomla.Store.SoomlaStore.CompletePurchaseForTest("53");
		Assert.Equal(50, p.GetItemCount(101));
		// The spent amount is counted only after the purchase completes.
		Assert.Equal(4800ul, Reload().AccountingAmount);	// the amount spent is kept, or a reload lifts the cap

		// 17 years old falls in the 16-19 band, with a cap of 30000.
		p.Birthday = DateTime.Now.Date.AddYears(-17); p.IsBirthdayAreStored = true; p.SavePlayerData();
		// 4800 + 9800 = 14600 spent once this one completes.
		buy(57);
		Soomla.Store.SoomlaStore.CompletePurchaseForTest("57");
		buy(57);								// 14600 + 9800 ≤ 30000: asked of the store
		// The store answers unpaid until CompletePurchaseForTest, so the window shows the cancel
		// message.
		Assert.Contains("購入キャンセル", Play.Run("print"));
		Soomla.Store.SoomlaStore.CompletePurchaseForTest("57");
		Assert.Equal(24400ul, p.AccountingAmount);
		Assert.Equal(250, p.GetItemCount(101));
		// Closes the previous dialog so the next print shows only the new message.
		Play.Run("tap HomeDialogWindow.OnClickOKButton", "frames 30");
		buy(57);								// 24400 + 9800 > 30000: refused, nothing asked of the store
		Assert.Contains("買える金貨がありません", Play.Run("print"));

		// At 20 no cap applies, so the buy reaches the store. It is never completed, so the gold
		// coins stay at 250.
		p.Birthday = DateTime.Now.Date.AddYears(-20); p.SavePlayerData();
		Play.Run("tap HomeDialogWindow.OnClickOKButton", "frames 30");
		buy(57);
		Assert.Contains("購入キャンセル", Play.Run("print"));
		Assert.Equal(250, Reload().GetItemCount(101));
	}

	// catches a wrong team score, expeditions that return early, pay nothing or twice on return, or keep the team away
	[Fact]
	public void ExpeditionsReturnOnTimeAndScoreTheTeam()
	{
		PlayData p = Home();
		Expedition patrol = App.Instance.FindExpedition(2);	// needs 2 units, total Lv2, characters 1 and 2
		PlayData.UnitData miku = p.Units[0];
		var rin = new PlayData.UnitData(App.Instance.FindUnit(11201)); p.AddUnitData(rin);
		// One unit of the two characters needed scores 62, and the full pair scores 100.
		Assert.Equal(62, patrol.CheckPoint(new[] { miku }));
		Assert.Equal(100, patrol.CheckPoint(new[] { miku, rin }));

		PlayData.ExpeditionData data = p.GetExpedition(1);	// 5 seconds, anyone; reward 111 ×10
		PlayData.UnitTeam team = p.ExpeditionTeams[0];
		p.SetExpeditionTeamUnit(0, 0, miku);
		data.UnitTeamID = team.ID;
		// These lines set the state that sending the team out would set, then start the timer.
		data.Status = PlayData.ExpeditionData.STATUS.RECIVE;
		team.Status = Define.JOB_STATE.EXPEDITION;
		data.SetTimer();
		data.UpdateStatus();
		Assert.Equal(PlayData.ExpeditionData.STATUS.RECIVE, data.Status);		// still away

		// An end time in the past makes the next status update treat the team as back.
		data.EndTime = DateTime.Now.AddSeconds(-1);
		var win = Window.FindWindow<ExpeditionWindow>();
		win.Show();
		Play.Run("frames 2");
		Assert.Equal(10, p.GetItemCount(111));
		Assert.Equal(PlayData.ExpeditionData.STATUS.UNRECIVE, data.Status);
		Assert.Equal(Define.JOB_STATE.IDLE, team.Status);
		Assert.Equal(1ul, data.ClearCount);
		// Showing the window again must not pay the reward a second time. The reload below still
		// holds 10.
		win.gameObject.SetActive(false); win.gameObject.SetActive(true);
		Assert.Equal(10, Reload().GetItemCount(111));
	}
}
