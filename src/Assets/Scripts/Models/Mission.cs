/*
 * Parses one tab-separated mission row. Its columns are read in a fixed order: ID, name, period,
 * reward ID, category number, comma-separated params, comma-separated unlock IDs and a
 * default-unlock flag. Init fills the plain fields first and then hands the params to
 * ConvertParams, which reads them according to the category just parsed to set the count, target
 * ID, sub ID or attribute. A missing column makes Init log the error and fail, so Create returns
 * null. Errors inside ConvertParams are caught there instead, so the mission is still created with
 * those fields partly filled. CHAPTER_CLEAR looks up scenario data through App.Instance while
 * parsing.
 */
using UnityEngine;
using System;

public class Mission
{
    /// <summary>
    /// タイプ
    /// </summary>
    public enum TYPE
    {
        /// <summary>
        /// Matched in Init from the lowercase strings "once", "daily", "weekly" and "monthly". Any
        /// other text leaves the field at its default, ONCE.
        /// </summary>
        ONCE,       //!< 一度だけ
        DIARY,      //!< 日
        WEEKLY,     //!< 週
        MONTHLY,    //!< 月
    }

    /// <summary>
    /// カテゴリー
    /// </summary>
    public enum CATEGORY
    {
        OPERATION,      //!< お試し
        CHAPTER_CLEAR,  //!< ストーリーをTargetIDのクリアで１カウント
        SUB_SCNEARIO_CLEAR, //!< ストーリーをTargetIDの指定したSUBID以上のクリアで１カウント
        GET_ITEM = 100, //!< アイテム入手数 Count
        COUNT_EQUIP,    //!< 機甲種装備数 Count
        CREATE_EQUIP,    //!< 機甲種装備生成 Count
        USE_COIN_CREATE_EQUIP,  //!< コインを消費して機甲種生成 Count, TargetID
        BUY_GOLDCOIN,   //!< ディザインナスを購入する Count
        EXCLUTION_EQUIP, //!< 機甲種を削除する Count
        DROP_ITEM, //!< 道中でアイテムを拾う Count
        COUNT_UNIT = 200,  //!< 少女数 Count
        EVOLUTION_UNIT = 201,//!< 少女を進化 Count
        DROP_UNIT = 202,    //!< 道中で少女を拾う Count
        EXCLUTION_UNIT = 203,    //!< 少女を削除 Count
        POWERUP_UNIT = 204, //!< 少女を強化 Count
        TREATMENT_UNIT = 205, //!< 少女を治療する Count
        WIN_BATTLE = 300,        //!< 戦闘に勝利 Count
        EXPEDITION_SUCCESS = 301,//!< 遠征成功 Count
        COUNT_KILL_ENEMY = 302,   //!< 敵を倒す Count, TargetID
        CHANGE_NAME = 400,        //!< 伍長を改める Count
    }

    uint                m_ID;
    string              m_Name;
    TYPE                m_Type;
    uint                m_RewardID;
    CATEGORY            m_Category;
    /// <summary>
    /// Keeps the raw comma-separated strings after ConvertParams has read them.
    /// </summary>
    string[]            m_Params;
	int				    m_Count;
    Define.ATTRIBUTE    m_Attribute;
    uint				m_TargetID;
    uint				m_TargetSubID;
    /// <summary>
    /// Has one entry per comma-separated field, so an empty column still gives a one-element array.
    /// </summary>
    uint[]              m_UnlockIDs;
    bool                m_IsDefaultUnlock;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    private Mission() { }

    /// <summary>
    /// プロパティ
    /// </summary>
    public uint ID { get { return m_ID; } }
    public string Name { get { return m_Name; } }
    public TYPE Type { get { return m_Type; } }
    public uint RewardID { get { return m_RewardID; } }
    public CATEGORY Category { get { return m_Category; } }
    public string[] Params { get { return m_Params; } }
    public int Count { get { return m_Count; } }
    public Define.ATTRIBUTE Attribute { get { return m_Attribute; } }

    public uint TargetID
    { get { return m_TargetID; } }
    public uint TargetSubID
    { get { return m_TargetSubID; } }

    public uint[] UnlockIDs
    {
        get { return m_UnlockIDs; }
    }

    public bool IsDefaultUnlock
    {
        get { return m_IsDefaultUnlock; }
    }

    /// <summary>
    /// 文字列から作成
    /// </summary>
    public static Mission Create(string lineStr)
    {
        var mission = new Mission();
        if (mission.Init(lineStr))
        {
            return mission;
        }
        return null;
    }

    /// <summary>
    /// 文字列から初期化
    /// </summary>
    private bool Init(string lineStr)
    {
        try
        {
            string[] params_str = lineStr.Split("\t".ToCharArray());

            int n = 0;
            m_ID         = Define.TryUint(params_str[n++]);
            m_Name       = params_str[n++];
            string type  = params_str[n++];
            // The comparison is exact and case-sensitive, so "Daily" falls through to the default.
            if (type == "once")
            {
                m_Type = TYPE.ONCE;
            }
            else if (type == "daily")
            {
                m_Type = TYPE.DIARY;
            }
            else if (type == "weekly")
            {
                m_Type = TYPE.WEEKLY;
            }
            else if (type == "monthly")
            {
                m_Type = TYPE.MONTHLY;
            }
            m_RewardID   = Define.TryUint(params_str[n++]);
            // This must be set before ConvertParams runs, because its switch reads m_Category.
            m_Category   = (CATEGORY)Define.TryInt(params_str[n++]);
            // StringSplitOptions.None keeps empty entries, so each parameter keeps its position;
            // "5,,3" gives ["5", "", "3"].
            m_Params     = params_str[n++].Split(",".ToCharArray(), StringSplitOptions.None);
            ConvertParams(m_Params);
            string[] szStr = params_str[n++].Split(",".ToCharArray());
            m_UnlockIDs = new uint[szStr.Length];
            for (int i = 0; i < m_UnlockIDs.Length; ++i)
            {
                m_UnlockIDs[i] = Define.TryUint(szStr[i]);
            }
            // Only the value 1 unlocks by default; 0, 2 or an unparsed value all give false.
            m_IsDefaultUnlock = Define.TryInt(params_str[n++]) == 1 ? true : false;
        }
        catch (Exception e)
        {
            // A row that is short of columns throws IndexOutOfRangeException while being read,
            // ends up here and makes Create return null.
            Define.LogError(e);
            return false;
        }

        return true;
    }

    void ConvertParams(string[] param)
    {
        if (param == null || param.Length == 0)
        {
            return;
        }
        string[] strs = param;

        try
        {
            switch (m_Category)
            {
                // ストーリーをクリア
                case CATEGORY.CHAPTER_CLEAR:
                    {
                        // The first param is the scenario ID. The required count is that
                        // scenario's GetSubCountNonEx result, or 1 when the scenario is not found,
                        // for example when scenario data is not yet loaded.
                        m_TargetID = Define.TryUint(strs[0]);
                        var scenario = App.Instance.FindScenario((int)m_TargetID);
                        if (scenario != null)
                            m_Count = scenario.GetSubCountNonEx();
                        else
                            m_Count = 1;
                    }
                    break;

                // サブストーリーをクリア
                case CATEGORY.SUB_SCNEARIO_CLEAR:
                    if (0 < strs.Length)
                    {
                        // The first param has the form "target-sub", with the count second. For
                        // "3-2,5", TargetID is 3, TargetSubID is 2 and the count is 5. For "3,5"
                        // only TargetID is set; empty pieces such as "3-" are dropped.
                        string[] ids = strs[0].Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        if (0 < ids.Length)
                        {
                            m_TargetID = Define.TryUint(ids[0]);
                        }
                        if (1 < ids.Length)
                        {
                            m_TargetSubID = Define.TryUint(ids[1]);
                        }
                    }
                    if (1 < strs.Length)
                    {
                        m_Count = Define.TryInt(strs[1]);
                    }
                    break;

                // コインを消費して装備生成
                case CATEGORY.USE_COIN_CREATE_EQUIP:
                    // Here the count comes first and the target ID second. If the second param is
                    // missing, the count is already set before the exception is caught below.
                    m_Count    = Define.TryInt(strs[0]);
                    m_TargetID = Define.TryUint(strs[1]);
                    break;

                // TargetID属性の敵の撃破
                case CATEGORY.COUNT_KILL_ENEMY:
                    m_Count     = Define.TryInt(strs[0]);
                    // The second param is cast to an attribute and stored in Attribute; TargetID
                    // stays 0 for this category.
                    m_Attribute = (Define.ATTRIBUTE)Define.TryInt(strs[1]);
                    break;

                // 個数のみ指定
                case CATEGORY.OPERATION:
                case CATEGORY.GET_ITEM:
                case CATEGORY.COUNT_EQUIP:
                case CATEGORY.CREATE_EQUIP:
                case CATEGORY.BUY_GOLDCOIN:
                case CATEGORY.EXCLUTION_EQUIP:
                case CATEGORY.DROP_ITEM:
                case CATEGORY.COUNT_UNIT:
                case CATEGORY.EVOLUTION_UNIT:
                case CATEGORY.DROP_UNIT:
                case CATEGORY.EXCLUTION_UNIT:
                case CATEGORY.POWERUP_UNIT:
                case CATEGORY.TREATMENT_UNIT:
                case CATEGORY.WIN_BATTLE:
                case CATEGORY.EXPEDITION_SUCCESS:
                case CATEGORY.CHANGE_NAME:
                    // These categories read only the first param as the count; any further params
                    // are ignored.
                    m_Count = Define.TryInt(strs[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // The error is logged and swallowed, so Init still succeeds and the mission keeps
            // whatever fields were set before the failure.
            Define.LogError(e);
        }
    }
}
