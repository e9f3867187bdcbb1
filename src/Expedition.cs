/*
 * Holds one expedition's requirements and rewards parsed from a tab-separated data row, and scores
 * how well a party meets them. Create builds an instance through Init, which reads the columns in
 * a fixed order. The scoring methods compare a party's first-unit level, total level, member count
 * and character IDs against the parsed requirements, each worth up to 25 of a 100-point total. The
 * UnitData overload condenses a party array into those four inputs and then delegates.
 */
using UnityEngine;
using System;
using static PlayData;

public class Expedition
{
    /// <summary>
    /// 遠征番号
    /// </summary>
    private uint m_ID = 0;
    /// <summary>
    /// 遠征名
    /// </summary>
    private string m_Name = null;
    /// <summary>
    /// 遠征に必要な時間
    /// </summary>
    private TimeSpan m_TimeRequired;
    /// <summary>
    /// 指定プレイヤーレベル
    /// </summary>
    private int m_PlayerLv = 0;
    /// <summary>
    /// 先行任務；クリアしているID群
    /// </summary>
    private uint[] m_NeedClearIDs = null;
    /// <summary>
    /// 先頭ユニットのレベル
    /// </summary>
    private int m_FirstUnitLv = 0;
    /// <summary>
    /// 合計ユニットレベル
    /// </summary>
    private int m_TotalLv = 0;
    /// <summary>
    /// 所持ユニット数
    /// </summary>
    private int m_UnitCount = 0;
    /// <summary>
    /// 指定キャラID群
    /// </summary>
    private uint[] m_CharacterIDs = null;
    /// <summary>
    /// 使うスタミナ値
    /// </summary>
    private int m_Stamina = 0;
    /// <summary>
    /// クリア報酬
    /// </summary>
    private uint m_RewardID = 0;
    /// <summary>
    /// 解放必要情報あり
    /// </summary>
    private uint[] m_UnlockIDs = null;

    /// <summary>
    /// デフォルトで解放
    /// </summary>
    private bool m_DefaultUnlock = false;

    /// <summary>
    /// 失敗上げ
    /// </summary>
    private int m_FailureUpValue = 0;
    /// <summary>
    /// 成功上げ
    /// </summary>
    private int m_SuccessUpValue = 0;

    public uint ID { get { return m_ID; } }
    public string Name { get { return m_Name; } }
    public TimeSpan TimeRequired { get { return m_TimeRequired; } }
    public int PlayerLv { get { return m_PlayerLv; } }
    public uint[] NeedClearIDs { get { return m_NeedClearIDs; } }
    public int FirstUnitLv { get { return m_FirstUnitLv; } }
    public int TotalLv { get { return m_TotalLv; } }
    public int UnitCount { get { return m_UnitCount; } }
    public uint[] CharacterIDs { get { return m_CharacterIDs; } }
    public int Stamina { get { return m_Stamina; } }
    public uint RewardID { get { return m_RewardID; } }
    public uint[] UnlockIDs { get { return m_UnlockIDs; } }
    public bool DefaultUnlock { get { return m_DefaultUnlock; } }
    public int FailureUpValue { get { return m_FailureUpValue; } }
    public int SuccessUpValue { get { return m_SuccessUpValue; } }


    /// <summary>
    /// Instances are constructed only through Create.
    /// </summary>
    private Expedition() { }

    public static Expedition Create(string lineStr)
    {
        Expedition mission = new Expedition();
        // Init always returns true, so null is not returned here; a row with too few columns
        // throws from the array index instead.
        if (mission.Init(lineStr))
        {
            return mission;
        }

        return null;
    }

    /// <summary>
    /// 初期処理
    /// </summary>
    /// <param name="lineStr"></param>
    /// <returns></returns>
    public bool Init(string lineStr)
    {
        // The columns are, in order: ID, name, time, player level, colon-separated cleared IDs,
        // stamina, first-unit level, total level, unit count, comma-separated character IDs,
        // reward ID and default-unlock flag, then optional success and failure values. The first
        // twelve are required.
        string[] data = lineStr.Split("\t".ToCharArray());
        int indx = 0;
        m_ID = Define.TryUint(data[indx++], 0u);
        m_Name = data[indx++];
        // Twenty minutes is passed as the default time, and debug mode then overrides the time to
        // one second whatever the row holds.
        m_TimeRequired = Define.TryTimeSpan(data[indx++], TimeSpan.Parse("00:20:00"));

        if (VOCADOL.GameSettings.Instance.IsDebugMode == true)
        {
            m_TimeRequired = System.TimeSpan.Parse("00:00:01");
        }

        m_PlayerLv = Define.TryInt(data[indx++], 1);

        // Empty entries are kept here, so an empty column yields a single element parsed with
        // default 0.
        string[] clearId = data[indx++].Split(":".ToCharArray());
        m_NeedClearIDs = new uint[clearId.Length];
        for (int i = 0; i < clearId.Length; i++)
        {
            m_NeedClearIDs[i] = Define.TryUint(clearId[i], 0u);
        }

        m_Stamina = Define.TryInt(data[indx++], 0);
        m_FirstUnitLv = Define.TryInt(data[indx++], 1);
        m_TotalLv = Define.TryInt(data[indx++], 1);
        m_UnitCount = Define.TryInt(data[indx++], 1);

        // Empty entries are dropped, so an empty column yields a zero-length array, which
        // CheckPoint scores as the full 25 because 0 <= finds.
        string[] ids = data[indx++].Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        m_CharacterIDs = new uint[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            m_CharacterIDs[i] = Define.TryUint(ids[i], 0u);
        }

        m_RewardID = Define.TryUint(data[indx++], 0u);
        // Only the value 1 enables default unlock; any other number leaves it false.
        m_DefaultUnlock = Define.TryInt(data[indx++], 0) == 1 ? true : false;

        // Success is read before failure, so a row with one extra column sets only the success
        // value.
        if (indx < data.Length)
        {
            m_SuccessUpValue = Define.TryInt(data[indx++], 0);
        }

        if (indx < data.Length)
        {
            m_FailureUpValue = Define.TryInt(data[indx++], 0);
        }

        return true;
    }

    /// <summary>
    /// 指定ユニットが遠征を行うのに必要とするポイントになれているか
    /// </summary>
    /// <param name="firstUnitLv"></param>
    /// <param name="totalLv"></param>
    /// <param name="memberCount"></param>
    /// <param name="charaIds"></param>
    /// <returns>合計ポイント（最大100）</returns>
    public int CheckPoint(int firstUnitLv, int totalLv, int memberCount, uint[] charaIds)
    {
        Define.LogEditor("----- 遠征計算 -----");

        // Each of the four criteria adds actual/required times 25, capped at 25. For example, with
        // required first Lv 20, total 100, 4 units and characters {5,7}, a party with first Lv 10,
        // total 150 and 3 units including 5 scores 12.5+25+18.75+12.5=68.75.
        float onePoint = 25.0f; // それぞれの1点毎に値
        float onePointValue = 0.0f;
        float sumPoint = 0.0f;

        // A required value of 0 passes here for any non-negative input, which keeps the division
        // below from getting a zero divisor.
        if (m_FirstUnitLv <= firstUnitLv)
        {
            onePointValue = onePoint;
        }
        else
        {
            onePointValue = onePoint * ((float)firstUnitLv / (float)m_FirstUnitLv);
        }
        Define.LogEditor("先頭Lv:" + onePointValue);
        sumPoint += (onePoint <= onePointValue) ? onePoint : onePointValue;

        onePointValue = 0.0f;
        if (m_TotalLv <= totalLv)
        {
            onePointValue = onePoint;
        }
        else
        {
            onePointValue = onePoint * ((float)totalLv / (float)m_TotalLv);
        }
        Define.LogEditor("合計Lv:" + onePointValue);
        sumPoint += (onePoint <= onePointValue) ? onePoint : onePointValue;

        onePointValue = 0.0f;
        if (m_UnitCount <= memberCount)
        {
            onePointValue = onePoint;
        }
        else
        {
            onePointValue = onePoint * ((float)memberCount / (float)m_UnitCount);
        }
        Define.LogEditor("人数値:" + onePointValue);
        sumPoint += (onePoint <= onePointValue) ? onePoint : onePointValue;

        onePointValue = 0.0f;
        // A single 0 in the character list means no specific characters are required, which gives
        // the full 25.
        if (m_CharacterIDs.Length == 1 && m_CharacterIDs[0] == 0)
        {
            Define.LogEditor("必要キャラ:" + onePoint);
            sumPoint += onePoint;
        }
        else
        {
            // finds counts party entries that match any required ID, at most one per party entry
            // because of the break.
            int finds = 0;
            for (int i = 0; i < charaIds.Length; i++)
            {
                for (int j = 0; j < m_CharacterIDs.Length; j++)
                {
                    if (charaIds[i] == m_CharacterIDs[j])
                    {
                        finds++;
                        break;
                    }
                }
            }

            if (m_CharacterIDs.Length <= finds)
            {
                onePointValue = onePoint;
            }
            else
            {
                onePointValue = onePoint * ((float)finds / (float)m_CharacterIDs.Length);
            }
            Define.LogEditor("必要キャラ:" + onePointValue);
            sumPoint += (onePoint <= onePointValue) ? onePoint : onePointValue;
            onePointValue = 0.0f;
        }

        Define.LogEditor("トータル：" + sumPoint);
        // The float sum is truncated, not rounded, so 68.75 returns 68 and 99.9 returns 99.
        return (int)sumPoint;
    }

    /// <summary>
    /// 遠征OKか NG
    /// </summary>
    /// <param name="units"></param>
    /// <returns>合計ポイント（最大100）</returns>
    public int CheckPoint(UnitData[] units)
    {
        // Null slots are skipped. The first non-null unit with a non-zero level sets the
        // first-unit level, and every non-null unit adds its level, one member and its profile ID.
        int firstUnitLv = 0;
        int totalLv = 0;
        int memberCount = 0;
        var charaIds = new System.Collections.Generic.List<uint>();
        for (int i = 0; i < units.Length; i++)
        {
            if (units[i] != null)
            {
                if (firstUnitLv == 0)
                {
                    firstUnitLv = units[i].Lv;
                }

                totalLv += units[i].Lv;
                memberCount++;
                charaIds.Add(units[i].BaseUnit.ProfileID);
            }
        }

        return CheckPoint(firstUnitLv, totalLv, memberCount, charaIds.ToArray());
    }
}
