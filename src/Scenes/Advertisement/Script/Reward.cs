/*
 * Parses one tab-separated reward definition into an ID, a name, a description and a list of item
 * entries, then turns those entries into item data. Create logs the error and returns null when
 * Init throws. GetItemDatas looks up each granted item through App.Instance and rolls the
 * chance-based entries again on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 報酬クラス.
/// </summary>
public class Reward
{
    // 報酬ID.
    private uint m_ID;
    // 報酬名.
    private string m_Name;
    // 説明.
    private string m_Description;
    // 報酬アイテム.
    private List<RewardItem> m_Items = new List<RewardItem>();

    private Reward() { }

    /// <summary>
    /// 報酬ID.
    /// </summary>
    public uint ID { get { return this.m_ID; } }
    /// <summary>
    /// 報酬名.
    /// </summary>
    public string Name { get { return this.m_Name; } }

    /// <summary>
    /// 説明.
    /// </summary>
    public string Description { get { return this.m_Description; } }
    /// <summary>
    /// 報酬アイテム.
    /// </summary>
    public RewardItem[] Items { get { return this.m_Items.ToArray(); } }

    public static Reward Create(string str)
    {
        Reward self = new Reward();
        if (self.Init(str))
        {
            return self;
        }
        else
        {
            return null;
        }
    }

    private bool Init(string str)
    {
        try
        {
            // Layout: ID, name, description, then repeating triples of item ID, count and rate.
            string[] list = str.Split("\t".ToCharArray());

            int index = 0;
            this.m_ID = Define.TryUint(list[index++]);
            this.m_Name = list[index++];
            // index stays on the description field because the loop below pre-increments before
            // each read.
            this.m_Description = list[index];

            // Runs only while a full triple remains. With 9 fields, index 2 reads fields 3–5,
            // index 5 reads 6–8, and then 11 < 9 fails. A trailing partial triple is ignored.
            while (index + 3 < list.Length)
            {
                RewardItem item = new RewardItem();
                item.ItemID = Define.TryUint(list[++index]);
                item.Count = Define.TryInt(list[++index]);
                item.Rate = Define.TryInt(list[++index]);
                // Entries with item ID 0 are dropped.
                if (item.ItemID != 0)
                {
                    this.m_Items.Add(item);
                }
            }
        }
        catch (Exception e)
        {
            Define.LogError(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 報酬アイテムリストを取得.
    /// </summary>
    public PlayData.ItemData[] GetItemDatas()
    {
        List<PlayData.ItemData> list = new List<PlayData.ItemData>();

        for (int index = 0; index < this.m_Items.Count; ++index)
        {
            RewardItem reward = this.m_Items[index];
            // Rate 100 grants the item without a roll.
            if (reward.Rate == 100)
            {
                Item item = App.Instance.FindItem(reward.ItemID);
                PlayData.ItemData data = new PlayData.ItemData(item);
                data.Count = reward.Count;
                list.Add(data);
            }
            else
            {
                // 確率で発生.
                int r = (int)(UnityEngine.Random.value * 100.0f);
                // r is the truncated product of Random.value and 100; with Rate 30 the roll passes
                // when r is 0 through 30.
                if (r <= reward.Rate)
                {
                    Item item = App.Instance.FindItem(reward.ItemID);
                    PlayData.ItemData data = new PlayData.ItemData(item);
                    data.Count = reward.Count;
                    list.Add(data);
                }
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// 報酬アイテム.
    /// </summary>
    public class RewardItem
    {
        // アイテムID.
        private uint m_ItemID;
        // アイテム個数.
        private int m_Count;
        // 発生率.
        private int m_Rate;

        public RewardItem() { }

        /// <summary>
        /// アイテムID.
        /// </summary>
        public uint ItemID { get { return this.m_ItemID; } set { this.m_ItemID = value; } }
        /// <summary>
        /// アイテム個数.
        /// </summary>
        public int Count { get { return this.m_Count; } set { this.m_Count = value; } }
        /// <summary>
        /// 発生率.
        /// </summary>
        public int Rate { get { return this.m_Rate; } set { this.m_Rate = value; } }
    }
}
