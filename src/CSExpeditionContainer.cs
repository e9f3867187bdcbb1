/*
 * Wraps one CSExpedition in a container: the constructor creates the expedition, gives it its user
 * info, parents its game objects under the container's first game object, and then moves each of
 * them relative to that object. The steps run in that order, so the expedition already holds its
 * data and its parent before it is positioned. The position table for ExpeditionContainer holds an
 * empty list, so the offset falls back to zero and the children sit at the container's world
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

/*=========================================================================================*/
// CSExpeditionContainerクラス
/*=========================================================================================*/
public class CSExpeditionContainer : CSObject
{
	// ExpeditionContainerGameObjectIDリスト ================================================
	public static List<int> mExpeditionContainerGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.ExpeditionContainer
		};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	// ExpeditionContainerGameObjectPos辞書 =================================================
	private Dictionary<int, List<int>> mExpeditionContainerGameObjectPosList = new Dictionary<int, List<int>>{
		{ (int)GameObjectInfo.IdType.ExpeditionContainer, new List<int>() }
	};

	// CSExpeditionオブジェクト プロパティ===================================================
	public CSExpedition mExpeditionObject { get; set; }

	/*=========================================================================================*/
	// コンストラクタ
	/*=========================================================================================*/
	public CSExpeditionContainer( List<int> expeditionContainerGameObjectIDList,
	                              List<int> expeditionGameObjectIDList,
	                              ExpeditionUserInfo expeditionUserInfo)
		: base( expeditionContainerGameObjectIDList)
	{
		// 遠征オブジェクトを作成
		mExpeditionObject = new CSExpedition( expeditionGameObjectIDList);
		// Apply the user info right after creation, before parenting and placement, so the
		// expedition's display matches the data passed in by the caller.
		mExpeditionObject.UpdateExpeditionUserInfo( expeditionUserInfo);

		// 遠征オブジェクトとコンテナオブジェクトを親子付け
		mExpeditionObject.CreateParentChildRelationship( mGameObjectInfoList[0]);

		// 遠征オブジェクトの座標をDB上の座標へ移動
		GameObjectInfo childInfo;
		// Offset added to the container's world position. It comes from the DB position entry when
		// one is registered; otherwise it is zero.
		Vector3 translateVector;
		// The first ID in the container list must be a key of the position table, or this lookup
		// throws KeyNotFoundException. An empty list for that key sends control to the zero-offset
		// branch.
		if( mExpeditionContainerGameObjectPosList[expeditionContainerGameObjectIDList[0]].Count > 0) {
			// Only the first registered position entry is used; its mPosX/Y/Z become the offset.
			childInfo = GameObjectInfo.GetGameObjectInfo( mExpeditionContainerGameObjectPosList[expeditionContainerGameObjectIDList[0]][0]);
			translateVector = new Vector3( childInfo.mPosX, childInfo.mPosY, childInfo.mPosZ);
		} else {
			// With no position entry, children are placed exactly at the container's world
			// position.
			translateVector = new Vector3( 0, 0, 0);
		}

		// Each expedition game object gets the same target: for example, a container at (10, 5, 0)
		// with a zero offset passes (10, 5, 0) to TranslatePosition for every entry.
		foreach( var gameObjectInfoDic in mExpeditionObject.mGameObjectInfoDic) {
			TranslatePosition( gameObjectInfoDic.Value,
							   new Vector3( (translateVector.x + mGameObjectInfoList[0].mGameObject.transform.position.x),
											(translateVector.y + mGameObjectInfoList[0].mGameObject.transform.position.y),
											(translateVector.z + mGameObjectInfoList[0].mGameObject.transform.position.z)));
		}
	}
}
