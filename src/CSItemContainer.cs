/*
 * Wraps one CSItem in a container object. The constructor creates the item, gives it its user
 * info, parents it under the container's first game object, and then moves each of the item's game
 * objects relative to that object. Both position lists are empty, so the offset is zero and the
 * item sits at the container's world position. Because the user info is applied before parenting,
 * an empty item hits SetEmptyFrame while it still has no parent, so its active state is left
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

/*=========================================================================================*/
// CSItemContainerクラス
/*=========================================================================================*/
public class CSItemContainer : CSObject
{
	// ItemContainerGameObjectIDリスト ======================================================
	public static List<int> mItemContainerGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.ItemContainer
		};

	// GetItemContainerGameObjectIDリスト ===================================================
	public static List<int> mItemContainerGetItemGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.GetItemContainer
		};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	// ItemContainerGameObjectPos辞書 =======================================================
	private Dictionary<int, List<int>> mItemContainerGameObjectPosList = new Dictionary<int, List<int>>{
		{ (int)GameObjectInfo.IdType.ItemContainer,    new List<int>()},
		{ (int)GameObjectInfo.IdType.GetItemContainer, new List<int>()}
	};

	// CSItemオブジェクト プロパティ=========================================================
	public CSItem mItemObject { get; set; }

	/*=========================================================================================*/
	// コンストラクタ
	/*=========================================================================================*/
	public CSItemContainer( List<int> itemContainerGameObjectIDList,
	                        List<int> itemGameObjectIDList,
	                        ItemUserInfo itemUserInfo)
		: base( itemContainerGameObjectIDList)
	{
		// アイテムオブジェクトを作成
		mItemObject = new CSItem( itemGameObjectIDList);
		// Runs before parenting, so only the positive-ID path's data updates take effect; the
		// parent activation and empty-frame steps both need a parent and are skipped here.
		mItemObject.UpdateItemUserInfo( itemUserInfo);

		// アイテムオブジェクトとコンテナオブジェクトを親子付け
		mItemObject.CreateParentChildRelationship( mGameObjectInfoList[0]);

		// アイテムオブジェクトの座標をDB上の座標へ移動
		GameObjectInfo childInfo;
		// Offset added to the container's world position; zero when no position entry exists.
		Vector3 translateVector;
		// The first container ID must be ItemContainer or GetItemContainer, or this lookup throws;
		// both map to empty lists, so the else branch is taken.
		if( mItemContainerGameObjectPosList[itemContainerGameObjectIDList[0]].Count > 0) {
			// Only the first registered position would be used if one were added.
			childInfo = GameObjectInfo.GetGameObjectInfo( mItemContainerGameObjectPosList[itemContainerGameObjectIDList[0]][0]);
			// Offset components copied straight from the DB position entry.
			translateVector = new Vector3( childInfo.mPosX, childInfo.mPosY, childInfo.mPosZ);
		} else {
			// Zero offset: the item's objects are placed at the container's own world position.
			translateVector = new Vector3( 0, 0, 0);
		}

		// Every game object of the item gets the same target, so the item's parts share one
		// position.
		foreach( var gameObjectInfoDic in mItemObject.mGameObjectInfoDic) {
			TranslatePosition( gameObjectInfoDic.Value,
							   new Vector3( (translateVector.x + mGameObjectInfoList[0].mGameObject.transform.position.x),
											(translateVector.y + mGameObjectInfoList[0].mGameObject.transform.position.y),
											(translateVector.z + mGameObjectInfoList[0].mGameObject.transform.position.z)));
		}
	}
}
