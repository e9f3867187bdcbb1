/*
 * Holds the game's shared constants and helpers: stat caps, item ids, slot and team counts, and
 * enums for attributes, skill targets, rarity, equipment and sort modes. It also keeps sprite name
 * tables indexed by those enum values. The *Str methods turn short text codes from data rows into
 * enum values and return a default for unknown text. The Try* methods parse strings and return a
 * caller-chosen fallback instead of throwing. ReadText and WriteText wrap CFile and send any
 * exception to LogError.
 */
using UnityEngine;

public class Define
{
	public const bool DEBUG_ITEM = true;
	
	public const int UNIT_MAX_LV = 99;
	public const int UNIT_MAX_HP = 1000;
	public const int UNIT_MAX_DEF = 200;
	public const int UNIT_MAX_STR = 200;
	public const int UNIT_MAX_DEX = 200;
	public const int UNIT_MAX_SPD = 200;
	public const int UNIT_MAX_LUC = 100;

	public const int ENEMY_MAX_HP = 1000;
	public const int ENEMY_MAX_DEF = 200;
	public const int ENEMY_MAX_STR = 200;
	public const int ENEMY_MAX_DEX = 200;
	public const int ENEMY_MAX_SPD = 200;
	public const int ENEMY_MAX_LUC = 100;
	
	/// <summary>
	/// The six attribute coins run from 111 (FIRE) to 116 (DARK) in ATTRIBUTE order, so the coin
	/// for an attribute is COIN_FIRE_ID plus its value.
	/// </summary>
	public const uint COIN_ID = 101;
	public const uint COIN_FIRE_ID = 111;
	public const uint COIN_WIND_ID = 112;
	public const uint COIN_SOIL_ID = 113;
	public const uint COIN_WATER_ID = 114;
	public const uint COIN_LIGHT_ID = 115;
	public const uint COIN_DARK_ID = 116;
	
	public const uint LIFE_MEDICINE_ID = 122;
	public const uint STAMINA_MEDICINE_ID = 121;
	
	public const uint UNIT_BOX_SLOT_ID = 132;
	public const uint TEAM_OP_SLOT_ID  = 133;
	public const uint TEAM_EX_SLOT_ID  = 134;
	public const uint EQUIP_BOX_SLOT_ID = 135;
	
	public const int DEFAULT_OP_TEAM_COUNT = 2;
	public const int DEFAULT_EX_TEAM_COUNT = 1;
	public const int DEFAULT_UNIT_SLOT_COUNT = 50;
	public const int DEFAULT_EQUIP_SLOT_COUNT = 50;
	public const int OP_TEAM_MAX_COUNT = 4;
	public const int EX_TEAM_MAX_COUNT = 4;
	/// <summary>
	/// These are field separators for table rows; the row parsers shown split on tab.
	/// </summary>
	public const char SPLIT_CHAR_TAB = '\t', SPLIT_CHAR_COMMA = ',';
	
	/// <summary>
	/// FIRE to DARK take the values 0-5 and index the attribute tables below; SAME, ALL and NONE
	/// sit far outside that range.
	/// </summary>
	public enum ATTRIBUTE : uint
	{
		FIRE,
		WIND,
		SOIL,
		WATER,
		LIGHT,
		DARK,
		SAME = 97,
		ALL = 98,
		NONE = 99,
		/// <summary>
		/// MAX is listed last but equals 6, the count of real attributes, so a loop up to MAX
		/// covers FIRE to DARK and never reaches 97-99.
		/// </summary>
		MAX = 6,
	}
	
	/// <summary>
	/// The values 0-5 follow the same order as the codes in SkillTargets.
	/// </summary>
	public enum SKILL_TARGET : uint
	{
		SELF,
		TEAM_MATE,
		TEAM,
		ENEMY,
		ENEMY_TEAM,
		ALL,
	}
	
	/// <summary>
	/// N to UR are 0-4 and MAX is 5, the count of rarities, so RarityStarCount[(int)rarity] gives 1
	/// to 5 stars.
	/// </summary>
	public enum RARITY : uint
	{
		N,
		R,
		HR,
		SR,
		UR,
		MAX,	
	}
	
	public enum JOB_STATE
	{
		IDLE,
		EXPEDITION,
	}

	/// <summary>
	/// SWORD to GUITAR plus ACCESSORIES are 0-12 and index the 13-entry icon tables; ALL (98) and
	/// NONE (99) have no icon entry.
	/// </summary>
	public enum EQUIP_TYPE
	{
		ACCESSORIES,
		SWORD,
		GREATSWORD,
		ARCHERY,
		SCYTHES,
		LANCE,
		STAFF,
		GRAPPLE,
		GUN,
		BOOK,
		MICROPHONE,
		KEYBOARD,
		GUITAR,
		ALL = 98,
		NONE = 99,
	}
	
	/// <summary>
	/// This is an instance field, so it needs a Define object; index i holds the code that
	/// SkillTargetStr maps back to SKILL_TARGET value i.
	/// </summary>
	public string[] SkillTargets = new string[] {
		"fm",
		"fs",
		"fa",
		"es",
		"ea",
		"a",
	};
	
	public string[] EquipIconNames = new string[] {
		"icon_we_accessories",
		"icon_we_sword",
		"icon_we_greatsword",
		"icon_we_archery",
		"icon_we_scythes",
		"icon_we_lance",
		"icon_we_staff",
		"icon_we_grapple",
		"icon_we_gun",
		"icon_we_book",
		"icon_we_microphone",
		"icon_we_keyboard",
		"icon_we_guitar"
	};
	
	/// <summary>
	/// This is indexed by ATTRIBUTE 0-5 and holds the same names that GetAttributeIconNames
	/// returns.
	/// </summary>
	public static string[] AttributeIconNames = new string[] {
		"home_chara_zoku_fire",
		"home_chara_zoku_green",
		"home_chara_zoku_tuti",
		"home_chara_zoku_mizu",
		"home_chara_zoku_hikari",
		"home_chara_zoku_yami"
	};
	
	public static int[] RarityStarCount = new int[]{
		1, 
		2, 
		3, 
		4, 
		5, 
	};
	
	/// <summary>
	/// Each call builds a new array, so a caller may change the result without affecting other
	/// callers.
	/// </summary>
	public static string[] GetEquipIconNames()
	{
		string[] EquipIconNames = new string[] 
		{
			"icon_we_accessories",
			"icon_we_sword",
			"icon_we_greatsword",
			"icon_we_archery",
			"icon_we_scythes",
			"icon_we_lance",
			"icon_we_staff",
			"icon_we_grapple",
			"icon_we_gun",
			"icon_we_book",
			"icon_we_microphone",
			"icon_we_keyboard",
			"icon_we_guitar"
		};
		return EquipIconNames;
	}
	
	/// <summary>
	/// Uses the same EQUIP_TYPE order as GetEquipIconNames, with sprites that have no background.
	/// </summary>
	public static string[] GetEquipIconNoBgNames()
	{
		string[] names = new string[] 
		{
			"soubi_accesicon_b",
			"soubi_swordicon_b",
			"soubi_greatswordicon_b",
			"soubi_archeryicon_b",
			"soubi_scythesicon_b",
			"soubi_lanceicon_b",
			"soubi_stafficon_b",
			"soubi_grappleicon_b",
			"soubi_gunicon_b",
			"soubi_bookicon_b",
			"soubi_micicon_b",
			"soubi_keyicon_b",
			"soubi_guitaricon_b"
		};
		
		return names;
	}
	
	/// <summary>
	/// Index 0 is the plain coin, indexes 1-6 are the attribute icons in ATTRIBUTE order, and
	/// indexes 7 and 8 both use "white".
	/// </summary>
	public static string[] GetRewardIconNames()
	{
		string[] names = new string[] 
		{
			"coin",
			"home_chara_zoku_fire",
			"home_chara_zoku_green",
			"home_chara_zoku_tuti",
			"home_chara_zoku_mizu",
			"home_chara_zoku_hikari",
			"home_chara_zoku_yami",
			"white",
			"white",
		};
			
		return names;
	}
	
	public enum UnitSortMode
	{
		Chara,
		Attribute,
		LvAsc,
		LvDes,
		HP,
		DEF,
		STR,
		DEX,
		SPD,
		LUC,
		GET_DATE,
		RARE,
		EXP,
	}
	
	public enum EquipSortMode
	{
		NAME,
		LvAsc,
		LvDes,
		GET_DATE,
		CATEGORY,
		HP,
		DEF,
		STR,
		DEX,
		SPD,
		LUC,
	}
	
	/// <summary>
	/// Only exact lowercase two-letter codes match; anything else, null included, gives NONE.
	/// </summary>
	public static Define.ATTRIBUTE AttributeStr(string str)
	{
		if ( str == "fi" ) return Define.ATTRIBUTE.FIRE;
		if ( str == "wi" ) return Define.ATTRIBUTE.WIND;
		if ( str == "ea" ) return Define.ATTRIBUTE.SOIL;
		if ( str == "wa" ) return Define.ATTRIBUTE.WATER;
		if ( str == "li" ) return Define.ATTRIBUTE.LIGHT;
		if ( str == "da" ) return Define.ATTRIBUTE.DARK;
		// ALL is returned only for this exact colon-wrapped list of all six codes in this order.
		if ( str == ":fi:wi:ea:wa:li:da:" ) return Define.ATTRIBUTE.ALL;
		else return Define.ATTRIBUTE.NONE;
	}
	
	public static string[] GetAttributeIconNames()
	{
		string[] names = new string[] 
		{
			"home_chara_zoku_fire",
			"home_chara_zoku_green",
			"home_chara_zoku_tuti",
			"home_chara_zoku_mizu",
			"home_chara_zoku_hikari",
			"home_chara_zoku_yami",
		};
			
		return names;
	}
		
	/// <summary>
	/// This is the inverse of AttributeStr for FIRE to DARK; SAME, ALL, NONE or MAX fall outside
	/// the six-entry array and throw.
	/// </summary>
	public static string OldStrAttribute(Define.ATTRIBUTE type)
	{
		string[] targets = new string[] {
			"fi",
			"wi",
			"ea",
			"wa",
			"li",
			"da",
		};
		
		return targets[(int)type];
	}
	
	public static string[] GetAttributeCoinItemNames()
	{
		string[] names = new  string[]
		{
			"火属性コイン",
			"風属性コイン",
			"土属性コイン",
			"水属性コイン",
			"光属性コイン",
			"闇属性コイン"
		};
		return names;
	}

	/// <summary>
	/// Matching works for all-lowercase or all-uppercase text only, so "Sr" or unknown text falls
	/// back to N.
	/// </summary>
	public static Define.RARITY RarityStr(string str)
	{
		if ( str == "n" || str == "N"  ) return Define.RARITY.N;
		if ( str == "r" || str == "R"  ) return Define.RARITY.R;
		if ( str == "hr" || str == "HR"  ) return Define.RARITY.HR;
		if ( str == "sr" || str == "SR"  ) return Define.RARITY.SR;
		// Both "ssr" and "ur" map to UR.
		if ( str == "ssr" || str == "SSR"  ) return Define.RARITY.UR;
		if ( str == "ur" || str == "UR"  ) return Define.RARITY.UR;
		return Define.RARITY.N;
	}
	
	/// <summary>
	/// Only lowercase names match; unknown text returns ALL rather than NONE.
	/// </summary>
	public static Define.EQUIP_TYPE EquipTypeStr(string type)
	{
		if ( type == "accessories" ) return Define.EQUIP_TYPE.ACCESSORIES;
		if ( type == "sword" ) return Define.EQUIP_TYPE.SWORD;
		if ( type == "greatsword" ) return Define.EQUIP_TYPE.GREATSWORD;
		if ( type == "archery" ) return Define.EQUIP_TYPE.ARCHERY;
		if ( type == "scythes" ) return Define.EQUIP_TYPE.SCYTHES;
		if ( type == "lance" ) return Define.EQUIP_TYPE.LANCE;
		if ( type == "staff" ) return Define.EQUIP_TYPE.STAFF;
		if ( type == "grapple" ) return Define.EQUIP_TYPE.GRAPPLE;
		if ( type == "gun" ) return Define.EQUIP_TYPE.GUN;
		if ( type == "book" ) return Define.EQUIP_TYPE.BOOK;
		if ( type == "microphone" ) return Define.EQUIP_TYPE.MICROPHONE;
		if ( type == "keyboard" ) return Define.EQUIP_TYPE.KEYBOARD;
		if ( type == "guitar" ) return Define.EQUIP_TYPE.GUITAR;
		
		return Define.EQUIP_TYPE.ALL;
	}

	/// <summary>
	/// Unknown codes return SELF. The code "ea" means ENEMY_TEAM here but SOIL in AttributeStr.
	/// </summary>
	public static Define.SKILL_TARGET SkillTargetStr(string str)
	{
		if ( str == "fm" ) return Define.SKILL_TARGET.SELF;
		if ( str == "fs" ) return Define.SKILL_TARGET.TEAM_MATE;
		if ( str == "fa" ) return Define.SKILL_TARGET.TEAM;
		if ( str == "es" ) return Define.SKILL_TARGET.ENEMY;
		if ( str == "ea" ) return Define.SKILL_TARGET.ENEMY_TEAM;
		if ( str == "a" ) return Define.SKILL_TARGET.ALL;
		return Define.SKILL_TARGET.SELF;
	}
	
	/// <summary>
	/// Monday is 1 and Sunday is 7 here, while System.DayOfWeek counts Sunday as 0, so use
	/// DayOfWeek() instead of casting.
	/// </summary>
	public enum WEEK
	{
		ALL_WEEK,
		MONDAY,
		TUESDAY,
		WEDNESDAY,
		THURSDAY,
		FRIDAY,
		SATURDAY,
		SUNDAY,
	}
	
	public enum TEAM_TYPE
	{
		OPERATION,
		EXPEDITION,
	}
	
	/// <summary>
	/// ALL_WEEK has no matching weekday and returns Monday.
	/// </summary>
	public static System.DayOfWeek DayOfWeek( Define.WEEK week )
	{
		if ( week == WEEK.MONDAY ) return System.DayOfWeek.Monday;
		if ( week == WEEK.TUESDAY ) return System.DayOfWeek.Tuesday;
		if ( week == WEEK.WEDNESDAY ) return System.DayOfWeek.Wednesday;
		if ( week == WEEK.THURSDAY ) return System.DayOfWeek.Thursday;
		if ( week == WEEK.FRIDAY ) return System.DayOfWeek.Friday;
		if ( week == WEEK.SATURDAY ) return System.DayOfWeek.Saturday;
		if ( week == WEEK.SUNDAY ) return System.DayOfWeek.Sunday;
		return System.DayOfWeek.Monday;
	}
	
	/// <summary>
	/// This writes through Debug.Log wrapped in red rich-text tags, so the entry is logged at info
	/// level, not as an error.
	/// </summary>
	public static void LogError(string str)
	{
		Debug.Log("<color=red>" + str + "</color>");
	}

	/// <summary>
	/// The message, source and stack trace are joined with commas into one red log line.
	/// </summary>
	public static void LogError(System.Exception e)
	{
		LogError (e.Message + "," + e.Source + "," + e.StackTrace);
	}
	
	public static void LogCheck(string str)
	{
		Debug.Log("<color=green>" + str + "</color>");
	}
	
	public static void LogEditor(string str)
	{
	}

	/// <summary>
	/// On any exception the error is logged and an empty string is returned, so a failed read looks
	/// the same as an empty file.
	/// </summary>
	public static string ReadText(string path)
	{
		string text = string.Empty;
		try
		{
			text = CFile.ReadAllText(path);
		}
		catch (System.Exception e)
		{
			LogError(e);
		}
		return text;
	}
	
	/// <summary>
	/// Exceptions are logged and swallowed, and the caller gets no sign that the write failed.
	/// </summary>
	public static void WriteText(string path, string str)
	{
		try
		{
			CFile.WriteAllText(path, str);
		}
		catch (System.Exception e)
		{
			LogError (e);
		}
	}
	
	/// <summary>
	/// Parsing uses the current culture; text that fails to parse returns the current local time.
	/// </summary>
	public static System.DateTime TryConvertDate(string s)
	{
		System.DateTime date;
		if(System.DateTime.TryParse(s, out date))
		{
			return date;
		}
		return System.DateTime.Now;
	}
	
	/// <summary>
	/// This returns def for null, empty, non-numeric or out-of-range text, e.g. "3000000000"
	/// returns def because it does not fit an int.
	/// </summary>
	public static int TryInt(string s, int def = 0)
	{
		int n = 0;
		if(int.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}
	
	public static uint TryUint(string s, uint def = 0)
	{
		uint n = 0;
		if(uint.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}
	
	/// <summary>
	/// bool.TryParse accepts "true" or "false" in any letter case, but not "1" or "0".
	/// </summary>
	public static bool TryBool(string s, bool def = false)
	{
		bool n = false;
		if(bool.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}

	public static ulong TryUlong(string s, ulong def = 0)
	{
		ulong n = 0;
		if(ulong.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}
	
	/// <summary>
	/// Parsing follows the current culture, so "1.5" can fail and return def under a culture that
	/// uses a comma as the decimal mark.
	/// </summary>
	public static float TryFloat(string s, float def = 0.0f)
	{
		float n = 0f;
		if(float.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}
	
	public static System.DateTime TryDateTime(string s, System.DateTime def)
	{
		System.DateTime n = System.DateTime.Now;
		if(System.DateTime.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}
	
	public static double TryDouble(string s, double def = 0)
	{
		double n = 0;
		if(double.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}
	
	public static long TryLong(string s, long def = 0)
	{
		long n = 0;
		if(long.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}
	
	/// <summary>
	/// This parses text such as "01:30:00" and returns def when parsing fails.
	/// </summary>
	public static System.TimeSpan TryTimeSpan(string s, System.TimeSpan def)
	{
		System.TimeSpan n = def;
		if(System.TimeSpan.TryParse(s, out n))
		{
			return n;
		}
		return def;
	}

	/// <summary>
	/// The dots are removed and the rest is read as one number, e.g. "2.1.0" gives 210; text that
	/// does not parse gives 206.
	/// </summary>
	public static int GetVersionInt (string version)
	{
		string temp = version.Replace(".", string.Empty);
		int result = Define.TryInt(temp, 206);
		return result;
	}
}
