// Game B (VOCADOL CHRONICLE) jobs B1-B8 from the Player's start: boot, registration, opening, home, chapter and area, the map,
// the scenario (ADV) and the battle with its result and loot. Each test boots a new device (ids: the layout table; the map of
// area 1011 runs one way 300 start, 301 normal, 302 talk (item 121), 303 battle (enemy team 1), 304 talk, ... 308 talk).
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GameB
{
	public class BootMapBattleTests
	{
		static string File(string name) { return Path.Combine(Play.DataDir, "persistent/DataFile/User/" + name); }

		static string[] Row(string name, params string[] keys)
		{
			return System.IO.File.ReadAllLines(File(name + "_txt.bytes")).Select(l => l.Split('\t'))
				.FirstOrDefault(f => keys.Select((k, i) => f.Length > i && f[i] == k).All(x => x));
		}

		static string Config(string key) { return Row("UserConfigInfo", key)[1]; }

		// the ADV message shown in full, then tapped on
		static string Next() { Play.Run("until 300004 , 10"); return Play.Run("tap 300001", "frames 2", "print"); }

		static string Open()
		{
			Play.Boot("chronicle");
			return Play.Run("until VOCADOL CHRONICLE 60");
		}

		// a new device through the opening story to the home screen
		static string Home()
		{
			Open();
			Play.Run("tap 800002");
			for (int i = 0; i < 3; i++) Next();
			return Play.Run("until screen: home 10");
		}

		// home → chapter 101 → area 1011 (message 21, OK) → the start spot's story → the map
		static string Map()
		{
			Home();
			Play.Run("tap 100001", "frames 2", "tap 503004", "frames 2", "tap 10401023", "frames 2", "tap 30005");
			return Next();
		}

		// the app closed and started again on the same device
		static string Reopen()
		{
			Player.Game.Boot("chronicle");
			return Play.Run("until VOCADOL CHRONICLE 60");
		}

		[Fact]
		public void B1_Boot_LoadsMasterAndUserDataThenOpening()
		{
			string s = Open();
			Assert.Contains("screen: opening", s);
			Assert.Contains("VOCADOL CHRONICLE", s);
			Assert.Equal("はじまりの森", CSBaseParam.mMapAreaInfo[1011].mMapAreaName);
			Assert.Equal(-40, CSBaseParam.mUnitUserInfo[3].mEnergy);
			Assert.Equal("プレイヤー", Config("USR_NAME"));
		}

		// registered once (USR_ID/USR_PASSWD saved); the same device started again keeps its account
		[Fact]
		public void B2_Registration_SavesIdAndPasswordOnce()
		{
			Open();
			string id = Config("USR_ID"), pass = Config("USR_PASSWD");
			Assert.NotEqual("", id);
			Assert.NotEqual("", pass);
			Reopen();
			Assert.Equal(id, Config("USR_ID"));
			Assert.Equal(pass, Config("USR_PASSWD"));
		}

		// the first start plays the story of area 1011 from its beginning; past #bp(1) the point is saved and a restart goes on from it
		[Fact]
		public void B3_Opening_StartsTheStoryThenContinuesFromTheSavedPoint()
		{
			Open();
			string s = Play.Run("tap 800002", "until 300004 , 10");
			Assert.Contains("screen: adv", s);
			Assert.Contains("ここははじまりの森。VOCADOLの物語が始まる。", s);
			Next(); Next();
			Assert.StartsWith("101130001background/001", Config("CHAPTER_AREA_SPOT"));
			Reopen();
			s = Play.Run("tap 800002", "until 300004 , 10");
			Assert.Contains("鏡音リンも一緒に行くよ。", s);
			Assert.DoesNotContain("ここははじまりの森", s);
		}

		// home at once: nothing recovered (3 minutes not passed); 30 minutes later the teams' units gain 10 × 3 energy and HP, saved
		[Fact]
		public void B4_Home_TeamsRecoverEveryThreeMinutes()
		{
			string s = Home();
			Assert.Contains("100001 ", s);
			Assert.DoesNotContain("100005 ", s);
			Assert.Equal("-40", Row("UnitUserInfo", "3")[6]);
			string[] time = Config("USR_TIME").Split(new[] { "::" }, StringSplitOptions.None);
			string config = System.IO.File.ReadAllText(File("UserConfigInfo_txt.bytes")).Replace("USR_TIME\t" + Config("USR_TIME"),
				"USR_TIME\t" + time[0] + "::" + time[1] + "::" + DateTime.UtcNow.AddMinutes(-31).ToString("s"));
			System.IO.File.WriteAllText(File("UserConfigInfo_txt.bytes"), config);
			Reopen();
			Play.Run("tap 800002");
			Next();
			Assert.Contains("screen: home", Play.Run("until screen: home 10"));
			Assert.Equal("-10", Row("UnitUserInfo", "3")[6]);
			Assert.Equal("0", Row("UnitUserInfo", "3")[7]);
			Assert.Equal("0", Row("UnitUserInfo", "1")[6]);
		}

		// an exhausted leader is refused (message 11); rested, the chapter lists its area, which opens the map at its start spot
		[Fact]
		public void B5_ChapterAndArea_ChecksTheTeamThenOpensTheMap()
		{
			Home();
			Play.Run("tap 100001", "frames 2");
			CSBaseParam.mUnitUserInfo[1].mEnergy = -100;
			string s = Play.Run("tap 503004", "frames 2", "print");
			Assert.Contains("screen: chapterList", s);
			Assert.Contains("STが足りません。", s);
			CSBaseParam.mUnitUserInfo[1].mEnergy = 0;
			s = Play.Run("tap 30007", "frames 2", "tap 503004", "frames 2", "print");
			Assert.Contains("screen: areaList", s);
			s = Play.Run("tap 10401023", "frames 2", "print");
			Assert.Contains("はじまりの森このエリアを探索しますか？", s);
			s = Play.Run("tap 30005", "until 300004 , 10");
			Assert.Contains("screen: adv", s);
			Assert.Equal(300, CSBaseParam.mMapSpotID);
			Assert.Contains("screen: investigateMap", Play.Run("tap 300001", "frames 2", "print"));
		}

		// the team walks on by itself: 301 (normal) and 302 (talk) cost 2 energy each; spots and position saved
		[Fact]
		public void B6_Map_StepsCostEnergyAndProgressIsSaved()
		{
			Map();
			string s = Play.Run("until 広場で誰か 10");
			Assert.Contains("screen: adv", s);
			Assert.True(CSBaseParam.mUnitUserInfo[1].mEnergy <= -4, "energy " + CSBaseParam.mUnitUserInfo[1].mEnergy);
			Assert.Equal(CSBaseParam.mUnitUserInfo[1].mEnergy, CSBaseParam.mUnitUserInfo[2].mEnergy);
			Assert.Equal("normal", Row("MapSpotUserInfo", "1011", "301")[3]);
			Assert.Equal("talk", Row("MapSpotUserInfo", "1011", "302")[3]);
			Assert.StartsWith("1011302-1", Config("CHAPTER_AREA_SPOT"));
		}

		// text ($gname, speaker names); #setparam and #movehome; at spot 302 #if, #item (121 +1), #spot, #exit to the map
		[Fact]
		public void B7_Scenario_TextFlagsItemsAndMoves()
		{
			Open();
			string s = Play.Run("tap 800002", "until 300004 , 10");
			Assert.Contains("ここははじまりの森。VOCADOLの物語が始まる。", s);
			Assert.Contains("初音ミク\n", Next());
			for (int i = 0; i < 2; i++) s = Next();
			Assert.Contains("screen: home", s);
			Assert.Equal("1", Row("ScenarioFlagInfo", "101", "0")[2]);
			Play.Run("tap 100001", "frames 2", "tap 503004", "frames 2", "tap 10401023", "frames 2", "tap 30005");
			Assert.Contains("森の入口に戻ってきた。", Play.Run("until 300004 , 10"));
			Next();
			Play.Run("until 広場で誰か 10");
			Next();
			s = Play.Run("until 300004 , 10");
			Assert.Contains("落とし物を見つけました", s);
			Assert.Contains("== GetItemDetailModalScreen", s);
			Assert.Equal("6", Row("ItemUserInfo", "121")[1]);
			Assert.Equal("1", Row("ScenarioFlagInfo", "101", "1")[2]);
			Play.Run("frames 30", "tap 202003", "frames 30");
			s = Next();
			Assert.Contains("screen: investigateMap", s);
			Assert.Equal("normal", Row("MapSpotUserInfo", "1011", "302")[3]);
			// a script whose last line is a command, with no newline after it, ends the story after that command
			CSMessage m = new CSMessage("あ@\n#label(x)");
			m.ViewNextMessage();
			Assert.Null(m.mViewMessage);
			// a direction is added to those the spot already has
			new CSMessage("#label(top)\n#direction(1011:301=8)\nあ@").ViewNextMessage();
			Assert.Equal("28", Row("MapSpotUserInfo", "1011", "301")[2]);
		}

		// spot 303: the fight is computed, replayed (Transit's animation events), won; counters, exp (2 × 10 × 1.5 × 1.2 / 2) and the
		// sure drop (coin 111 × 2) saved; the result, then the loot, then back to the map and on. ミク below half HP shows her
		// hurt face on the map and fights on
		[Fact]
		public void B8_Battle_ResultExpCountersAndLootSaved()
		{
			Home();
			CSBaseParam.mUnitUserInfo[1].mHp = -55;
			Play.Run("tap 100001", "frames 2", "tap 503004", "frames 2", "tap 10401023", "frames 2", "tap 30005");
			Assert.Contains("unit/00001/00001_2_2", Next());
			foreach (DropUnitInfo d in CSBaseParam.mDropUnitInfo) d.mDropProbability = 0;	// no unit among the loot: only items
			Play.Run("until 広場で誰か 10");
			Next();
			Play.Run("frames 30", "tap 202003", "frames 30");
			Next();
			string s = Play.Run("until screen: battle  10");
			Assert.True(s.Contains("screen: battle "), s);
			Assert.Equal("1", Config("USR_BATTLE"));
			Assert.Equal("1", Config("USR_WIN"));
			Assert.Equal("18", Row("UnitUserInfo", "1")[5]);
			Assert.Equal("52", Row("ItemUserInfo", "111")[1]);
			s = Play.Run("until screen: battleResult 60", "frames 30", "print");
			Assert.Contains("== BattleResultScreen", s);
			s = Play.Run("tap 201003", "frames 60", "print");
			Assert.Contains("== GetItemDetailModalScreen", s);
			s = Play.Run("tap 202003", "frames 60", "print");
			Assert.DoesNotContain("screen: battle", s);
			Assert.DoesNotContain("== GetItemDetailModalScreen", s);
			foreach (DropUnitInfo d in CSBaseParam.mDropUnitInfo) d.mDropProbability = 200;
		}
	}
}
