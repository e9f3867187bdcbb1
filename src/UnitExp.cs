/*
 * Builds per-ID experience tables from a tab-separated text block in which each row is a level and
 * each later column is a table ID. It then answers lookups by ID and level. Load fills the tables
 * through AddTableLv, and GetExp reads them back through GetTable, which returns an array built
 * from the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニット毎のレベルと経験値の値をここに記載
/// </summary>
public class UnitExpTable
{
    private Dictionary<uint, List<ulong>> m_Tables = new Dictionary<uint, List<ulong>>();

    public bool Load(string str)
    {
        try
        {
            // Empty lines are dropped and lines starting with # are skipped. Existing tables are
            // not cleared first, so loading again inserts into the same lists.
            string[] menu = str.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < menu.Length; i++)
            {
                if (menu[i].IndexOf("#") == 0)
                {
                    continue;
                }

                string[] elem = menu[i].Split("\t".ToCharArray());
                int indx = 0;

                // Column 1 after the level goes to ID 1, column 2 to ID 2, and so on. A row of 3,
                // 100, 200 puts 100 at index 2 of table 1 and 200 at index 2 of table 2.
                int lv = Define.TryInt(elem[indx++], 1);
                uint id = 1;
                while (indx < elem.Length)
                {
                    ulong exp = Define.TryUlong(elem[indx++], 0ul);
                    AddTableLv(id, lv, exp);

                    id++;
                }
            }

            ShowDataLog();
        }
        catch (Exception ex)
        {
            Define.LogError(ex);
            return false;
        }

        return true;
    }

    public void ShowDataLog()
    {
    }

    /// <summary>
    /// ユニットEXPテーブルの追加
    /// </summary>
    /// <param name="id"></param>
    /// <param name="exps"></param>
    public void AddTable(uint id, ulong[] exps)
    {
        if (m_Tables.ContainsKey(id) == false)
        {
            // 破壊的代入を避ける為に　中身のコピーをしている
            List<ulong> list = new List<ulong>();
            list.AddRange(exps);
            m_Tables.Add(id, list);
        }
        else
        {
            Define.LogError("ID[ + " + id + " ]のユニットEXPテーブルは存在するので追加できません");
        }
    }

    public void AddTableLv(uint id, int lv, ulong exp)
    {
        List<ulong> list = GetTableList(id);
        if (list == null)
        {
            list = new List<ulong>();
            m_Tables.Add(id, list);
        }

        // This inserts rather than assigns, so rows must arrive in ascending level order from 1
        // with no gaps. Otherwise the index exceeds the list size and throws, which Load catches
        // and reports as false.
        list.Insert(lv - 1, exp);
    }

    /// <summary>
    /// ユニットIDの経験値テーブルを配列にして取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ulong[] GetTable(uint id)
    {
        List<ulong> list = GetTableList(id);

        if (list != null)
        {
            return list.ToArray();
        }

        return null;
    }

    /// <summary>
    /// ユニットIDの経験値のリストを返す
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private List<ulong> GetTableList(uint id)
    {
        if (m_Tables.ContainsKey(id) == true)
        {
            return m_Tables[id];
        }

        return null;
    }

    /// <summary>
    /// ユニットのレベルから、NextLvExpを取得
    /// </summary>
    /// <param name="tableID"></param>
    /// <param name="unitLv"></param>
    /// <returns></returns>
    public ulong GetExp(uint tableID, int unitLv)
    {
        ulong[] table = GetTable(tableID);
        if (table != null)
        {
            // Level 1 maps to index 0; a missing table or an out-of-range level returns 0, the
            // same as a stored 0.
            int index = unitLv - 1; // 配列インデックスに変換
            if (index < 0 || table.Length <= index)
            {
                return 0;
            }
            
            return table[index];
        }

        return 0;
    }

    /// <summary>
    /// 消去
    /// </summary>
    public void Clear()
    {
        m_Tables.Clear();
    }
}
