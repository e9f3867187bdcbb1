/*
 * Builds a frame set holding CSItemListContainerSet children: 50 of them when called with the
 * static mItemFrameSetGameObjectIDList instance, otherwise one. Each child is parented under the
 * frame set's first game object and its objects are moved to the frame set's world position plus
 * the ItemFrameSet_pos offset. The offset does not depend on the index, so every child gets the
 * same target position.
 */
using System.Collections.Generic;
using UnityEngine;

/*=========================================================================================*/
// CSItemFrameSetクラス
/*=========================================================================================*/
public class CSItemFrameSet : CSObject
{
	// ItemFrameSetGameObjectIDリスト =======================================================
	public static List<int> mItemFrameSetGameObjectIDList = new List<int>();

	// ItemFrameSetGetItemGameObjectIDリスト ================================================
	public static List<int> mItemFrameSetGetItemGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.ItemFrameSet
		};

	// ItemFrameSetGameObjectPos辞書 ========================================================
	private Dictionary<int, List<int>> mItemFrameSetGameObjectPosList = new Dictionary<int, List<int>>{
		{ (int)GameObjectInfo.IdType.ItemFrameSet, new List<int>{ (int)GameObjectInfo.IdType.ItemFrameSet_pos}}
	};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	// CSItemListContainerSetリスト プロパティ ==============================================
	public List<CSItemListContainerSet> mItemListContainerSet { get; set; }

	/*=========================================================================================*/
	// コンストラクタ
	/*=========================================================================================*/
	public CSItemFrameSet( List<int> itemFrameSetListGameObjectIDList,
	                       List<int> itemListContainerSetGameObjectIDList,
	                       List<int> itemSetGameObjectIDList,
	                       List<int> unitContainerGameObjectIDList)
		: base( itemFrameSetListGameObjectIDList)
	{
		// 50枚分一致しないITEMを作成する
		int loopMax;
		// Reference comparison, not a content comparison: only the exact static list instance
		// selects 50; another list with the same IDs selects 1.
		if( itemFrameSetListGameObjectIDList == mItemFrameSetGameObjectIDList) {
			// Count used both to size mItemListContainerSet and as the loop bound.
			loopMax = 50;
		} else {
			// Any other ID list, such as mItemFrameSetGetItemGameObjectIDList, builds one child.
			loopMax = 1;
		}
		// Capacity matches the loop count, so the list does not grow while it is filled.
		mItemListContainerSet = new List<CSItemListContainerSet>( loopMax);

		// Each pass creates, parents and places one child, in that order.
		for( int i = 0; i < loopMax; i++) {
			// アイテムリストコンテナセットを作成
			mItemListContainerSet.Add( new CSItemListContainerSet( itemListContainerSetGameObjectIDList,
			                                                       itemSetGameObjectIDList,
			                                                       unitContainerGameObjectIDList));
			// Parent before moving, so each child hangs from the frame set's first game object.
			mItemListContainerSet[i].CreateParentChildRelationship( mGameObjectInfoList[0]);

			// アイテムリストコンテナセットの座標をDB上の座標へ移動
			GameObjectInfo childInfo;
			// Offset from the frame set's world position, the same for every index.
			Vector3 translateVector;
			// The first ID must be a key of the position table or this lookup throws; ItemFrameSet
			// maps to ItemFrameSet_pos.
			if( mItemFrameSetGameObjectPosList[itemFrameSetListGameObjectIDList[0]].Count > 0) {
				// Uses the single registered position entry.
				childInfo = GameObjectInfo.GetGameObjectInfo( mItemFrameSetGameObjectPosList[itemFrameSetListGameObjectIDList[0]][0]);
				// No per-index term, unlike the expedition set's height spacing.
				translateVector = new Vector3( childInfo.mPosX,
											   childInfo.mPosY,
											   childInfo.mPosZ);
			} else {
				// With no position entry the children sit at the frame set's world position.
				translateVector = new Vector3( 0, 0, 0);
			}

			// Every game object of child i is given the frame set position plus the offset.
			foreach( var gameObjectInfoDic in mItemListContainerSet[i].mGameObjectInfoDic) {
				TranslatePosition( gameObjectInfoDic.Value,
								   new Vector3( (translateVector.x + mGameObjectInfoList[0].mGameObject.transform.position.x),
												(translateVector.y + mGameObjectInfoList[0].mGameObject.transform.position.y),
												(translateVector.z + mGameObjectInfoList[0].mGameObject.transform.position.z)));
			}
		}
	}
}
