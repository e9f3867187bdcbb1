/*
 * Builds the container that holds one CSItemListSet. The list set is parented under this object's
 * first game object and moved to this object's world position plus the ListContainerSet_pos
 * offset. mItemListIndex, which the property comment calls the index of the list being shown, is
 * never assigned here, so it starts at 0. The same positioning pattern runs in the frame set above
 * and the item list set below.
 */
using System.Collections.Generic;
using UnityEngine;

/*=========================================================================================*/
// CSItemListContainerSetクラス
/*=========================================================================================*/
public class CSItemListContainerSet : CSObject
{
	// ItemListContainerSetGameObjectIDリスト ===============================================
	public static List<int> mItemListContainerSetGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.ListContainerSet,
			(int)GameObjectInfo.IdType.ListContainerSetFrame,
			(int)GameObjectInfo.IdType.ListContainerSetTitle,
			(int)GameObjectInfo.IdType.ListContainerSetPageText,
			(int)GameObjectInfo.IdType.ListContainerSetBackground
		};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	// ItemListContainerSetGameObjectPos辞書 ================================================
	private Dictionary<int, List<int>> mItemListContainerSetGameObjectPosList = new Dictionary<int, List<int>>{
		{ (int)GameObjectInfo.IdType.ListContainerSet, new List<int>{ (int)GameObjectInfo.IdType.ListContainerSet_pos}}
	};

	// CSItemListSetリスト プロパティ =======================================================
	public List<CSItemListSet> mItemListSetList { get; set; }

	// 現在表示しているアイテムリストのインデックスプロパティ ==============================
	public int mItemListIndex { get; set; }

	/*=========================================================================================*/
	// コンストラクタ
	/*=========================================================================================*/
	public CSItemListContainerSet( List<int> itemListContainerSetGameObjectIDList,
	                               List<int> itemListSetGameObjectIDList,
	                               List<int> itemContainerGameObjectIDList)
		: base( itemListContainerSetGameObjectIDList)
	{
		// Capacity 1: exactly one list set is created, and it is reached as index 0.
		mItemListSetList = new List<CSItemListSet>(1);

		// アイコンリストセットを作成
		mItemListSetList.Add( new CSItemListSet( itemListSetGameObjectIDList,
		                                         itemContainerGameObjectIDList));
		// Parent before moving so the list set hangs from this container's first game object.
		mItemListSetList[0].CreateParentChildRelationship( mGameObjectInfoList[0]);

		// アイコンリストセットの座標をDB上の座標へ移動
		GameObjectInfo childInfo;
		// Offset from this container's world position.
		Vector3 translateVector;
		// The first ID must be a key of the position table or this lookup throws; with
		// mItemListContainerSetGameObjectIDList it is ListContainerSet.
		if( mItemListContainerSetGameObjectPosList[itemListContainerSetGameObjectIDList[0]].Count > 0) {
			// The only position entry, ListContainerSet_pos, supplies the offset.
			childInfo = GameObjectInfo.GetGameObjectInfo( mItemListContainerSetGameObjectPosList[itemListContainerSetGameObjectIDList[0]][0]);
			// Offset components copied directly, with no per-index shift.
			translateVector = new Vector3( childInfo.mPosX, childInfo.mPosY, childInfo.mPosZ);
		} else {
			// Zero offset places the list set at this container's world position.
			translateVector = new Vector3( 0, 0, 0);
		}

		// All of the list set's game objects get the same target position.
		foreach( var gameObjectInfoDic in mItemListSetList[0].mGameObjectInfoDic) {
			TranslatePosition( gameObjectInfoDic.Value,
							   new Vector3( (translateVector.x + mGameObjectInfoList[0].mGameObject.transform.position.x),
											(translateVector.y + mGameObjectInfoList[0].mGameObject.transform.position.y),
											(translateVector.z + mGameObjectInfoList[0].mGameObject.transform.position.z)));
		}
	}
}
