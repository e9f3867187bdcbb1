/*
 * ShopItem turns one line, delimited by Define.SPLIT_CHAR_TAB, into a product record through
 * Create. StoreItemInfo supplies store assets to the Soomla store: one virtual currency, no goods
 * or categories, and currency packs. The packs are built from the app's Coin-category items whose
 * ID is one of the four keys of m_StoreItemIDDic, each paired with the market product ID stored
 * under that key. The static constructor fills the dictionary and the currency before any member
 * is used. GetCurrencyPacks also stores each pack it builds in the matching static field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soomla.Store;


public class ShopItem
{
	public enum ProductCategory
	{
		/// <summary>
		/// The category comes from an integer column: Coin is 0, Item 1, BoxExpansion 2,
		/// TeamExpansion 3 and DEBUG 99.
		/// </summary>
		Coin,
		Item,
		BoxExpansion,
		TeamExpansion,

		DEBUG			=	99,
	}
    private UInt32			m_ID;
    private string			m_Name;
    private int				m_Count;
    private UInt32			m_Price;
	private UInt32			m_ItemID;
	private string			m_CountStr;

	private ProductCategory	m_Category		=	ProductCategory.Item;

    public UInt32 ID
    { get { return m_ID; } }
    public string Name
    { get { return m_Name; } }
    public int Count
    { get { return m_Count; } }
    public UInt32 Price
    { get { return m_Price; } }
	public UInt32 ItemID
	{ get { return m_ItemID;} }
	public string CountStr
	{ get { return m_CountStr;} }
	public ProductCategory Category
	{ get { return m_Category; }}

	static public ShopItem Create( string str )
	{
		ShopItem	shopItem	=	new ShopItem();
		if( shopItem.Init( str ) ) 
			return shopItem;
		return null;
	}

	private ShopItem()
    {

    }

	/// <summary>
	/// Columns are read in the order ID, name, count, price, item ID, count suffix, category, and
	/// extra columns are ignored. A null line or one with fewer than seven columns throws; the
	/// exception is logged and Create returns null.
	/// </summary>
	private bool Init( string str )
	{
		try
		{
			string[]	strs	=	str.Split( Define.SPLIT_CHAR_TAB );
			int c = 0;
			m_ID	=	Define.TryUint(strs[c++], 0u);
			m_Name	=	strs[c++];
			m_Count	=	Define.TryInt(strs[c++]);
			m_Price	=	Define.TryUint(strs[c++], 0u);
			m_ItemID	=	Define.TryUint(strs[c++], 0u);
			m_CountStr	=	strs[c++];
			// The enum cast does not check the value, so an unlisted number is kept as it is.
			m_Category	=	(ProductCategory)Define.TryInt(strs[c++]);
		}
		catch( Exception e )
		{
			Define.LogError( e );
			return false;
		}
		return true;
	}
}

public class StoreItemInfo : IStoreAssets
{
	public static Dictionary<int, string>		m_StoreItemIDDic;
	public static string						m_VirtualCurrencyID;
	public static VirtualCurrency				m_VirtualCurrency;
	public static VirtualCurrencyPack			m_Coin10001;
	public static VirtualCurrencyPack			m_Coin10010;
	public static VirtualCurrencyPack			m_Coin10050;
	public static VirtualCurrencyPack			m_Coin10100;

	private ShopItem[]							m_ShopItemDatas;

	static StoreItemInfo()
	{
		m_StoreItemIDDic = new Dictionary<int, string>()
		{
			{51, "com.glaive.vocadol01.coin10001"},
			{52, "com.glaive.vocadol01.coin10010"},
			{53, "com.glaive.vocadol01.coin10050"},
			{57, "com.glaive.vocadol01.coin10100"},
		};

		m_VirtualCurrencyID	= "virtualCurrencyID"; 
		m_VirtualCurrency	= new VirtualCurrency(
											"virtualCurrency",
											"仮想通貨",
											m_VirtualCurrencyID);
    }
	

	public int GetVersion() 
	{
		return 0;
	}

	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[]{ m_VirtualCurrency };
	}

	public VirtualGood[] GetGoods()
	{
		return new VirtualGood[0];
	}

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		List<VirtualCurrencyPack>	currencyPackList	= new List<VirtualCurrencyPack>();
		// If this returns null, the list stays empty and an empty array is returned.
		m_ShopItemDatas = App.Instance.GetShopItemsFromCategory(ShopItem.ProductCategory.Coin );
		if (m_ShopItemDatas != null) {
			for(int i=0;i<m_ShopItemDatas.Length;i++){
				// Items with any other ID are skipped. Each matched ID is also the dictionary key
				// for its market product ID.
				if (m_ShopItemDatas[i].ID == 51) {
					// Price / 100 is computed in UInt32 arithmetic before the cast to double, so a
					// Price of 12050 gives 120.0.
					m_Coin10001 = new VirtualCurrencyPack(  m_ShopItemDatas[i].Name,               
															string.Empty,    
															m_ShopItemDatas[i].ID.ToString(),               
															m_ShopItemDatas[i].Count,          
															m_VirtualCurrencyID,
															new PurchaseWithMarket( m_StoreItemIDDic[51], (double)(m_ShopItemDatas[i].Price / 100) )
															);
					currencyPackList.Add(m_Coin10001);
				}
				if (m_ShopItemDatas[i].ID == 52) {
					m_Coin10010 = new VirtualCurrencyPack(  m_ShopItemDatas[i].Name,               
						string.Empty,    
						m_ShopItemDatas[i].ID.ToString(),
						m_ShopItemDatas[i].Count,          
						m_VirtualCurrencyID,
						new PurchaseWithMarket( m_StoreItemIDDic[52], (double)(m_ShopItemDatas[i].Price / 100) )
					);
					currencyPackList.Add(m_Coin10010);
				}
				if (m_ShopItemDatas[i].ID == 53) {
					m_Coin10050 = new VirtualCurrencyPack(  m_ShopItemDatas[i].Name,               
						string.Empty,    
						m_ShopItemDatas[i].ID.ToString(),
						m_ShopItemDatas[i].Count,                           
						m_VirtualCurrencyID,
						new PurchaseWithMarket( m_StoreItemIDDic[53], (double)(m_ShopItemDatas[i].Price / 100) )
					);
					currencyPackList.Add(m_Coin10050);
				}
				if (m_ShopItemDatas[i].ID == 57) {
					m_Coin10100 = new VirtualCurrencyPack(  m_ShopItemDatas[i].Name,               
						string.Empty,    
						m_ShopItemDatas[i].ID.ToString(),
						m_ShopItemDatas[i].Count,                           
						m_VirtualCurrencyID,
						new PurchaseWithMarket( m_StoreItemIDDic[57], (double)(m_ShopItemDatas[i].Price / 100) )
					);
					currencyPackList.Add(m_Coin10100);
				}

			}
		}

		// Packs come out in the order of the shop items.
		return currencyPackList.ToArray();
	}

	public VirtualCategory[] GetCategories()
	{
		return new VirtualCategory[0];
	}

}
