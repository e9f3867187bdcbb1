/*
 * Builds one shop item slot from a container object, created by the base from the given IDs, and a
 * child CSShopItem filled with the given base info. The item is parented under the container's
 * first game object. Each of the item's objects is then moved to that object's world position plus
 * an offset read from a GameObjectInfo found through the position map. The static lists hold
 * single-ID defaults that callers can pass in.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSShopItemContainer : CSObject
{										
	public CSShopItem mShopItemObject
	{
		get;
		set;
	}

	public static List<int> mShopItemCoinContainerGameObjectIDList;
	
	public static List<int> mShopItemContainerGameObjectIDList;
	private Dictionary<int, List<int> > mShopItemContainerGameObjectPosList;
	static CSShopItemContainer()
	{
		List<int> _shopItemCoinContainerGameObjectIDList = new List<int>();
		_shopItemCoinContainerGameObjectIDList.Add(110008);		
		mShopItemCoinContainerGameObjectIDList = _shopItemCoinContainerGameObjectIDList;
		List<int> _shopItemContainerGameObjectIDList = new List<int>();
		_shopItemContainerGameObjectIDList.Add(110014);		
		mShopItemContainerGameObjectIDList = _shopItemContainerGameObjectIDList;
	}

	public CSShopItemContainer(List<int> shopItemContainerGameObjectIDList, List<int> shopItemGameObjectIDList, ShopItemBaseInfo shopItemBaseInfo)
		: base(shopItemContainerGameObjectIDList)
	{								
		mShopItemContainerGameObjectPosList = new Dictionary<int, List<int> >(){{110008, new List<int>(){110008}}, {110014, new List<int>(){110014}}};
		
		mShopItemObject = new CSShopItem(shopItemGameObjectIDList);
		mShopItemObject.UpdateShopItemBaseInfo(shopItemBaseInfo);
		
		mShopItemObject.CreateParentChildRelationship(mGameObjectInfoList[0]);
		// The lookup throws KeyNotFoundException unless the first container ID is one of the two
		// map keys. Each key maps to itself, so the offset comes from that ID's own
		// GameObjectInfo.
		GameObjectInfo _container = GameObjectInfo.GetGameObjectInfo(mShopItemContainerGameObjectPosList[shopItemContainerGameObjectIDList[0]][0]);		
		foreach(var _shopItemRef in mShopItemObject.mGameObjectInfoDic)
		{
			TranslatePosition(_shopItemRef.Value, new Vector3(_container.mPosX + mGameObjectInfoList[0].mGameObject.transform.position.x, 
				_container.mPosY + mGameObjectInfoList[0].mGameObject.transform.position.y, 
				_container.mPosZ + mGameObjectInfoList[0].mGameObject.transform.position.z));
		}
	}				
}
