// Game B (VOCADOL CHRONICLE) jobs B21-B30 from the Player's start: compose equipment, shop, scout, album, settings (e-mail,
// status, customize, help), sound and sort. Each test boots a new device past the opening story to the home screen and taps on
// (ids: the layout table; home navi_Pro 100007, navi_Shop 100004, navi_Equip 100006, navi_Setting 100010, navi_Album 100011).
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GameB
{
	public class ComposeShopSettingTests
	{
		/// <summary>
		/// The same way to the home screen as TeamUnitItemTests.
		/// </summary>
		static string Home() { return TeamUnitItemTests.Home(); }

		/// <summary>
		/// Each tap is followed by 3 frames, and one print of the screen comes at the end.
		/// </summary>
		static string Do(params string[] taps) { return Play.Run(taps.SelectMany(t => new[] { t, "frames 3" }).Concat(new[] { "print" }).ToArray()); }

		static string[] Rows(string name) { return TeamUnitItemTests.Rows(name); }

		/// <summary>
		/// First() throws when the key is missing, so a missing row fails the test.
		/// </summary>
		static string Value(string name, string key) { return Rows(name).First(l => l.Split('\t')[0] == key).Split('\t')[1]; }

		// B21: ten swords need 100 of each coin (50 held): no "make" button; one sword with 3 light coins (no fail rank left)
		// pays 10 of coins 111-114 and 3 light coins and adds a sword
		[Fact]
		public void B21_ComposeEquipment_ShortOfCoinsThenOneSword()
		{
			Home();
			Assert.Contains("screen: composeEquipmentConfirm", Do("tap 100007", "tap 112041"));
			// Without enough coins the make button is not active, and Try reports it instead of
			// throwing.
			Assert.Contains("no active object with GameObjectInfo id 11201031", Play.Try("tap 11201031"));
			int equips = Rows("EquipUserInfo").Length;
			string s = Do("tap 11201032", "tap 112026", "tap 112026", "tap 112026", "tap 112039", "tap 11201031", "tap 30005");
			Assert.Contains("EquipmentDetailModalScreen", s);
			Assert.Equal(equips + 1, Rows("EquipUserInfo").Length);
			Assert.Contains(Rows("EquipUserInfo").Last().Split('\t')[0], new[] { "30001", "30002", "30003" });
			// 50 - 10 = 40 for coins 111-114 and 50 - 3 = 47 for the light coins. 116 is
			// untouched.
			Assert.Equal(new[] { "40", "40", "40", "40", "47", "50" }, new[] { "111", "112", "113", "114", "115", "116" }.Select(i => Value("ItemUserInfo", i)));
			Assert.Contains("screen: composeEquipment ", Do("tap 10201024"));
		}

		// B22: two beds for 5 gold coins each (USR_BED 2 -> 4), then a member slot with no coins left is refused (msg 36);
		// a store item (real money) is answered unpaid: nothing granted
		[Fact]
		public void B22_Shop_CoinItemsBoughtThenShortOfCoins_StoreItemUnpaid()
		{
			Home();
			// Two beds at 5 gold each leave 0 gold.
			Do("tap 100004", "tap 110013#0", "tap 30005", "tap 110013#0", "tap 30005");
			Assert.Equal("0", Value("ItemUserInfo", "101"));
			Assert.Equal("4", Value("UserConfigInfo", "USR_BED"));
			Assert.Contains("金貨が不足しています。", Do("tap 110013#1", "tap 30005"));
			Assert.Equal("20", Value("UserConfigInfo", "USR_UNIT_MAX"));
			string s = Do("tap 30008", "tap 110005", "tap 110019#0", "tap 30005");
			Assert.Contains("金貨 1枚：120円", s);
			// No OK button is shown, so nothing is bought.
			Assert.DoesNotContain("30005 system/b_ok", s);
			Assert.Equal("0", Value("ItemUserInfo", "101"));
		}

		// B23: the left menu's sub menu button opens the sub menu, whose quest button shows the scout screen; its menus lead on
		[Fact]
		public void B23_Scout_ThroughSubMenuAndBack()
		{
			Home();
			string s = Do("tap 100004", "tap 13004");
			Assert.Contains("14004", s);
			s = Do("tap 14004");
			Assert.Contains("screen: sample03", s);
			Assert.DoesNotContain("14004", s);
			Assert.Contains("screen: shop", Do("tap 13004", "tap 14006"));
			Assert.Contains("screen: home", Do("tap 13003"));
		}

		// B24: owned units of the album (3 of the 5 master units) with names, the rest by number only; one page turns onto itself
		[Fact]
		public void B24_Album_OwnedUnitsByPage()
		{
			Home();
			string s = Do("tap 100011");
			Assert.Contains("screen: album", s);
			Assert.Contains("3/5", s);
			Assert.Contains("レン", s);
			// Both outputs are cut at the first output's index, so the header before the album
			// section must be the same length.
			Assert.Equal(s.Substring(s.IndexOf("== AlbumScreen")), Do("tap 11303010").Substring(s.IndexOf("== AlbumScreen")));
		}

		// B25: a bad e-mail is refused by the server (msg 34) and not saved; a good one is confirmed, saved, and the first
		// registration gives unit 12136
		[Fact]
		public void B25_Setting_BadEmailRefused_GoodEmailSavedWithGift()
		{
			Home();
			Do("tap 100010", "tap 113006", "type not-an-address");
			Assert.Contains("メールアドレスが正しくありません。", Do("tap 30006"));
			Assert.Equal("", Value("UserConfigInfo", "USR_EMAIL"));
			// A new address each run, so the server sees a first registration.
			string email = "u" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
			Do("tap 30008", "tap 113006", "type " + email);
			Assert.Contains("送信しました。", Do("tap 30006"));	// e-mail address + msg 31, broken into lines
			Assert.Contains("ミク・特典", Do("tap 30005"));
			Assert.Equal(email, Value("UserConfigInfo", "USR_EMAIL"));
			Assert.Contains(Rows("UnitUserInfo"), r => r.Split('\t')[1] == "12136");
			Assert.DoesNotContain("GetUnitDetailModalScreen", Do("seconds 2", "tap 203003", "seconds 1"));
		}

		// B26: the player status lists level, units/max, equipment/max, beds, teams and the code (USR_PASSWD)
		[Fact]
		public void B26_PlayerStatus()
		{
			Home();
			string s = Do("tap 100010", "tap 113005");
			Assert.Contains("screen: playerStatus", s);
			Assert.Contains("3/20", s);
			Assert.Contains("2/4", s);
			Assert.Contains(Value("UserConfigInfo", "USR_PASSWD"), s);
		}

		// B27: names typed into the customize text areas (a too long one cut to 8) are saved on leaving for the settings
		[Fact]
		public void B27_Customize_NamesSaved()
		{
			Home();
			Do("tap 100010", "tap 113007", "type 0 ハク", "type 1 とても長い探索隊の名前です");
			Assert.Contains("screen: setting", Do("tap 13003"));
			Assert.Equal("ハク", Value("UserConfigInfo", "USR_NAME"));
			// Cut to 8 characters: とても長い探索隊.
			Assert.Equal("とても長い探索隊", Value("UserConfigInfo", "TEAM1_NAME1"));
		}

		// B28: help opens the manual in the browser and stays on the settings
		[Fact]
		public void B28_Help_ManualOpenedBackToSettings()
		{
			Home();
			var output = new StringWriter();
			TextWriter console = Console.Out;
			// Console output is captured to read the URL log. finally restores it even when the
			// taps throw.
			Console.SetOut(output);
			string s;
			try { s = Do("tap 100010", "tap 113008"); } finally { Console.SetOut(console); }
			Assert.Contains("screen: setting", s);
			Assert.Contains("[OpenURL] http://app.example/?f=manual", output.ToString());
		}

		// B29: the speaker button turns the sound off and on (USR_SOUND saved); the hidden one does nothing
		[Fact]
		public void B29_Sound_OffAndOn()
		{
			Home();
			Do("tap 10005");
			Assert.Equal("0.00", Value("UserConfigInfo", "USR_SOUND"));
			// The off button is hidden after the tap, so tapping it again is an error.
			Assert.StartsWith("error", Play.Try("tap 10005"));
			Do("tap 10006");
			Assert.Equal("1.00", Value("UserConfigInfo", "USR_SOUND"));
		}

		// B30: the equipment sort button cycles weapon type -> rarity down ... -> weapon type; each mode saved and the list resorted
		[Fact]
		public void B30_Sort_EquipmentModesCycledAndSaved()
		{
			Home();
			string s = Do("tap 100006");
			Assert.True(s.IndexOf("お守り") < s.IndexOf("木の剣"));
			s = Do("tap 15203");
			Assert.Equal("0:0:0:3", Value("UserConfigInfo", "USR_SORT"));
			Assert.True(s.IndexOf("木の剣") < s.IndexOf("お守り"));
			// Only the shown sort button answers, and each tap replaces it with the next.
			Assert.StartsWith("error", Play.Try("tap 15203"));
			Do("tap 15204", "tap 15205", "tap 15201", "tap 15202");
			Assert.Equal("0:0:0:2", Value("UserConfigInfo", "USR_SORT"));
		}
	}
}
