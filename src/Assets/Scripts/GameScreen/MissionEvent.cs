/*
 * Holds the static hooks that feed mission progress into CSBaseParam.mMissionUserInfo, one per
 * kind of player action. Each method has a small table of mission IDs, sometimes paired with a
 * chapter, an item, a name marker, a duration or an attribute. For every listed mission that
 * exists and is requesting, the method raises mRequiredCount by one when the paired condition
 * holds, or, in two methods, overwrites it with a current total; it then saves the whole
 * dictionary. None of the methods decides completion: CSMissionListScreen.ConfirmMission later
 * compares mRequiredCount with mRequired. The class derives from CSMissionListScreen but declares
 * only static methods.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>ミッション更新条件処理</summary>
public class MissionEvent : CSMissionListScreen
{
	/// <summary>
	/// ①「毎日」ログインする
	/// ②「毎週」ログインする
	/// ③「毎日」ログインして、ログインの判定に成功する
	/// </summary>
	public static void MissionEventAction00001()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			1, 101, 103
		};

		// Here count holds a mission ID, not a tally. IDs missing from the dictionary are skipped
		// silently.
		foreach (int count in missionNumbers)
		{
			// ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // The increment has no cap, so the count can pass mRequired; ConfirmMission
                    // only checks for greater than or equal.
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }

		// Saves the entire mission dictionary on every call, whether or not any count changed.
		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

    /// <summary>
	/// ヘルプを確認できる
	/// </summary>
    public static void MissionEventAction00002()
    {
        // For文前に必要な情報を求めておく
        List<int> missionNumbers = new List<int>()
        {
            2
        };

        // Mission 2 rises by one on each call while it is requesting.
        foreach (int count in missionNumbers)
        {
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }

        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
    }

	/// <summary>
	/// 拠点を異なる拠点を攻略した
	/// </summary>
	public static void MissionEventAction00003()
	{
		// For文前に必要な情報を求めておく
		Dictionary<int, int> missionNumbers = new Dictionary<int, int>()
		{
			{ 3, 101 }, { 4, 102 }, { 5, 103 }, { 6, 104 }, { 7, 105 }, { 8, 106 }
		};

		// Keys are mission IDs and values are the chapter IDs passed to GetMapChapterUserInfo:
		// mission 3 checks chapter 101, and mission 8 checks chapter 106.
		foreach (int count in missionNumbers.Keys)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // 該当拠点情報を代入
                    MapChapterUserInfo tMapChapterUserInfo = new MapChapterUserInfo();
                    tMapChapterUserInfo = tMapChapterUserInfo.GetMapChapterUserInfo(CSBaseParam.mMapChapterUserInfo, missionNumbers[count]);

                    // 拠点が攻略済みの場合
                    if (tMapChapterUserInfo.mChapterState == 2)
                    {
                        // Nothing records that a chapter was already counted, and UpdateParameter
                        // runs this on each mission list display. A chapter in state 2 therefore
                        // adds one per display while its mission is requesting.
                        CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                    }
                }
            }
        }

		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ①隊員を編成する
	/// ②隊員を強化する
	/// ③隊員を売る
	/// </summary>
	public static void MissionEventAction00004()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			10, 11, 12
		};

		// Missions 10 to 12 take an absolute value instead of a step: each call overwrites
		// mRequiredCount with the current size of mUnitUserInfo, so the count also falls when
		// units are removed.
		foreach (int count in missionNumbers)
		{
            // ミッションが受注済の場合
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // 所持隊員数をカウントにする
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount = CSBaseParam.mUnitUserInfo.Count;
                }
            }
		}

		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ①カスタマイズをつける
	/// ②カスタマイズを入手する
	/// ③カスタマイズを売る
	/// </summary>
	public static void MissionEventAction00005()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			13, 14, 15
		};

		// Missions 13 to 15 likewise copy the size of mEquipUserInfo; with 7 items owned, each of
		// them reads 7 after the next mission list display.
		foreach (int count in missionNumbers)
		{
            // ミッションが受注済の場合
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // 所持カスタマイズ数をカウントにする
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount = CSBaseParam.mEquipUserInfo.Count;
                }
            }
        }

		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ①カスタマイズを強化する
	/// ②カスタマイズを追加強化する
	/// ③カスタマイズを入手する
	/// </summary>
	/// <param name="equipBaseInfo"></param>
	public static void MissionEventAction00006(EquipBaseInfo equipBaseInfo)
	{
		// For文前に必要な情報を求めておく
		Dictionary<int, string> missionNumbers = new Dictionary<int, string>()
		{
			{ 16, "＋１" }, { 17, "＋２" }, { 104, string.Empty }
		};

		// Values are substrings searched for in equipBaseInfo.mName. Because string.Empty is found
		// at index 0 of any string, mission 104 counts every equipment passed in, while missions
		// 16 and 17 count only names containing their marker.
		foreach (int count in missionNumbers.Keys)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                // ミッションが受注済の場合カウントを増やす
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // カスタマイズが該当する場合カウントを増やす
                    if (equipBaseInfo.mName.IndexOf(missionNumbers[count]) >= 0)
                    {
                        CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                    }
                }
            }
        }

		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ①食材を取得する
	/// ②イベント交換所で交換する
	/// </summary>
	/// <param name="itemID"></param>
	/// <param name="possessions"></param>
	public static void MissionEventAction00007(int itemID, int possessions)
	{
		// For文前に必要な情報を求めておく
		Dictionary<int, int> missionNumbers = new Dictionary<int, int>()
		{
			{ 18, 115 }, { 19, 116 }
		};

		// Each key pairs a mission with an item ID, and possessions is read as a change in
		// holdings. Only a positive change for the matching item counts, so mission 18 rises for
		// item 115 and mission 19 for item 116.
		foreach (int count in missionNumbers.Keys)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                // ミッションが受注済の場合カウントを増やす
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // 該当する食材IDで、かつ、入手した場合カウントを増やす
                    if ((missionNumbers[count] == itemID) && (possessions > 0))
                    {
                        CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                    }
                }
            }
        }
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ①食材を使用する
	/// ②イベント交換所で交換する
	/// </summary>
	/// <param name="itemID"></param>
	/// <param name="possessions"></param>
	public static void MissionEventAction00008(int itemID, int possessions)
	{
		// For文前に必要な情報を求めておく
		Dictionary<int, int> missionNumbers = new Dictionary<int, int>()
		{
			{ 20, 115 }, { 21, 116 }
		};

		// This is the mirror of the gain rule: only a negative possessions value counts. A change
		// of zero therefore counts for neither this method nor MissionEventAction00007.
		foreach (int count in missionNumbers.Keys)
		{

            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                // ミッションが受注済の場合カウントを増やす
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // 該当する食材IDで、かつ、消費した場合カウントを増やす
                    if ((missionNumbers[count] == itemID) && (possessions < 0))
                    {
                        CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                    }
                }
            }
        }
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ランキングを開く
	/// </summary>
	public static void MissionEventAction00009()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			22
		};

		// Mission 22 rises by one on each call while it is requesting.
		foreach (int count in missionNumbers)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ①非常食を使用する
	/// ②イベント交換所で交換する
	/// </summary>
	/// <param name="itemID"></param>
	/// <param name="possessions"></param>
	public static void MissionEventAction00010(int itemID, int possessions)
	{
		// For文前に必要な情報を求めておく
		Dictionary<int, int> missionNumbers = new Dictionary<int, int>()
		{
			{ 23, 101 }
		};

		// Mission 23 counts consumption of item 101 only; here 101 is an item ID, unrelated to
		// mission 101.
		foreach (int count in missionNumbers.Keys)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                // ミッションが受注済の場合カウントを増やす
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // 該当する食材IDで、かつ、消費した場合カウントを増やす
                    if ((missionNumbers[count] == itemID) && (possessions < 0))
                    {
                        CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                    }
                }
            }
        }
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// アイテムショップで購買する
	/// </summary>
	public static void MissionEventAction00011()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			24
		};

		// Mission 24 rises by one on each call while it is requesting.
		foreach (int count in missionNumbers)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ガチャチケットを使用する
	/// </summary>
	public static void MissionEventAction00012()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			102
		};

		// Mission 102 rises by one per call. As with every ID here, calls made before the mission
		// is requesting leave no trace.
		foreach (int count in missionNumbers)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

    /// <summary>
	/// ボスチケットを使用する
	/// </summary>
    public static void MissionEventAction00013()
    {
        // For文前に必要な情報を求めておく
        List<int> missionNumbers = new List<int>()
        {
            105
        };

        // Mission 105 follows the same one-per-call rule.
        foreach (int count in missionNumbers)
        {
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
    }

	/// <summary>
	/// ①遠征をする
	/// ②12時間の遠征をする
	/// </summary>
	/// <param name="expeditionUserInfo"></param>
	public static void MissionEventAction00014(ExpeditionUserInfo expeditionUserInfo)
	{
		// For文前に必要な情報を求めておく
		Dictionary<int, System.TimeSpan> missionNumbers = new Dictionary<int, System.TimeSpan>()
		{
			{ 106, new System.TimeSpan(0, 0, 0) },
			{ 201, new System.TimeSpan(12, 0, 0) }
		};

		// Values are minimum expedition lengths, compared with expeditionUserInfo.mTimeSpan. An
		// 8-hour expedition raises only mission 106, whose zero threshold any non-negative length
		// meets; a 12-hour one raises both 106 and 201. Mission 201 is also the one ConfirmMission
		// makes able on a weekly reset.
		foreach (int count in missionNumbers.Keys)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    if (missionNumbers[count] <= expeditionUserInfo.mTimeSpan)
                    {
                        CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                    }
                }
            }
        }

		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// カスタマイズを売る
	/// </summary>
	public static void MissionEventAction00015()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			107
		};

		// Mission 107 rises by one on each call while it is requesting.
		foreach (int count in missionNumbers)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }

		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// カスタム屋を開く
	/// </summary>
	public static void MissionEventAction00016()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			108
		};

		// Mission 108 rises by one on each call while it is requesting.
		foreach (int count in missionNumbers)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }
		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// カスタマイズで合成する
	/// </summary>
	public static void MissionEventAction00017()
	{
		// For文前に必要な情報を求めておく
		List<int> missionNumbers = new List<int>()
		{
			109
		};

		// Mission 109 rises by one on each call while it is requesting.
		foreach (int count in missionNumbers)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                }
            }
        }

		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ①火属性隊員を治療する
	/// ②水属性隊員を治療する
	/// ③土属性隊員を治療する
	/// ④風属性隊員を治療する
	/// </summary>
	/// <param name="attributeType"></param>
	public static void MissionEventAction00018(AttributeType attributeType)
	{
		// For文前に必要な情報を求めておく
		Dictionary<int, AttributeType> missionNumbers = new Dictionary<int, AttributeType>()
		{
			{ 110, AttributeType.fi }, { 111, AttributeType.wi }, { 112, AttributeType.ea }, { 113, AttributeType.wa }
		};

		// Each mission is tied to one attribute, so a call raises at most one of missions 110 to
		// 113; an attributeType outside the table changes nothing but still triggers the save.
		foreach (int count in missionNumbers.Keys)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                // ミッションが受注済の場合カウントを増やす
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // 該当する属性の場合カウントを増やす
                    if (missionNumbers[count] == attributeType)
                    {
                        CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                    }
                }
            }
        }
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}

	/// <summary>
	/// ①食材を入手する
	/// ②イベント交換所で交換する
	/// </summary>
	/// <param name="itemID"></param>
	/// <param name="possessions"></param>
	public static void MissionEventAction00019(int itemID, int possessions)
	{
		// For文前に必要な情報を求めておく
		Dictionary<int, int> missionNumbers = new Dictionary<int, int>()
		{
			{ 114, 121 }, { 115, 122 }
		};

		// Applies the same gain rule as MissionEventAction00007, to items 121 and 122 for missions
		// 114 and 115.
		foreach (int count in missionNumbers.Keys)
		{
            // ミッションが受注済の場合カウントを増やす
            if (CSBaseParam.mMissionUserInfo.ContainsKey(count) == true)
            {
                // ミッションが受注済の場合カウントを増やす
                if (CSBaseParam.mMissionUserInfo[count].mMissionState == MissionStateType.requesting)
                {
                    // 該当する食材IDで、かつ、入手した場合カウントを増やす
                    if ((missionNumbers[count] == itemID) && (possessions > 0))
                    {
                        CSBaseParam.mMissionUserInfo[count].mRequiredCount += 1;
                    }
                }
            }
        }
        // As in every method here, the save runs after the loop even when no mission matched.
        new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
	}
}
