/*
 * Builds the slots of an item list: eight item containers when called with the static
 * mItemListSetGetItemGameObjectIDList instance, otherwise one. Each slot gets a placeholder
 * ItemUserInfo (ID -1, possessions 0), so it starts empty. Each is parented under this object's
 * first game object and placed at the matching ListSetGetItem_posN entry. Containers are always
 * built with the get-item container and item ID lists, so they show an image and possession count.
 */
using System.Collections.Generic;
using UnityEngine;

/*=========================================================================================*/
// CSItemListSetクラス
/*=========================================================================================*/
public class CSItemListSet : CSObject
{
	// ItemListSetGetItemGameObjectIDリスト =================================================
	public static List<int> mItemListSetGetItemGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.ListSetGetItem
		};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	// ItemListSetGameObjectPos辞書 =========================================================
	private Dictionary<int, List<int>> mItemListSetGameObjectPosList = new Dictionary<int, List<int>>{
		{ (int)GameObjectInfo.IdType.ListSetGetItem, new List<int>{ (int)GameObjectInfo.IdType.ListSetGetItem_pos1,
		                                                            (int)GameObjectInfo.IdType.ListSetGetItem_pos2,
		                                                            (int)GameObjectInfo.IdType.ListSetGetItem_pos3,
		                                                            (int)GameObjectInfo.IdType.ListSetGetItem_pos4,
		                                                            (int)GameObjectInfo.IdType.ListSetGetItem_pos5,
		                                                            (int)GameObjectInfo.IdType.ListSetGetItem_pos6,
		                                                            (int)GameObjectInfo.IdType.ListSetGetItem_pos7,
		                                                            (int)GameObjectInfo.IdType.ListSetGetItem_pos8}}
	};

	// CSItemContainerリスト プロパティ =====================================================
	public List<CSItemContainer> mItemContainer { get; set; }

	// 空のITEMUserInfoリスト プロパティ ====================================================
	public List<ItemUserInfo> mEmptyItemUserInfoList { get; set; }

	/*=========================================================================================*/
	// コンストラクタ
	/*=========================================================================================*/
	public CSItemListSet( List<int> itemListSetGameObjectIDList,
	                      List<int> itemContainerGameObjectIDList)
		: base( itemListSetGameObjectIDList)
	{
		// 8枚分一致しないITEMを作成する
		int loopMax;
		// Reference comparison: only the exact static list instance selects the eight-slot layout.
		if( itemListSetGameObjectIDList == mItemListSetGetItemGameObjectIDList) {
			// Slot count follows the position table, so adding a pos entry there adds a slot; it
			// is 8 as listed.
			loopMax = mItemListSetGameObjectPosList[(int)GameObjectInfo.IdType.ListSetGetItem].Count;
			// Placeholder list sized to the slot count; its Capacity later sizes mItemContainer.
			mEmptyItemUserInfoList = new List<ItemUserInfo>( loopMax);
			// One placeholder per slot; index i later feeds container i.
			for( int i = 0; i < loopMax; i++) {
				// muiItemID　.. -1(空のデータ用
				// miPossessions　.. 0(空のデータ用
				mEmptyItemUserInfoList.Add( new ItemUserInfo());
				// ID -1 marks an empty slot, so CSItem takes the empty-frame path.
				mEmptyItemUserInfoList[i].mItemID       = -1;
				// Zero possessions for the empty slot; it is not displayed, since negative IDs
				// skip the count update.
				mEmptyItemUserInfoList[i].mPossessions  = 0;
			}
		} else {
			// Any other ID list gets a single slot.
			loopMax = 1;
			// Same placeholder setup as above, for one slot.
			mEmptyItemUserInfoList = new List<ItemUserInfo>( loopMax);
			// Single pass, since loopMax is 1.
			for( int i = 0; i < loopMax; i++) {
				// muiItemID　.. -1(空のデータ用
				// miPossessions　.. 0(空のデータ用
				mEmptyItemUserInfoList.Add( new ItemUserInfo());
				// Same empty-slot marker as the eight-slot case.
				mEmptyItemUserInfoList[i].mItemID       = -1;
				// Same zero count as the eight-slot case.
				mEmptyItemUserInfoList[i].mPossessions  = 0;
			}
		}

		// Capacity equals loopMax as set in the branch above: 8 or 1.
		mItemContainer = new List<CSItemContainer>( mEmptyItemUserInfoList.Capacity);

		// Create, parent and place each slot in that order.
		for( int i = 0; i < loopMax; i++) {
			// アイコンコンテナを作成
			mItemContainer.Add( new CSItemContainer( CSItemContainer.mItemContainerGetItemGameObjectIDList,
			                                         CSItem.mGetItemGameObjectIDList,
			                                         mEmptyItemUserInfoList[i]));
			// Parent before moving so each slot hangs from this list set's first game object.
			mItemContainer[i].CreateParentChildRelationship( mGameObjectInfoList[0]);

			// アイコンコンテナの座標をDB上の座標へ移動
			GameObjectInfo childInfo;
			// Per-slot offset from this list set's world position.
			Vector3 translateVector;
			// ContainsKey guards IDs that are not in the table: those get a zero offset instead of
			// throwing.
			if( mItemListSetGameObjectPosList.ContainsKey( itemListSetGameObjectIDList[0]) &&
			    mItemListSetGameObjectPosList[itemListSetGameObjectIDList[0]].Count > 0) {
				// Indexed by slot: slot 0 uses pos1, slot 7 uses pos8. In the one-slot case with a
				// known key, slot 0 uses pos1.
				childInfo = GameObjectInfo.GetGameObjectInfo( mItemListSetGameObjectPosList[itemListSetGameObjectIDList[0]][i]);
				translateVector = new Vector3( childInfo.mPosX,
											   childInfo.mPosY,
											   childInfo.mPosZ);
			} else {
				// Unknown first ID: the slot sits at the list set's world position.
				translateVector = new Vector3( 0, 0, 0);
			}

			// All game objects of slot i move to the list set position plus slot i's offset.
			foreach( var gameObjectInfoDic in mItemContainer[i].mGameObjectInfoDic) {
				TranslatePosition( gameObjectInfoDic.Value,
								   new Vector3( (translateVector.x + mGameObjectInfoList[0].mGameObject.transform.position.x),
												(translateVector.y + mGameObjectInfoList[0].mGameObject.transform.position.y),
												(translateVector.z + mGameObjectInfoList[0].mGameObject.transform.position.z)));
			}
		}
	}
}
