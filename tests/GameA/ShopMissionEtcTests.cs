// Game A (VOCADOL): equipment creation/removal, missions, presents, shop, album and the "etc" menu (A13, A14, A20-A30),
// each run from the home screen through the windows' own handlers, as the Player does.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace GameA;

public class ShopMissionEtcTests
{
	// a fresh device at the home screen (once the title's loading is over; the first play's story skipped, its result,
	// the present notice and the home tutorial closed)
	static PlayData Home()
	{
		Title();
		string s = "";
		// Taps the title up to 30 times until either the first story or the home is reached.
		for (int i = 0; i < 30 && !s.Contains("scene StoryScene") && !s.Contains("scene HomeScene"); i++)
			s = Run("tap TitleScene.OnTouchScreen", "seconds 1", "print");
		for (int i = 0; i < 60 && !s.Contains("scene HomeScene"); i++) { Play.Try("tap StoryScene.OnClickSkipButton"); s = Run("seconds 1", "print"); }
		// The header's default manager name only appears once the home is showing.
		s = Run("until 無名のマネージャー 60");
		Assert.True(s.Contains("scene HomeScene"), s);
		Taps("seconds 1", "tap OperationResultWindow.OnClickOKButton");
		// Try, because the notice only appears when the server has presents.
		Play.Try("tap HomeDialogWindow.OnClickOKButton");	// the present notice, when the server has presents
		Taps("seconds 1", "tap TutorialWindow.OnClickCloseButton");
		return App.Instance.PlayData;
	}

	// a fresh device at the title, its loading (registration, sync) over
	static void Title()
	{
		Play.Boot("vocadol");
		string s = Run("until Ver 60");
		// Waits while the loading scene is up or the title is not, with at most 300 steps of 10
		// frames.
		for (int i = 0; i < 300 && (s.Contains("scene LoadingScene") || !s.Contains("scene TitleScene")); i++) s = Run("frames 10", "print");
		Run("seconds 1");
	}

	// the save as a fresh PlayData reads it back from the encrypted files
	static PlayData Reload()
	{
		var p = new PlayData();
		p.Load();
		return p;
	}

	// runs the commands in order, returns what the last one printed (Play.Run's Select(...).LastOrDefault() runs only the last
	// command under Mono's LINQ, which takes the last element of an array's Select without the others)
	static string Run(params string[] commands)
	{
		string r = "";
		foreach (string c in commands) r = Play.Run(c);
		return r;
	}

	// taps with a second between them (a window hidden and shown again within its 0.15 s hide tween stays hidden)
	static string Taps(params string[] taps)
	{
		// Each tap is followed by a second, and the final print makes the return value the screen
		// after the last tap.
		return Run(taps.SelectMany(t => new[] { t, "seconds 1" }).Concat(new[] { "print" }).ToArray());
	}

	static int[] Coins(PlayData p) { return new uint[] { 111, 112, 113, 114, 115, 116 }.Select(p.GetItemCount).ToArray(); }

	[Fact]
	public void A13_EquipmentCreatedForAttributeCoins()
	{
		PlayData p = Home();
		Taps("tap HomeScene.OnClickUnitButton", "tap TutorialWindow.OnClickCloseButton", "tap UnitWindow.OnClickWeponButton",
			"tap WeponWindow.OnClickCreateButton", "tap EquipCreateWindow.OnClickSwordButton", "tap TutorialWindow.OnClickCloseButton");
		// no attribute coins yet
		Assert.Contains("属性コインが不足しています", Taps("tap EquipCreateDetailWindow.OnClickCreateStartButton"));
		Assert.Empty(Reload().Equips);
		// 100 each of coins 111-114 and 10 light coins 115.
		foreach (uint id in new uint[] { 111, 112, 113, 114 }) p.ItemIncrease(id, 100, false);
		p.ItemIncrease(115, 10);
		// two swords of Lv 1 (cost row type 1, Lv 1: 5 of coins 111-114 each), one light coin each
		Taps("tap HomeDialogWindow.OnClickOKButton", "type EquipCreateDetailWindow.m_CountPopupList 2", "tap EquipCreateDetailWindow.OnClickLightCointPlusButton");
		// the level picked again after the count: the costs stay those of two
		Taps("type EquipCreateDetailWindow.m_LvPopupList 10～20", "type EquipCreateDetailWindow.m_LvPopupList 1");
		Assert.Contains("scene EquipCreateScene", Run("tap EquipCreateDetailWindow.OnClickCreateStartButton", "until EquipCreateScene 30"));
		Assert.Contains("window EquipCreateResultWindow", Run("seconds 2", "tap EquipCreateScene.OnTouchScreen", "until EquipCreateResultWindow 30"));
		PlayData saved = Reload();
		Assert.Equal(2, saved.Equips.Length);
		Assert.All(saved.Equips, e => { Assert.Equal(Define.EQUIP_TYPE.SWORD, e.BaseEquip.Type); Assert.Equal(1, e.BaseEquip.Lv); });
		// 100 - 2 × 5 = 90 for coins 111-114, and 10 - 2 = 8 light coins.
		Assert.Equal(new[] { 90, 90, 90, 90, 8, 0 }, Coins(saved));
	}

	[Fact]
	public void A14_EquipmentSortedLockedAndDestroyed()
	{
		PlayData p = Home();
		// One 1002 and two 1001s, added in an order the sort has to change.
		foreach (uint id in new uint[] { 1002, 1001, 1001 }) p.AddEquipReturn(new PlayData.EquipData(App.Instance.FindEquip(id)));
		p.SaveUserEquipData();
		int[] coins = Coins(p);
		Taps("tap HomeScene.OnClickUnitButton", "tap TutorialWindow.OnClickCloseButton", "tap UnitWindow.OnClickWeponButton", "tap WeponWindow.OnClickListButton");
		// sorted by Lv, high first (ties by ID): 1001, 1001, 1002
		Assert.Contains("表示順:Lv降順", Taps("tap EquipListWindow.OnClickSortButton", "tap EquipSortWindow.OnClickSortButtons 2"));
		Assert.Equal(Define.EquipSortMode.LvDes, Reload().EquipSortMode);
		// After the sort, index 2 is the 1002.
		Assert.Contains("シルバーソード", Taps("tap EquipIconItem[2].OnPressed"));
		Taps("tap EquipDetailWindow.OnClickLockButton 0", "tap EquipDetailWindow.OnClickOKButton");
		Assert.True(Reload().Equips.Single(e => e.BaseEquip.ID == 1002).IsLock);
		// the locked one cannot be picked; the two others are destroyed for their sale coins
		Taps("tap EquipListWindow.OnClickBackButton", "tap WeponWindow.OnClickRemoveButton", "tap EquipListWindow.OnClickListItem 2",
			"tap EquipListWindow.OnClickListItem 0", "tap EquipListWindow.OnClickListItem 1");
		Assert.Contains("選択した装備品2個を破棄します", Taps("tap EquipListWindow.OnClickOKButton"));
		Taps("tap EquipRemoveWindow.OnOKButton");
		PlayData saved = Reload();
		Assert.Equal(new uint[] { 1002 }, saved.Equips.Select(e => e.BaseEquip.ID).ToArray());
		// The two destroyed 1001s refund 2 fire coins (111) in total, and nothing else changes.
		coins[0] += 2;
		Assert.Equal(coins, Coins(saved));
	}

	[Fact]
	public void A20_MissionProgressClaimAndDailyReset()
	{
		PlayData p = Home();
		Taps("tap HomeScene.OnClickMissionButton", "tap TutorialWindow.OnClickCloseButton");
		// The button index is mission 7's place in the viewed list, not its ID.
		int item = Array.FindIndex(p.GetViewMissions(), m => m.ID == 7);
		Taps("tap MissionSelectWindow.OnClickOrderButton " + item);
		Assert.Equal(PlayData.MissionData.STATUS.RECIVE, p.FindMissionData(7).Status);
		// tapped again before it is done: nothing to claim
		Taps("tap MissionSelectWindow.OnClickOrderButton " + item);
		Assert.Equal(PlayData.MissionData.STATUS.RECIVE, p.FindMissionData(7).Status);
		// Renaming is what brings mission 7 to 100%.
		Taps("tap MissionSelectWindow.OnClickBackButton", "tap HomeScene.OnClickEtcButton", "tap EtcWindow.OnClickUserInfoButton",
			"type UserInfoWindow.m_UserNameInput ミクP", "tap UserInfoWindow.OnClickBackButton", "tap EtcWindow.OnClickBackButton");
		Assert.Contains("100%", Taps("tap HomeScene.OnClickMissionButton"));
		Assert.Equal(PlayData.MissionData.STATUS.COMPLETE, Reload().FindMissionData(7).Status);
		// a new day: the unclaimed reward (reward 6: stamina medicine x2) goes to the present box, the mission starts over
		int presents = p.Presents.Length;
		// Moving the daily stamp back a day makes the next mission window open run the daily
		// reset.
		p.Info.LastUpdateDailyDate = DateTime.Now.Date.AddDays(-1);
		Taps("tap MissionSelectWindow.OnClickBackButton", "tap HomeScene.OnClickMissionButton");
		Assert.Equal(PlayData.MissionData.STATUS.UNRECIVE, Reload().FindMissionData(7).Status);
		Assert.Equal(presents + 1, Reload().Presents.Length);
		Assert.Equal(new uint[] { 121 }, Reload().Presents.Last().ItemIDs.Where(i => i != 0).ToArray());
		// accepted, done and claimed: the reward is added and the mission closed
		int medicine = p.GetItemCount(121);
		// A name different from the first, so the rename happens again after the mission is
		// accepted.
		Taps("tap MissionSelectWindow.OnClickOrderButton " + item, "tap MissionSelectWindow.OnClickBackButton", "tap HomeScene.OnClickEtcButton",
			"tap EtcWindow.OnClickUserInfoButton", "type UserInfoWindow.m_UserNameInput ミクP2", "tap UserInfoWindow.OnClickBackButton",
			"tap EtcWindow.OnClickBackButton", "tap HomeScene.OnClickMissionButton");
		Assert.Contains("スタミナ回復薬2個", Taps("tap MissionSelectWindow.OnClickOrderButton " + item));
		PlayData saved = Reload();
		Assert.Equal(medicine + 2, saved.GetItemCount(121));
		Assert.Equal(PlayData.MissionData.STATUS.DISABLE, saved.FindMissionData(7).Status);
	}

	[Fact]
	public void A21_PresentsReceivedOneAndAll()
	{
		PlayData p = Home();
		int gold = p.GetItemCount(101), fire = p.GetItemCount(111), units = p.Units.Length;
		p.AddPresentDataFromServer(101, 3, "運営より", "金貨をどうぞ", false);
		p.AddPresentDataFromServer(11201, 1, "運営より", "ユニットをどうぞ", false);
		p.AddPresentDataFromServer(111, 50, "運営より", "火属性コインをどうぞ", true);
		string s = Taps("tap HomeScene.OnClickPresentButton");
		Assert.Contains("ユニットをどうぞ", s);
		// Index 1 is the unit present.
		Assert.Contains("鏡音リン x1", Taps("tap PresentWindow.OnClickItemReceiveButton 1"));
		Assert.Equal(units + 1, Reload().Units.Length);
		// Three presents less the one received leaves 2.
		Assert.Equal(2, Reload().Presents.Length);
		Assert.Contains("プレゼントを受け取りました", Taps("tap RewardDialogWindow.OnClickOKButton", "tap PresentWindow.OnClickAllGetButton"));
		PlayData saved = Reload();
		Assert.Empty(saved.Presents);
		Assert.Equal(gold + 3, saved.GetItemCount(101));
		Assert.Equal(fire + 50, saved.GetItemCount(111));
		// nothing left to receive
		Assert.Contains("受け取れるプレゼントが", Taps("tap HomeDialogWindow.OnClickOKButton", "tap PresentWindow.OnClickAllGetButton"));
	}

	[Fact]
	public void A22_BuyCoinsAsksAgeOnceCapsByAgeAndTheStoreGrantsNothing()
	{
		PlayData p = Home();
		int gold = p.GetItemCount(101);
		Assert.Contains("window AgeAuthWindow", Taps("tap HomeScene.OnClickShopButton", "tap TutorialWindow.OnClickCloseButton", "tap ShopWindow.OnClickBuyCoinButton"));
		// A birth year 14 years back puts the player under 16.
		Taps("type AgeAuthWindow.m_YearLabel " + (DateTime.Now.Year - 14), "type AgeAuthWindow.m_MonthLabel 1", "tap AgeAuthWindow.OnClickOKButton");
		Assert.True(Reload().IsBirthdayAreStored);
		// the store answers unpaid: nothing granted
		Assert.Contains("購入がキャンセルされました", Taps("tap ShopListItem[0].OnClickBuyButton"));
		// under 16: ¥9,800 is over the ¥5,000 cap
		Assert.Contains("買える金貨がありません", Taps("tap HomeDialogWindow.OnClickOKButton", "tap ShopListItem[3].OnClickBuyButton"));
		Assert.Equal(gold, Reload().GetItemCount(101));
		// the age is asked only once
		Assert.DoesNotContain("AgeAuthWindow", Taps("tap HomeDialogWindow.OnClickOKButton", "tap BuyCoinWindow.OnClickBackButton", "tap ShopWindow.OnClickBuyCoinButton"));
	}

	[Fact]
	public void A23_BoxExpansionBoughtWithGoldCoins()
	{
		PlayData p = Home();
		int gold = p.GetItemCount(101), slots = p.UnitListSlot;
		Taps("tap HomeScene.OnClickShopButton", "tap TutorialWindow.OnClickCloseButton", "tap ShopWindow.OnClickBoxExpansionButton");
		// One gold coin buys five more unit slots.
		Assert.Contains("ユニットBOX拡張5枠\\n購入しました", Taps("tap ShopListItem[0].OnClickBuyButton"));
		PlayData saved = Reload();
		Assert.Equal(gold - 1, saved.GetItemCount(101));
		Assert.Equal(slots + 5, saved.UnitListSlot);
		// a team costs 5 gold coins: not enough left
		Assert.Contains("金貨が足りません", Taps("tap HomeDialogWindow.OnClickOKButton", "tap BoxExpansionWindow.OnClickBackButton",
			"tap ShopWindow.OnClickTeamExpansionButton", "tap ShopListItem[0].OnClickBuyButton"));
		Assert.Equal(gold - 1, Reload().GetItemCount(101));
		// Coin 133 stays at 0, so the refused team expansion granted nothing.
		Assert.Equal(0, Reload().GetItemCount(133));
	}

	[Fact]
	public void A24_AlbumShowsOwnedAndUnknownUnits()
	{
		Home();
		string s = Taps("tap HomeScene.OnClickEtcButton", "tap EtcWindow.OnClickAlbumButton");
		// Album number 0001 is owned and shown by name, while 0002 is unknown and shown as ????.
		Assert.Matches(new Regex(@"window AlbumWindow\n  0001\n  ミク\n  0002\n  \?\?\?\?"), s);
		// an unknown unit has no detail; an owned one shows it
		Assert.Contains("window AlbumWindow", Taps("tap UnitListItem[1].Button"));
		Assert.Contains("window UnitDetailWindow\n  新人捜査官\n  初音ミク", Taps("tap UnitListItem[0].Button"));
	}

	[Fact]
	public void A25_RenameIsSaved()
	{
		Home();
		Taps("tap HomeScene.OnClickEtcButton", "tap EtcWindow.OnClickUserInfoButton");
		Assert.Contains("ミクP", Run("type UserInfoWindow.m_UserNameInput ミクP", "print"));
		Assert.Equal("ミクP", Reload().Name);
	}

	[Fact]
	public void A26_SoundVolumesAreSaved()
	{
		Home();
		// One BGM step down gives the saved 0.8.
		Taps("tap HomeScene.OnClickEtcButton", "tap EtcWindow.OnClickSoundButton", "tap SoundWindow.OnClickBGMVolumeDownButton");
		// down past zero stays at zero
		for (int i = 0; i < 6; i++) Run("tap SoundWindow.OnClickSEVolumeDownButton");
		Taps("tap SoundWindow.OnClickBackButton");
		// Setting both volumes to 1 first means the values checked below can only come from the
		// reload.
		SoundManager.BGMVolume = 1f;
		SoundManager.SEVolume = 1f;
		Reload();
		Assert.Equal(0.8f, SoundManager.BGMVolume, 3);
		Assert.Equal(0f, SoundManager.SEVolume, 3);
	}

	[Fact]
	public void A27_HelpPagesAndFirstVisitTutorials()
	{
		Home();
		Taps("tap HomeScene.OnClickEtcButton", "tap EtcWindow.OnClickHelpButton");
		Assert.Contains("1/2", Taps("tap HelpWindow.OnClickHomeHelpButton"));
		Assert.Contains("2/2", Taps("tap TutorialWindow.OnClickNextButton"));
		// Next on the last page goes back to the help window.
		Assert.Contains("window HelpWindow", Taps("tap TutorialWindow.OnClickNextButton"));
		// each other tutorial shows its page (the shop's is checked on its first visit below)
		foreach (string b in new[] { "OnClickMission", "OnClickExpedition", "OnClickUnit", "OnClickUnitPowerUp", "OnClickUnitEvolution", "OnClickUnitEquip",
			"OnClickEquipCreate", "OnClickInvestigation", "OnClickSearch", "OnClicBattle" })
		{ Assert.Contains("1/1", Taps("tap HelpWindow." + b + "HelpButton")); Taps("tap TutorialWindow.OnClickNextButton"); }
		Assert.True(Reload().TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.HOME).isWatch);
		// the shop's tutorial comes on the first visit only
		Assert.False(Reload().TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.SHOP).isWatch);
		Assert.Contains("1/1", Taps("tap HelpWindow.OnClickBackButton", "tap EtcWindow.OnClickBackButton", "tap HomeScene.OnClickShopButton"));
		Taps("tap TutorialWindow.OnClickCloseButton");
		Assert.True(Reload().TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.SHOP).isWatch);
		// On the second visit the shop's tutorial is not shown again.
		Assert.DoesNotContain("TutorialWindow", Taps("tap ShopWindow.OnClickBackButton", "tap HomeScene.OnClickShopButton"));
	}

	[Fact]
	public void A28_BackToTheTitle()
	{
		Home();
		Taps("tap HomeScene.OnClickEtcButton", "tap EtcWindow.OnClickTitleButton");
		// "no" keeps the home
		Assert.Contains("scene HomeScene", Taps("tap HomeDialogWindow.OnClickNoButton"));
		string s = Taps("tap EtcWindow.OnClickTitleButton", "tap HomeDialogWindow.OnClickYesButton");
		s = Run("until TitleScene 30", "seconds 2", "print");
		Assert.Contains("scene TitleScene", s);
		Assert.DoesNotContain("scene HomeScene", s);
		// the home's windows and header went with the home
		Assert.DoesNotContain("window", s);
		Assert.DoesNotContain("無名のマネージャー", s);
	}

	// the old device uploads its save and shows the code; returns the code
	static string IssueCode()
	{
		Taps("tap HomeScene.OnClickEtcButton", "tap EtcWindow.OnClickChangeTerminalButton");
		Assert.Contains("サーバーへの保存が完了しました", Taps("tap ChangeTerminalWindow.OnClickChangeTerminalButton"));
		string s = Run("tap MessageBoxWindow.OnClickOKButton", "until ChangeTerminalCodeWindow 30");
		// the title with its code window only: the home's windows and header went with the home
		Assert.DoesNotContain("window EtcWindow", s);
		Assert.DoesNotContain("無名のマネージャー", Run("seconds 1", "print"));
		// The code is the digits on the line right under the window's name.
		return Regex.Match(s, @"window ChangeTerminalCodeWindow\n  (\d+)").Groups[1].Value;
	}

	[Fact]
	public void A29_TakeoverCodeIssuedAndCancelled()
	{
		Home();
		string code = IssueCode();
		Assert.NotEqual("", code);
		Assert.Contains("機種変更をキャンセルしました", Taps("tap ChangeTerminalCodeWindow.OnClickCancelButton", "seconds 1"));
		// cancelled: the code no longer takes the save over on a new device
		Title();
		Run("tap TitleScene.OnTouchChangeDeviceButton", "seconds 1", "type DataTakeoverWindow.m_CodeInput " + code);
		Assert.Contains("機種変更に失敗しました", Taps("tap DataTakeoverWindow.OnClickSendButton", "seconds 2"));
	}

	[Fact]
	public void A30_TakeoverOnANewDevice()
	{
		Home();
		Taps("tap HomeScene.OnClickEtcButton", "tap EtcWindow.OnClickUserInfoButton", "type UserInfoWindow.m_UserNameInput 旧端末P",
			"tap UserInfoWindow.OnClickBackButton", "tap EtcWindow.OnClickBackButton");
		string oldUid = App.Instance.PlayData.Info.UserID;
		string code = IssueCode();
		Title();
		string newUid = App.Instance.PlayData.Info.UserID;
		// a wrong code
		Run("tap TitleScene.OnTouchChangeDeviceButton", "seconds 1", "type DataTakeoverWindow.m_CodeInput 1234");
		Assert.Contains("機種変更に失敗しました", Taps("tap DataTakeoverWindow.OnClickSendButton", "seconds 2"));
		Assert.NotEqual("旧端末P", Reload().Name);
		// Closes the failure message and waits for the title to be ready again.
		Run("tap MessageBoxWindow.OnClickOKButton", "seconds 3", "until Ver 60", "seconds 3");
		Run("tap TitleScene.OnTouchChangeDeviceButton", "seconds 1", "type DataTakeoverWindow.m_CodeInput " + code);
		Assert.Contains("機種変更が完了しました", Taps("tap DataTakeoverWindow.OnClickSendButton", "seconds 2"));
		PlayData saved = Reload();
		Assert.Equal("旧端末P", saved.Name);
		// The takeover brings the old save's name but keeps the new device's user ID.
		Assert.Equal(newUid, saved.Info.UserID);
		Assert.NotEqual(oldUid, newUid);
	}
}
