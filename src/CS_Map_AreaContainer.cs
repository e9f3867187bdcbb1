/*
 * Wraps one CSMapArea in a container. The constructor creates the area, applies its user info,
 * parents it under the container's first game object, and moves its objects to the container's
 * world position plus the MapAreaObject_pos offset. Unlike the other containers there is no
 * empty-list fallback here, so the position entry must exist.
 */
using System.Collections.Generic;
using UnityEngine;

/*=========================================================================================*/
// CSMapAreaContainerクラス
/*=========================================================================================*/
public class CSMapAreaContainer : CSObject
{
	// MapAreaContainerGameObjectIDリスト ===================================================
	public static List<int> mMapAreaContainerGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.MapAreaObject
		};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	// MapAreaContainerGameObjectPos辞書 ====================================================
	private Dictionary<int, List<int>> mMapAreaContainerGameObjectPosList = new Dictionary<int, List<int>>{
		{ (int)GameObjectInfo.IdType.MapAreaObject, new List<int>{ (int)GameObjectInfo.IdType.MapAreaObject_pos}}
	};

	// CSMapAreaオブジェクト プロパティ ====================================================
	public CSMapArea mMapAreaObject { get; set; }

	/*=========================================================================================*/
	// コンストラクタ
	/*=========================================================================================*/
	public CSMapAreaContainer( List<int> mapAreaContainerGameObjectIDList,
								List<int> mapAreaGameObjectIDList,
								MapAreaUserInfo mapAreaUserInfo)
		: base( mapAreaContainerGameObjectIDList)
	{
		// MAPエリアオブジェクトを作成
		mMapAreaObject = new CSMapArea( mapAreaGameObjectIDList);
		// Applied before parenting, so an empty area's SetEmptyFrame returns early because there
		// is no parent yet.
		mMapAreaObject.UpdateMapAreaUserInfo( mapAreaUserInfo);

		// MAPエリアオブジェクトとコンテナオブジェクトを親子付け
		mMapAreaObject.CreateParentChildRelationship( mGameObjectInfoList[0]);

		// MAPエリアオブジェクトの座標をDB上の座標へ移動
		GameObjectInfo childInfo;

		// No Count or key check: the first container ID must be MapAreaObject. Any other ID makes
		// this lookup throw KeyNotFoundException, and an empty list would throw
		// ArgumentOutOfRangeException.
		childInfo = GameObjectInfo.GetGameObjectInfo( mMapAreaContainerGameObjectPosList[mapAreaContainerGameObjectIDList[0]][0]);
		// Image and text objects both get the same target position.
		foreach( var gameObjectInfoDic in mMapAreaObject.mGameObjectInfoDic) {
			// The target is the container's world position plus the DB offset. For example, a
			// container at (0, 50, 0) with offset (10, -5, 0) gives (10, 45, 0).
			TranslatePosition( gameObjectInfoDic.Value,
							   new Vector3( (childInfo.mPosX + mGameObjectInfoList[0].mGameObject.transform.position.x),
											(childInfo.mPosY + mGameObjectInfoList[0].mGameObject.transform.position.y),
											(childInfo.mPosZ + mGameObjectInfoList[0].mGameObject.transform.position.z)));
		}
	}
}
