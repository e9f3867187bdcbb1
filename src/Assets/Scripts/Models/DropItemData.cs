/// <summary>
/// ドロップアイテムのデータ
/// </summary>
public class DropItemData
{
    /// <summary>
    /// Distinguishes drops that point at an Item from drops that point at a Unit; only the
    /// reference matching the type is set, and the other stays null.
    /// </summary>
    public enum TYPE
    {
        ITEM,
        UNIT
    }

    private TYPE    m_Type;
    private Item    m_BaseItem;
    private Unit    m_BaseUnit;
    /// <summary>
    /// Neither constructor sets the count, so it stays 0 until Create or a caller assigns it.
    /// </summary>
    private int     m_Count;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public DropItemData(Unit unit)
    {
        m_BaseUnit = unit;
        m_Type = TYPE.UNIT;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public DropItemData(Item item)
    {
        m_BaseItem = item;
        m_Type = TYPE.ITEM;
    }

    /// <summary>
    /// プロパティ：種類
    /// </summary>
    public TYPE Type
    {
        get { return m_Type; }
    }

    /// <summary>
    /// プロパティ：アイテム
    /// </summary>
    public Item BaseItem
    {
        get { return m_BaseItem; }
    }

    /// <summary>
    /// プロパティ：ユニット
    /// </summary>
    public Unit BaseUnit
    {
        get { return m_BaseUnit; }
    }

    /// <summary>
    /// プロパティ：個数
    /// </summary>
    public int Count
    {
        get { return m_Count; }
        set { m_Count = value; }
    }

    /// <summary>
    /// アイテムデータに変換
    /// </summary>
    public PlayData.ItemData ConvertItemData()
    {
        // The count is copied onto the new item data. For a UNIT drop, BaseItem is null and is
        // passed to the ItemData constructor as it stands.
        var data = new PlayData.ItemData(m_BaseItem);
        if (data != null)
        {
            data.Count = m_Count;
            return data;
        }

        return null;
    }

    /// <summary>
    /// 生成
    /// </summary>
    public static DropItemData Create(uint dropItemId, int count)
    {
        uint id = dropItemId;
        // The ID range picks the kind of drop. IDs 101 to 999 look up an item, 10001 to 20499 look
        // up a unit, and anything else returns null. For example, 500 goes to FindItem, 15000 goes
        // to FindUnit, and 1000 returns null.
        if (101u <= id && id < 1000u)
        {
            var item = App.Instance.FindItem(id);
            if (item == null)
            {
                return null;
            }
            return new DropItemData(item) { Count = count };
        }
        else if (10001u <= id && id < 20500u)
        {
            var unit = App.Instance.FindUnit(id);
            if (unit == null)
            {
                return null;
            }
            return new DropItemData(unit) { Count = count };
        }

        return null;
    }
}
