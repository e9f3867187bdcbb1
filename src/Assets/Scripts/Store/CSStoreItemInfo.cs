/*
 * Supplies the Soomla store with its catalog and checks purchase limits. The catalog is one
 * virtual currency plus up to six currency packs built from loaded shop data. The static
 * constructor fills the map from shop item IDs to market product IDs and creates the currency
 * before any member is used. GetCurrencyPacks reads CSBaseParam.mShopItemBaseInfo, so that table
 * must be loaded before the store asks for packs, and it keeps each pack it builds in a static
 * field. ChackAddButton works apart from the store calls: on every call it rebuilds a table of
 * current counts and limits from user data and tests one purchase against it.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// The class holds no instance state; every field is static, so all instances share one currency,
/// one ID map and the same pack fields.
/// </summary>
public class CSStoreItemInfo : IStoreAssets
{
	//Dictionaryの最大値
	public static Dictionary<int, List<int>> mShopItemCountDic;
    //購入時に特別に使用するStoreItemIDを返す用のDictionary
	public static Dictionary<int, string> mStoreItemIDDic;                

	/// <summary>
	/// Every pack built in GetCurrencyPacks credits this one currency ID, so all packs add to a
	/// single balance.
	/// </summary>
	public static string mVirtualCurrencyID;
    public static VirtualCurrency mVirtualCurrency;

	/// <summary>
	/// These pack fields are set only inside GetCurrencyPacks; each stays null until a call finds
	/// its shop ID, and keeps its last value if a later call does not find it.
	/// </summary>
	public static VirtualCurrencyPack mCoin;
	public static VirtualCurrencyPack mCoin00010;
	public static VirtualCurrencyPack mCoin00050;
	public static VirtualCurrencyPack mBed;
	public static VirtualCurrencyPack mInvestigateTeamSpace;
	public static VirtualCurrencyPack mExpeditionTeamSpace;

	static CSStoreItemInfo()
	{
		// Market product IDs handed to PurchaseWithMarket, keyed by shop item ID. GetCurrencyPacks
		// reads only keys 51–56, and ChackAddButton does not read this map.
		mStoreItemIDDic = new Dictionary<int, string>()
		{
			{1, "com.brinetro.vocadol01.ficoin00100"},
			{2, "com.brinetro.vocadol01.wicoin00100"},
			{3, "com.brinetro.vocadol01.eacoin00100"},
			{4, "com.brinetro.vocadol01.wacoin00100"},
			{5, "com.brinetro.vocadol01.licoin"},
			{6, "com.brinetro.vocadol01.dacoin"},
			{7, "com.brinetro.vocadol01.st"},
			{8, "com.brinetro.vocadol01.hp"},
			{9, "com.brinetro.vocadol01.unitspace00005"},
			{10, "com.brinetro.vocadol01.equipmentspace00005"},
			{11, "com.brinetro.vocadol01.ficoin01000"},
			{12, "com.brinetro.vocadol01.wicoin01000"},
			{13, "com.brinetro.vocadol01.eacoin01000"},
			{14, "com.brinetro.vocadol01.wacoin01000"},
			{15, "com.brinetro.vocadol01.licoin00010"},
			{16, "com.brinetro.vocadol01.dacoin00010"},
			{17, "com.brinetro.vocadol01.st00010"},
			{18, "com.brinetro.vocadol01.hp00010"},
			{51, "com.brinetro.vocadol01.coin"},
			{52, "com.brinetro.vocadol01.coin00010"},
			{53, "com.brinetro.vocadol01.coin00050"},
			{54, "com.brinetro.vocadol01.bed"},
			{55, "com.brinetro.vocadol01.iteamspace"},
			{56, "com.brinetro.vocadol01.eteamspace"},
		};

        // The ID is assigned first because the currency constructor below takes it as the item ID.
        mVirtualCurrencyID = "virtualCurrencyID";
        mVirtualCurrency = new VirtualCurrency(
            "virtualCurrency",                              // Name
            "仮想通貨",                                     // Description
            mVirtualCurrencyID       // Item ID
		);
	}

	/** IStoreAssets **/

	public int GetVersion() {
		return 0;
	}

	/// <summary>
	/// The single currency returned here is the one whose ID every pack refers to.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[]{mVirtualCurrency};
	}

	/// <summary>
	/// No goods are defined; everything sold goes through the currency packs.
	/// </summary>
	public VirtualGood[] GetGoods() {
        return new VirtualGood[]{};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// Packs are added in shop ID order 51 to 56, and IDs absent from the shop data are
		// skipped, so the array holds zero to six packs.
		List<VirtualCurrencyPack> shopItems = new List<VirtualCurrencyPack> ();

		// Each block follows the same pattern: the display name, a description of the form
		// "name:possessions" (for example "Coin:10"), the shop ID as a string item ID (for example
		// "51"), the possession count as the amount credited, and a market price of mPrice / 100
		// (an mPrice of 12000 becomes 120).
		if(CSBaseParam.mShopItemBaseInfo.ContainsKey(51)){
			// coin
			mCoin = new VirtualCurrencyPack (
				CSBaseParam.mShopItemBaseInfo [51].mItemName,
				CSBaseParam.mShopItemBaseInfo [51].mItemName + ":" + CSBaseParam.mShopItemBaseInfo [51].mPossessions,
				CSBaseParam.mShopItemBaseInfo [51].mShopItemID.ToString (),
				CSBaseParam.mShopItemBaseInfo [51].mPossessions,                     
				mVirtualCurrencyID,                            
				new PurchaseWithMarket (mStoreItemIDDic [51], CSBaseParam.mShopItemBaseInfo [51].mPrice / 100)         
			);
			// The pack is stored in its static field as well as in the list, so other code can
			// refer to it after the store is built.
			shopItems.Add (mCoin);
		}

		if(CSBaseParam.mShopItemBaseInfo.ContainsKey(52)){
			// coin00010
			mCoin00010 = new VirtualCurrencyPack (
				CSBaseParam.mShopItemBaseInfo [52].mItemName,
				CSBaseParam.mShopItemBaseInfo [52].mItemName + ":" + CSBaseParam.mShopItemBaseInfo [52].mPossessions,
				CSBaseParam.mShopItemBaseInfo [52].mShopItemID.ToString (),
				CSBaseParam.mShopItemBaseInfo [52].mPossessions,                     
				mVirtualCurrencyID,                            
				new PurchaseWithMarket (mStoreItemIDDic [52], CSBaseParam.mShopItemBaseInfo [52].mPrice / 100)         
			);
			shopItems.Add (mCoin00010);
		}

		if(CSBaseParam.mShopItemBaseInfo.ContainsKey(53)){
			// coin00050
			mCoin00050 = new VirtualCurrencyPack (
				CSBaseParam.mShopItemBaseInfo [53].mItemName,
				CSBaseParam.mShopItemBaseInfo [53].mItemName + ":" + CSBaseParam.mShopItemBaseInfo [53].mPossessions,
				CSBaseParam.mShopItemBaseInfo [53].mShopItemID.ToString (),
				CSBaseParam.mShopItemBaseInfo [53].mPossessions,                     
				mVirtualCurrencyID,                            
				new PurchaseWithMarket (mStoreItemIDDic [53], CSBaseParam.mShopItemBaseInfo [53].mPrice / 100)         
			);
			shopItems.Add (mCoin00050);
		}

		if(CSBaseParam.mShopItemBaseInfo.ContainsKey(54)){
			// bed
			mBed = new VirtualCurrencyPack (
				CSBaseParam.mShopItemBaseInfo [54].mItemName,
				CSBaseParam.mShopItemBaseInfo [54].mItemName + ":" + CSBaseParam.mShopItemBaseInfo [54].mPossessions,
				CSBaseParam.mShopItemBaseInfo [54].mShopItemID.ToString (),
				CSBaseParam.mShopItemBaseInfo [54].mPossessions,                     
				mVirtualCurrencyID,                            
				new PurchaseWithMarket (mStoreItemIDDic [54], CSBaseParam.mShopItemBaseInfo [54].mPrice / 100)         
			);
			shopItems.Add (mBed);
		}

		// The investigate-team-space pack is built the same way from shop ID 55.
		if(CSBaseParam.mShopItemBaseInfo.ContainsKey(55)){
			// iteamspace
			mInvestigateTeamSpace = new VirtualCurrencyPack (
				CSBaseParam.mShopItemBaseInfo [55].mItemName,
				CSBaseParam.mShopItemBaseInfo [55].mItemName + ":" + CSBaseParam.mShopItemBaseInfo [55].mPossessions,
				CSBaseParam.mShopItemBaseInfo [55].mShopItemID.ToString (),
				CSBaseParam.mShopItemBaseInfo [55].mPossessions,                     
				mVirtualCurrencyID,                            
				new PurchaseWithMarket (mStoreItemIDDic [55], CSBaseParam.mShopItemBaseInfo [55].mPrice / 100)         
			);
			shopItems.Add (mInvestigateTeamSpace);
		}

		// The expedition-team-space pack is built the same way from shop ID 56.
		if(CSBaseParam.mShopItemBaseInfo.ContainsKey(56)){
			// eteamspace
			mExpeditionTeamSpace = new VirtualCurrencyPack (
				CSBaseParam.mShopItemBaseInfo [56].mItemName,
				CSBaseParam.mShopItemBaseInfo [56].mItemName + ":" + CSBaseParam.mShopItemBaseInfo [56].mPossessions,
				CSBaseParam.mShopItemBaseInfo [56].mShopItemID.ToString (),
				CSBaseParam.mShopItemBaseInfo [56].mPossessions,                     
				mVirtualCurrencyID,                            
				new PurchaseWithMarket (mStoreItemIDDic [56], CSBaseParam.mShopItemBaseInfo [56].mPrice / 100)         
			);
			shopItems.Add (mExpeditionTeamSpace);
		}

		// The array is rebuilt on each call, so changes to the shop data show up the next time the
		// store asks for packs.
		return shopItems.ToArray ();
    }

	/// <summary>
	/// No categories are defined, so the packs are not grouped.
	/// </summary>
	public VirtualCategory[] GetCategories() {
        return new VirtualCategory[]{};
	}

	/// <summary>
	/// 購入時に所持数限界に達しているかをチェックする
	/// </summary>
	/// <param name="shopItemBaseInfo">Shop item base info.</param>
	public static bool ChackAddButton (ShopItemBaseInfo shopItemBaseInfo)
	{
		//Dictionaryの作成
		mShopItemCountDic = new Dictionary<int, List<int>>()
		{
			{1, new List<int>{
					CSBaseParam.mItemUserInfo [111].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{2, new List<int>{
					CSBaseParam.mItemUserInfo [114].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{3, new List<int>{
					CSBaseParam.mItemUserInfo [113].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{4, new List<int>{
					CSBaseParam.mItemUserInfo [112].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{5, new List<int>{
					CSBaseParam.mItemUserInfo [115].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{6, new List<int>{
					CSBaseParam.mItemUserInfo [116].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{7, new List<int>{
					CSBaseParam.mItemUserInfo [121].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{8, new List<int>{
					CSBaseParam.mItemUserInfo [122].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{9, new List<int>{
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX]),100}},	//内固定
			{10, new List<int>{
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]),100}},	//内固定
			{11, new List<int>{
					CSBaseParam.mItemUserInfo [111].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{12, new List<int>{
					CSBaseParam.mItemUserInfo [114].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{13, new List<int>{
					CSBaseParam.mItemUserInfo [113].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{14, new List<int>{
					CSBaseParam.mItemUserInfo [112].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{15, new List<int>{
					CSBaseParam.mItemUserInfo [115].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{16, new List<int>{
					CSBaseParam.mItemUserInfo [116].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{17, new List<int>{
					CSBaseParam.mItemUserInfo [121].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{18, new List<int>{
					CSBaseParam.mItemUserInfo [122].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{51, new List<int>{
					CSBaseParam.mItemUserInfo [101].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{52, new List<int>{
					CSBaseParam.mItemUserInfo [101].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{53, new List<int>{
					CSBaseParam.mItemUserInfo [101].mPossessions,
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX])}},
			{54, new List<int>{
					int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED]),4}},		//内固定
			{55, new List<int>{
					int.Parse(CSBaseParam.mUserConfigInfo [UserConfigType.USR_TEAM1]),4}},	//内固定
			{56, new List<int>{
					int.Parse(CSBaseParam.mUserConfigInfo [UserConfigType.USR_TEAM2]),4}}	//内固定
		};
		// The table above is rebuilt on each call. Index [0] is the current value and index [1] is
		// the limit. For IDs 9 and 10, [0] is the configured unit or equipment maximum and the
		// limit is fixed at 100. For 54–56, [0] is the configured bed or team value and the limit
		// is fixed at 4. An ID outside 1–18 and 51–56 throws KeyNotFoundException here. A missing
		// user item or config entry, or a non-numeric config string, throws while the table is
		// being built.
		int lIndex = shopItemBaseInfo.mShopItemID;
		// Reaching the limit exactly is allowed; only going past it fails. With 95 held, a limit
		// of 100 and a purchase of 5, the sum is 100, which is not greater than 100, so the method
		// returns true. A purchase of 6 gives 101 and returns false.
		if (mShopItemCountDic [lIndex] [0] + shopItemBaseInfo.mPossessions > mShopItemCountDic [lIndex] [1]) {
			//現在の所持数に購入数を足すと上限値を突破してしまう時
			return false;
		} else {
			//上記の計算で上限値を超えない時はtrueを返し、購入処理を行う
			return true;
		}
	}
}
