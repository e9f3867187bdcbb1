// Game B (VOCADOL CHRONICLE) jobs B9-B20 from the Player's start: teams, expedition, missions, treatment, unit and equipment
// screens. Each test boots a new device past the opening story to the home screen and taps its way on (ids: the layout table;
// "#N" = the N-th active object with that id, a list item's image and its response quad counting as two).
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GameB
{
	/// <summary>
	/// No fixture: each test boots its own device and reads the files it saves.
	/// </summary>
	public class TeamUnitItemTests
	{
		// a device that has seen the opening story (scenario flag 101:0 = 1): the opening's start goes to the home screen
		internal static string Home()
		{
			Play.Boot("chronicle");
			Directory.CreateDirectory(Path.Combine(Play.DataDir, "persistent/DataFile/User"));
			// Written before the run, so the opening's start leads to home, not the story.
			File.WriteAllText(Path.Combine(Play.DataDir, "persistent/DataFile/User/ScenarioFlagInfo_txt.bytes"), "101\t0\t1\n");
			CSTransit.mTransitionID = CSTransit.mModalTransitionID = TransitionID.self;   // the screens of the previous test's device
			string s = Play.Run("until screen: opening 120", "frames 30");
			// At most three taps; the loop stops as soon as 100008 is printed, and the assertion
			// below fails otherwise.
			for (int i = 0; i < 3 && !s.Contains("100008"); i++) s = Play.Run("tap 800002", "frames 30", "until 100008 10");
			Assert.Contains("screen: home", s);
			return s;
		}

		// each tap followed by a few frames and a look at the screen, as at the Player's prompt
		static string Do(params string[] taps)
		{
			// Only the last tap's print is returned; no taps gives null.
			string s = null;
			foreach (string t in taps) s = Play.Run(t, "frames 3", "print");
			return s;
		}

		/// <summary>
		/// Reads what the game saved; lines starting with "//" are skipped, and a missing file
		/// throws.
		/// </summary>
		internal static string[] Rows(string name) { return File.ReadAllLines(Path.Combine(Play.DataDir, "persistent/DataFile/User/" + name + "_txt.bytes")).Where(l => !l.StartsWith("//")).ToArray(); }

		/// <summary>
		/// The first row whose first tab field is the key; null when none, as the removal checks
		/// rely on.
		/// </summary>
		static string Row(string name, string key) { return Rows(name).FirstOrDefault(l => l.Split('\t')[0] == key); }

		/// <summary>
		/// Column 1 is the possession count; throws if the item has no row.
		/// </summary>
		static int Item(int id) { return int.Parse(Row("ItemUserInfo", id.ToString()).Split('\t')[1]); }

		// on team build: team 1 = ミク(1), リン(2); team 2 = レン(3). ミク leaves team 1 for レン (then in no team)
		static string FreeMiku() { return Do("tap 500001#0", "tap 500001#0", "tap 500001#4"); }

		// B9: the chosen investigation team comes first and is saved; a unit picked without a slot changes nothing until a slot is tapped
		[Fact]
		public void B9_TeamBuild_SelectTeamAndSwapMember()
		{
			Home();
			Do("tap 100008", "tap 108012");
			Assert.StartsWith("2\tTrue\t3\t0", Rows("InvestigateTeamInfo")[0]);
			// A unit picked with no slot chosen leaves the saved team as it was.
			string s = Do("tap 500001#0", "tap 500001#2");
			Assert.Contains("screen: teamUnitBuild", s);
			Assert.StartsWith("2\tTrue\t3\t0", Rows("InvestigateTeamInfo")[0]);
			Do("tap 500001#0");
			Assert.StartsWith("2\tTrue\t1\t0", Rows("InvestigateTeamInfo")[0]);
			Assert.StartsWith("1\tFalse\t1\t2", Rows("InvestigateTeamInfo")[1]);
		}

		// B10: a wounded team is refused (msg 12, nothing paid); a fit team pays 1:1 coins, goes away, comes back with the rewards
		// and unlocks expedition 2
		[Fact]
		public void B10_Expedition_RefusedThenSentCompletedRewarded()
		{
			Home();
			Do("tap 100008", "tap 108005", "tap 500020#0", "tap 500020#0", "tap 500001#2", "tap 13003");
			Assert.StartsWith("1\tFalse\t3", Rows("ExpeditionTeamInfo")[0]);
			// A refused send pays nothing: still 50 coins.
			string s = Do("tap 100003", "tap 105014", "tap 105035#0");
			Assert.Contains("HPが足りません。", s);
			Assert.Equal(50, Item(111));
			Do("tap 30008", "tap 13002", "tap 108005", "tap 500001#0", "tap 500001#0", "tap 500001#2", "tap 13003");
			Assert.StartsWith("1\tFalse\t1", Rows("ExpeditionTeamInfo")[0]);
			s = Do("tap 100003", "tap 105014", "tap 105035#0");
			Assert.Contains("screen: expedition", s);
			Assert.StartsWith("1\texpediting", Row("ExpeditionUserInfo", "1"));
			// One coin paid: 50 → 49.
			Assert.Equal(49, Item(111));
			Assert.Contains("\texpedition\t", Row("UnitUserInfo", "1"));
			// back after 3 s: success with the team's mean energy (80 %): rewards and expedition 2; else a miss, nothing given
			if (!Play.Run("until 105002 8").StartsWith("timeout"))
			{
				Do("tap 105019");
				Assert.StartsWith("2\table", Row("ExpeditionUserInfo", "2"));
				// 49 + 3 reward coins = 52.
				Assert.Equal(52, Item(111));
				Assert.Equal(6, Item(121));
			}
			else
			{
				Assert.Null(Row("ExpeditionUserInfo", "2"));
				Assert.Equal(49, Item(111));
			}
			// Both paths end with expedition 1 open again.
			Assert.StartsWith("1\table", Row("ExpeditionUserInfo", "1"));
		}

		// B11: a cancelled offer leaves the mission open; accepted, the unit count completes it; claimed, its reward is saved
		[Fact]
		public void B11_Missions_AcceptClaim()
		{
			Home();
			CSTimer.mDateTimeMission = CSTimer.GetCompensationNowTime();   // no period reset during the test
			string s = Do("tap 100002", "tap 512021#1");
			Assert.Contains("ミッションを受けますか？", s);
			Do("tap 30006");
			Assert.StartsWith("10\table", Row("MissionUserInfo", "10"));
			Do("tap 512021#1", "tap 30005");
			Assert.StartsWith("10\tcomplete\t", Row("MissionUserInfo", "10"));
			Do("tap 512023#0");
			Assert.StartsWith("10\tcompleted", Row("MissionUserInfo", "10"));
			Assert.Equal(11, Item(101));
		}

		// B12: the treatment screen, reached through the shop from team build, after a bed bought for gold coins, draws its empty
		// and locked beds; a cancelled start changes nothing; a started one puts the wounded unit in the bed; its HP item
		// releases it from the bed; the locked bed offers the shop (msg 9)
		[Fact]
		public void B12_Treatment_BedBoughtUnitTreatedAndReleased()
		{
			Home();
			string s = Do("tap 100008", "tap 108017#0", "tap 110003", "tap 110013#0", "tap 30005");
			Assert.Contains("screen: treatment", s);
			Assert.Contains(" 500021 ", s);
			Assert.Contains(" 500023 ", s);
			Assert.Equal(5, Item(101));
			Assert.Contains("USR_BED\t3", File.ReadAllText(Path.Combine(Play.DataDir, "persistent/DataFile/User/UserConfigInfo_txt.bytes")));
			Do("tap 500001#0", "tap 30006");
			Assert.Contains("\tnormal\t", Row("UnitUserInfo", "3"));
			Do("tap 500001#0", "tap 30005");
			Assert.Contains("\ttreatment\t", Row("UnitUserInfo", "3"));
			Assert.StartsWith("1\t0\t0\t0\t1\t3\t0", Rows("TreatmentSpaceInfo")[0]);
			Do("tap 500001#0", "tap 10108061", "tap 30005");
			// NEVER is never printed, so this just lets the game run for 3 seconds.
			Play.Run("until NEVER 3");
			Assert.StartsWith("1\t0\t0\t0\t1\t0\t0", Rows("TreatmentSpaceInfo")[0]);
			Assert.Contains("\tnormal\t", Row("UnitUserInfo", "3"));
			Assert.Contains("ショップへ移動しますか？", Do("tap 500023"));
			Assert.Contains("screen: shop", Do("tap 30005"));
		}

		// B13: from a unit's detail, the treatment modal: cancel spends nothing; an HP item heals レン fully, an ST item restores energy
		[Fact]
		public void B13_TreatmentItems_HpAndSt()
		{
			Home();
			string s = Do("tap 100008", "longtap 500001#2", "tap 10101007");
			Assert.Contains("modal: unitTreatmentDetail", s);
			Do("tap 10108061", "tap 30006");
			Assert.Equal(5, Item(122));
			Do("tap 10108061", "tap 30005");
			Assert.Equal(4, Item(122));
			// Unit row columns: 6 energy, 7 HP, 8 to 13 gains, 14 first equipment; 0 is full.
			Assert.Equal("0", Row("UnitUserInfo", "3").Split('\t')[7]);
			Do("longtap 500001#2", "tap 10101007", "tap 10108062", "tap 30005");
			Assert.Equal(4, Item(121));
			Assert.Equal("0", Row("UnitUserInfo", "3").Split('\t')[6]);
		}

		// B14: the detail of a team member (its exp bar: the exp within its level over that level's next exp); its lock is saved;
		// evolving a team member is refused (msg 4)
		[Fact]
		public void B14_UnitDetail_LockSaved()
		{
			Home();
			CSBaseParam.mUnitUserInfo[1].mLv = 2;
			// The exp is half the next exp, so the bar must be half the width of its frame.
			CSBaseParam.mUnitUserInfo[1].mExp = CSBaseParam.mNextExp[1] / 2;
			string s = Do("tap 100008", "longtap 500001#0");
			Assert.Contains("modal: unitDetail", s);
			Assert.Contains("初音ミク", s);
			var detail = ((CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail]).mUnitDetailSet.mUnitDetailObject;
			Assert.Equal(detail.mGameObjectInfoDic[10101029].mGameObject.transform.localScale.x / 2,
				detail.mGameObjectInfoDic[10101028].mExpandedAnimationInfo.mScale[0].x, 3);
			Do("tap 10101008");
			// The lock flag is the row's last column.
			Assert.EndsWith("\t1", Row("UnitUserInfo", "1"));
			s = Do("tap 10101006");
			Assert.Contains("素材を選んでください。", s);
			Assert.Contains("modal: unitDetail", s);
		}

		// B15: equipping moves 木の剣 from the stock to the unit, unequipping back
		[Fact]
		public void B15_Equip_ExchangeAndRemove()
		{
			Home();
			string s = Do("tap 100008", "longtap 500001#0", "tap 10101004");
			Assert.Contains("modal: unitEquipmentDetail", s);
			Do("tap 102014#1", "tap 102014#0", "tap 10102045");
			Assert.Equal("30001", Row("UnitUserInfo", "1").Split('\t')[14]);
			Assert.Null(Row("EquipUserInfo", "30001"));
			Do("tap 102014#0", "tap 10102044");
			Assert.Equal("0", Row("UnitUserInfo", "1").Split('\t')[14]);
			Assert.NotNull(Row("EquipUserInfo", "30001"));
		}

		// B16: リン (in team 1) is raised by ミク's compose values within the caps, ミク used up
		[Fact]
		public void B16_Reinforce_MaterialUsedStatsRaised()
		{
			Home();
			Do("tap 100008");
			FreeMiku();
			string s = Do("longtap 500001#1", "tap 10101005");
			Assert.Contains("modal: unitReinforcementDetail", s);
			s = Do("tap 500001#0", "tap 10103030", "tap 30005");
			Assert.Contains("modal: unitReinforcementResultDetail", s);
			Assert.Null(Row("UnitUserInfo", "1"));
			int[] gain = Row("UnitUserInfo", "2").Split('\t').Skip(8).Take(6).Select(int.Parse).ToArray();
			int[] compose = { 10, 2, 2, 1, 1, 1 }, cap = { 50, 20, 20, 20, 20, 20 };
			// Each gain lies between 0 and the smaller of the material's compose value and the
			// cap.
			for (int i = 0; i < 6; i++) Assert.InRange(gain[i], 0, Math.Min(compose[i], cap[i]));
		}

		// B17: a team member is refused (msg 4); out of the teams, short of coins the evolution modal has no enter button; with
		// them ミク evolves into ミク・改 for 10 of each coin
		[Fact]
		public void B17_Evolve_CoinsPaidUnitEvolved()
		{
			Home();
			string s = Do("tap 100008", "longtap 500001#0", "tap 10101006");
			Assert.Contains("素材を選んでください。", s);
			Do("tap 30008", "tap 10199003");
			FreeMiku();
			// Nine coins, one short of the ten needed.
			CSBaseParam.mItemUserInfo[111].mPossessions = 9;
			s = Do("longtap 500001#4", "tap 10101006");
			Assert.Contains("modal: unitEvolutionDetail", s);
			// The last "taps:" line lists what can be tapped: no enter button.
			Assert.DoesNotContain("10104061", s.Split('\n').Last(l => l.StartsWith("taps:")));
			CSBaseParam.mItemUserInfo[111].mPossessions = 50;
			s = Do("tap 10199003", "tap 10101006", "tap 10104061", "tap 30005");
			Assert.Contains("ミク・改", s);
			Assert.Null(Row("UnitUserInfo", "1"));
			// Uuid 4 now holds UID 4.
			Assert.Equal("4", Row("UnitUserInfo", "4").Split('\t')[1]);
			// Ten of each coin paid: 50 → 40.
			Assert.Equal(40, Item(111));
			Assert.Equal(40, Item(116));
		}

		// B18: a team member cannot be released (msg 4); out of the teams ミク is removed for a tenth of her evolve coins
		[Fact]
		public void B18_Delete_UnitRemovedCoinsRefunded()
		{
			Home();
			string s = Do("tap 100008", "longtap 500001#2", "tap 10101009");
			Assert.Contains("素材を選んでください。", s);
			Do("tap 30008", "tap 10199003");
			FreeMiku();
			s = Do("longtap 500001#4", "tap 10101009");
			Assert.Contains("modal: unitDeleteDetail", s);
			Do("tap 10107061", "tap 30005");
			Assert.Null(Row("UnitUserInfo", "1"));
			Assert.Equal(2, Rows("UnitUserInfo").Length);
			// A tenth of the ten evolve coins refunded: 50 → 51.
			Assert.Equal(51, Item(111));
		}

		// B19: the unit list (home hides its button; its handler's transition) lists the player's units
		[Fact]
		public void B19_UnitList_ListsUnits()
		{
			Home();
			// Home hides the button, so the handler's transition is called directly.
			CSTransit.Transition(TransitionID.unitList);
			string s = Play.Run("frames 3", "print");
			Assert.Contains("screen: unitList", s);
			Assert.Contains("3/20", s);
			// Each name is printed on its own line after two spaces.
			foreach (string n in new[] { "ミク", "リン", "レン" }) Assert.Contains("  " + n + "\n", s);
		}

		// B20: no delete button before a choice; 木の剣 deleted from the stock for its scrap coins
		[Fact]
		public void B20_EquipmentList_DeleteForCoins()
		{
			Home();
			string s = Do("tap 100006");
			Assert.Contains("2 / 20", s);
			// The delete button's id may not be tappable before an item is chosen.
			Assert.DoesNotContain("102004", s.Split('\n').Last(l => l.StartsWith("taps:")));
			s = Do("tap 102014#1", "tap 102004");
			Assert.Contains("modal: self", s);
			Assert.Contains("木の剣", s);
			Do("tap 10202030");
			Assert.Null(Row("EquipUserInfo", "30001"));
			Assert.NotNull(Row("EquipUserInfo", "30004"));
			// Scrap coins: 50 → 51.
			Assert.Equal(51, Item(111));
		}
	}
}
