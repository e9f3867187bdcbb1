/*
 * Builds an Item from one tab-separated row whose first three fields are ID, name and description.
 * Create returns the item only when Init reports success.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムクラス
/// </summary>
public class Item
{
	uint m_ItemID;
	string m_Name;
	string m_Description;
	
    static Dictionary<uint, Item> s_Items = new Dictionary<uint, Item>();

	/// <summary>
	/// プロパティ
	/// </summary>
	public uint ID
	{ get { return m_ItemID; } }
	public string Name
	{ get { return m_Name; } }
    public string Description
    { get { return m_Description; } }

	/// <summary>
	/// コンストラクタ
	/// </summary>
    private Item() { }
	
	/// <summary>
	/// 文字列から作成
	/// </summary>
	public static Item Create(string itemString)
	{
		var item = new Item();
		if (item.Init(itemString))
		{
			return item;
		}
		return null;
	}
	
	/// <summary>
	/// 文字列から初期化
	/// </summary>
	public bool Init(string itemString)
	{
		// There is no length check. A row with fewer than three tab-separated fields throws here,
		// and the exception reaches Create's caller; Init returns true whenever it completes.
		string[] strs = itemString.Split("\t".ToCharArray());
		
		int n = 0;
		m_ItemID      = Define.TryUint(strs[n++], 0); ;
        m_Name        = strs[n++];
        m_Description = strs[n++];

		return true;
	}
}
