/*
 * Loads shop item rows from a tab-separated text asset into a dictionary keyed by shop item ID,
 * with helpers to copy one entry's fields and to look one up by ID. The loader is a coroutine run
 * through the CSVocadol component, and it reads the parsed lines from the static
 * CachingLoad.mTextInfo once the request completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------
//! @brief ショップアイテムベース情報
public class ShopItemBaseInfo
{
	public ShopItemBaseInfo() {}

	public int		mShopItemID			{ get; set; }	//!< ショップアイテムID
	public string	mItemName			{ get; set; }	//!< アイテム名
	public int		mPrice				{ get; set; }	//!< 価格
	public int		mPossessions		{ get; set; }	//!< プレイヤーの所持数
	public int		mItemID				{ get; set; }	//!< アイテムID
	public string	mItemUnitList		{ get; set; }	//!< 交換リスト

	//! ショップアイテムベース情報を生成
	public IEnumerator CreateShopItem(Dictionary<int,ShopItemBaseInfo> shopItemBaseInfo, string filename)
	{
		List<string> shopItemBaseInfoText = new List<string>();
		MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad cachingLoad		= CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest(
			"DataFile", 1, filename,
			new System.Func<AssetBundle, string, int>(CachingLoad.CallbackTextLoadRequest)));

		shopItemBaseInfoText		= CachingLoad.mTextInfo;
		int length					= shopItemBaseInfoText.Count;
		for (int i = 0; i < length; ++i)
		{
			string[] stArrayData			= shopItemBaseInfoText[i].Split('\t');
			ShopItemBaseInfo sibInfo		= new ShopItemBaseInfo();
			sibInfo.mShopItemID				= int.Parse(stArrayData[0]);
			sibInfo.mItemName				= stArrayData[1];
			// The file holds possessions in column 2 and price in column 3, the reverse of the
			// property order, so these indices follow the data file rather than the declarations.
			sibInfo.mPossessions			= int.Parse(stArrayData[2]);
			sibInfo.mPrice					= int.Parse(stArrayData[3]);
			sibInfo.mItemID					= int.Parse(stArrayData[4]);
			sibInfo.mItemUnitList			= stArrayData[5];
			// A repeated shop item ID replaces the earlier row; a row with fewer than six fields
			// or a non-numeric number field throws.
			shopItemBaseInfo[sibInfo.mShopItemID] = sibInfo;
		}
	}

	//! ショップアイテムベース情報をコピー
	public void CopyShopItemBaseInfo(ShopItemBaseInfo destination, ShopItemBaseInfo source)
	{
		if(destination == null || source == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		destination.mShopItemID			= source.mShopItemID;
		destination.mItemName			= source.mItemName;
		destination.mPossessions		= source.mPossessions;
		destination.mPrice				= source.mPrice;
		destination.mItemID				= source.mItemID;
		destination.mItemUnitList		= source.mItemUnitList;
	}

	//! ショップアイテムベース情報を取得
	public ShopItemBaseInfo GetShopItemBaseInfo(Dictionary<int,ShopItemBaseInfo> shopItemBaseInfo, int shopItemID)
	{
		if(shopItemBaseInfo.ContainsKey(shopItemID))
			return shopItemBaseInfo[shopItemID];
		// An unknown ID logs an error and yields null, so callers have to check the result before
		// using it.
		CSBaseParam.mCSError.ErrorMessage("shopItemIDに対応するshopItemBaseInfoが見つからなかった.");
		return null;
	}
}
