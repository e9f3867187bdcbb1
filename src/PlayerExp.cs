/*
 * Holds one player-level row parsed from tab-separated text: level, stamina and the experience
 * needed for the next level.
 */
using UnityEngine;

public class PlayerExp
{
    private int m_Lv = 0;
    private int m_Stamina = 0;
    private long m_NextLvExp = 0;

    public int Lv
    {
        get { return m_Lv; }
    }

    public int Stamina
    {
        get { return m_Stamina; }
    }

    public long NextLvExp
    {
        get { return m_NextLvExp; }
    }

    private PlayerExp() { }

    /// <summary>
    /// プレイヤーレベルの情報生成
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    public static PlayerExp Create(string line)
    {
        PlayerExp exp = new PlayerExp();
        // Callers get either a fully parsed instance or null.
        if (exp.Init(line))
        {
            return exp;
        }

        return null;
    }

    /// <summary>
    /// プレイヤーレベルの情報の初期処理
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool Init(string str)
    {
        try
        {
            // A row with fewer than three fields throws; the exception is logged in red and Create
            // returns null.
            string[] data = str.Split("\t".ToCharArray());
            int indx = 0;
            m_Lv = Define.TryInt(data[indx++], 0); // Lv
            m_Stamina = Define.TryInt(data[indx++], 0); // スタミナ値
            m_NextLvExp = Define.TryLong(data[indx++], 0L); // 次のレベルに必要な経験値数
        }
        catch (System.Exception ex)
        {
            Debug.Log("<color=red>" + ex.Message + "</color>");
            return false;
        }

        return true;
    }
}
