/*
 * Represents one gacha as a header parsed from a tab-separated row plus a list of weighted
 * GachaRate entries added afterwards. Crate returns null unless the row parses and its optional
 * start and end dates bracket the current local time. A draw scales a uniform random value by the
 * sum of all weights, then walks the list in insertion order until the running total passes that
 * value. The UI list instead filters by a per-rate flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaTable
{
    /// <summary>
    /// One weighted entry of a gacha, parsed from a row of ID, unit ID, weight and an optional
    /// UI-visibility flag.
    /// </summary>
    public class GachaRate
    {
        private uint m_ID = 0;
        private uint m_UnitID = 0;
        private float m_Persent = 0.0f;
        private bool m_IsShowUI = false;

        public uint ID { get { return m_ID; } }
        public uint UnitID { get { return m_UnitID; } }
        public float Persent { get { return m_Persent; } }
        public bool IsShowUI { get { return m_IsShowUI; } }

        private GachaRate() { }

        public static GachaRate Create(string str)
        {
            GachaRate tb = new GachaRate();
            if (tb.Init(str))
            {
                return tb;
            }

            return null;
        }

        private bool Init(string str)
        {
            // Too few columns throw inside the try; the exception is logged and turned into false,
            // so Create returns null.
            try
            {
                string[] data = str.Split("\t".ToCharArray());
                int indx = 0;
                m_ID = Define.TryUint(data[indx++], 0u);
                m_UnitID = Define.TryUint(data[indx++], 0u);
                m_Persent = Define.TryFloat(data[indx++], 0f);

                // When the flag column is absent the entry is shown; when it is present, only 1
                // shows it.
                if (indx < data.Length)
                {
                    m_IsShowUI = Define.TryInt(data[indx++], 0) == 1 ? true : false;
                }
                else
                {
                    m_IsShowUI = true; // デフォルトではUIに表示する
                }
            }
            catch (Exception ex)
            {
                Define.LogError(ex);
                return false;
            }

            return true;
        }
    }

	private uint m_ID = 0;
	private string m_Name = null;
    private string m_FileName = null;
    /// <summary>
    /// ガチャを配信する開始日
    /// </summary>
    private DateTime m_StartDate;
    /// <summary>
    /// ガチャを配信終了日
    /// </summary>
    private DateTime m_EndDate;
    /// <summary>
    /// 解説用のファイルネーム
    /// </summary>
    private string m_ExplanationFileName = null;
    /// <summary>
    /// ガチャ解説のテキスト
    /// </summary>
    private string m_GachaExplanationText = null;
    /// <summary>
    /// ガチャの設定値
    /// </summary>
    private List<GachaRate> m_Rates = new List<GachaRate>();

    public uint ID { get { return m_ID; } }
    public string Name { get { return m_Name; } }
    public string FileName { get { return m_FileName; } }
    public DateTime StartDate { get { return m_StartDate; } set { m_StartDate = value; } }
    public DateTime EndDate { get { return m_EndDate; } set { m_EndDate = value; } }
    public string ExplanationFileName { get { return m_ExplanationFileName; } }
    public string GachaExplanationText { get { return m_GachaExplanationText; } set { m_GachaExplanationText = value; } }

    private GachaTable(){}

    /// <summary>
    /// ガチャ情報テーブルを生成
    /// データベースのガチャ情報から生成
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static GachaTable Crate(string str)
    {
        // Only the header is filled here; rates are attached afterwards with AddRate.
        GachaTable tb = new GachaTable();
        if(tb.Init(str))
        {
            return tb;
        }

        return null;
    }

    /// <summary>
    /// ガチャ情報テーブルの情報を初期化
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private bool Init(string str)
    {
        try
        {
            string[] data = str.Split("\t".ToCharArray());
            int indx = 0;
            m_ID = Define.TryUint(data[indx++], 0u);
            m_Name = data[indx++];
            m_FileName = data[indx++];

            // The date columns are optional. When present they must parse with DateTime.TryParse,
            // and a start later than now or an end earlier than now rejects the row.
            if (indx < data.Length)
            {
                if (DateTime.TryParse(data[indx++], out m_StartDate) == false)
                {
                    return false;
                }

                // The date is checked once at load time against local DateTime.Now, so time
                // passing afterwards does not change an existing table.
                if (DateTime.Now < m_StartDate)
                {
                    return false;
                }
            }

            if (indx < data.Length)
            {
                if (DateTime.TryParse(data[indx++], out m_EndDate) == false)
                {
                    return false;
                }

                if (m_EndDate < DateTime.Now)
                {
                    return false;
                }
            }

            if (indx < data.Length)
            {
                m_ExplanationFileName = data[indx++];
            }
        }
        catch (Exception ex)
        {
            Define.LogError(ex);
            return false;
        }

        return true;
    }

    /// <summary>
    /// ガチャの設定値が格納されたクラスを追加
    /// </summary>
    /// <param name="rate"></param>
    public void AddRate(GachaRate rate)
    {
        // A rate whose ID is already present is ignored, so the first one added wins.
        if (FindRate(rate.ID) == null)
        {
            m_Rates.Add(rate);
        }
    }

    /// <summary>
    /// 追加した配信ガチャ用の情報配列を消去
    /// </summary>
    public void ClearRates()
    {
        m_Rates.Clear();
    }

    /// <summary>
    /// ガチャに追加されている配信ガチャメンバーの数
    /// </summary>
    /// <returns></returns>
    public int RateCount()
    {
        return m_Rates.Count;
    }

    /// <summary>
    /// ガチャ配信配列の中から探して、GachaRateクラスを返す
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private GachaRate FindRate(uint id)
    {
        for (int i = 0; i < m_Rates.Count; i++)
        {
            if (m_Rates[i].ID == id)
            {
                return m_Rates[i];
            }
        }

        return null;
    }

    /// <summary>
    /// ガチャ配信群の指定配列内から入手確率クラスを探して返す
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GachaRate GetRateAt(int index)
    {
        // Out-of-range indexes return null instead of throwing.
        if (index < 0 || m_Rates.Count <= index)
        {
            return null;
        }

        return m_Rates[index];
    }

    /// <summary>
    /// 指定番号から入手確率クラスを取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GachaRate GetRate(uint id)
    {
        return FindRate(id);
    }

    /// <summary>
    /// ガチャ配信群で設定が可能な確率の合計で100%いないに治まるかを計算する用の値
    /// </summary>
    /// <returns></returns>
    public float SumRate()
    {
        // Weights need not add up to 100, because draws scale by this sum; weights {70,25,5} and
        // {14,5,1} give the same odds.
        float sum = 0.0f;
        for (int i = 0; i < m_Rates.Count; i++)
        {
            sum += m_Rates[i].Persent;
        }

        return sum;
    }

    /// <summary>
    /// ガチャ配信群の確率計算が正しくいるかのテスト用
    /// </summary>
    public void ShowCheckTest()
    {
        // Logs a header, 100 independent draws and a footer; a draw is logged only when its unit
        // is found.
        Define.LogCheck("----------[ ガチャ：" + m_FileName + " ]----------");
        for (int i = 0; i < 100; i++)
        {
            DebugCheck();
        }
        Define.LogCheck("---------------------------------------------------");
    }

    /// <summary>
    /// ガチャ配信群の確率計算が正しくいるかのテスト用
    /// </summary>
    private void DebugCheck()
    {
        float sum = SumRate();
        float value = UnityEngine.Random.value * sum;
        float work = 0.0f;
        // With no rates, order stays null and the UnitID access below throws.
        GachaRate order = null;
        for (int i = 0; i < m_Rates.Count; i++)
        {
            work += m_Rates[i].Persent;
            order = m_Rates[i];
            if (value < work)
            {
                break;
            }
        }

        Unit profile = App.Instance.FindUnit(order.UnitID);
        if (profile != null)
        {
            Debug.Log(profile.Name + ":" + profile.JobName + ":" + order.Persent + "%");
        }
    }

    /// <summary>
    /// ガチャをして入手できるユニット情報
    /// </summary>
    /// <returns></returns>
    public GachaRate GetRandomRate()
    {
        float sum = SumRate();
        // Random.value lies in [0,1] inclusive, so value is in [0, sum]. With weights 70, 25 and
        // 5, a value of 80 passes 70 but not 95, which picks the second entry.
        float value = UnityEngine.Random.value * sum;
        float work = 0.0f;
        GachaRate order = null;
        for (int i = 0; i < m_Rates.Count; i++)
        {
            work += m_Rates[i].Persent;
            // order is assigned before the test, so when value equals sum and never falls below
            // work, the last entry is returned; an empty list returns null.
            order = m_Rates[i];
            if (value < work)
            {
                break;
            }
        }

        return order;
    }

    /// <summary>
    /// ガチャをして入手できるユニットの複数分の確定ガチャ
    /// </summary>
    /// <param name="cnt"></param>
    /// <returns></returns>
    public GachaRate[] GetRandomRates(int cnt = 1)
    {
        float sum = SumRate();
        // Each of the cnt draws is independent, so the same entry can appear more than once. A cnt
        // of 0 gives an empty array, and an empty rate list leaves every slot null.
        GachaRate[] orders = new GachaRate[cnt];
        for (int i = 0; i < cnt; i++)
        {
            float value = UnityEngine.Random.value * sum;
            float work = 0.0f;

            for (int j = 0; j < m_Rates.Count; j++)
            {
                work += m_Rates[j].Persent;
                orders[i] = m_Rates[j];
                if (value < work)
                {
                    break;
                }
            }
        }

        return orders;
    }

    /// <summary>
    /// UIの情報群を取得
    /// </summary>
    /// <returns></returns>
    public GachaRate[] GetRandomRatesForUI()
    {
        // No randomness is involved; the flagged entries are returned in insertion order.
        var list = new List<GachaRate>();
        for (int i = 0; i < m_Rates.Count; i++)
        {
            if (m_Rates[i].IsShowUI == true)
            {
                list.Add(m_Rates[i]);
            }
        }

        return list.ToArray();
    }
}
