/*
 * Builds a vertical list of shop item slots under one set object. For each item ID in order, it
 * fetches ShopItemBaseInfo from CSBaseParam and wraps it in a CSShopItemContainer. That container
 * is parented under the set's first game object and moved to the set's position plus a per-row
 * offset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSShopItemSet : CSObject
{						
	public List<CSShopItemContainer> mShopItemContainer
	{
		get;
		set;
	}
	private Dictionary<int, List<int> > mShopItemSetGameObjectPosList;
	
	public static List<int> mShopItemSetGameObjectIDList;
	static CSShopItemSet()
	{
		List<int> _shopItemSetGameObjectIDList = new List<int>();
		_shopItemSetGameObjectIDList.Add(110007);		
		mShopItemSetGameObjectIDList = _shopItemSetGameObjectIDList;
	}

	public CSShopItemSet(List<int> shopItemSetGameObjectIDList, List<int> shopItemContainerGameObjectIDList, List<int> shopItemGameObjectIDList, List<int> shopItemIDList)
		: base(shopItemSetGameObjectIDList)
	{
		mShopItemSetGameObjectPosList = new Dictionary<int, List<int> >(){{110007, new List<int>(){110008}}};
		
		mShopItemContainer = new List<CSShopItemContainer>(shopItemIDList.Count);
		ShopItemBaseInfo _shopItemBaseInfo = new ShopItemBaseInfo();
		for(int i = 0, imax = shopItemIDList.Count; i < imax; i++)
		{
			// A negative ID ends the list, and every ID after it is skipped even if valid, so
			// mShopItemContainer[i] below is always the container just added.
			if(shopItemIDList[i] < 0)
			{
				break;
			}
			
			_shopItemBaseInfo = _shopItemBaseInfo.GetShopItemBaseInfo(CSBaseParam.mShopItemBaseInfo, shopItemIDList[i]);
			mShopItemContainer.Add(new CSShopItemContainer(shopItemContainerGameObjectIDList, shopItemGameObjectIDList, _shopItemBaseInfo));
			mShopItemContainer[i].CreateParentChildRelationship(mGameObjectInfoList[0]);
			Vector3 _foo = Vector3.zero;
			// This compares list references, not contents. Only the static default list gets the
			// stacked layout; any other list, even one with equal values, puts every row at the
			// set's origin. Row i sits i heights lower: with a height of 2, row i = 2 has y =
			// mPosY - 4.
			if(shopItemSetGameObjectIDList == mShopItemSetGameObjectIDList)
			{
				GameObjectInfo _container = GameObjectInfo.GetGameObjectInfo(mShopItemSetGameObjectPosList[shopItemSetGameObjectIDList[0]][0]);
				_foo = new Vector3(_container.mPosX, _container.mPosY - _container.mHeight * i, _container.mPosZ);
			}
			else
			{
				_foo = new Vector3(0.0f, 0.0f, 0.0f);
			}
			foreach(var _shopItemContainerRef in mShopItemContainer[i].mGameObjectInfoDic)
			{				
				TranslatePosition(_shopItemContainerRef.Value, new Vector3(_foo.x + mGameObjectInfoList[0].mGameObject.transform.position.x, 
					_foo.y + mGameObjectInfoList[0].mGameObject.transform.position.y, 
					_foo.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
			}
		}
	}				
}
