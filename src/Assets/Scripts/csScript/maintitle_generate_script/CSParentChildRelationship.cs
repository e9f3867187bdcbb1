//親子関係の構築を行うファイル。
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Both CreateParentChildRelationship overloads apply the same rule to each child. The main object
/// goes under the parent's main object. The response object goes under the parent's response object
/// if there is one, otherwise under the parent's main object.
/// </summary>
public class CSParentChildRelationship
{
	//親子関係の構築
	//	・第一引数
	//			親GameObjectInfo
	//	・第二引数
	//			子GameObjectInfoのリスト
	public static void CreateParentChildRelationship (GameObjectInfo parentGameObjectInfo, List<GameObjectInfo> childrenGameObjectInfoList)
	{
		// Assigning Transform.parent keeps each child's world position, so its local coordinates
		// change.
		foreach (GameObjectInfo item in childrenGameObjectInfoList) {
			//UnityEngine、GameObject(IDとして登録していない)の親に指定する。
			item.mGameObject.transform.parent = parentGameObjectInfo.mGameObject.transform;
			//レスポンスの確認
			if (item.mResponseGameObject != null) {
				//親のレスポンスはいない
				if (parentGameObjectInfo.mResponseGameObject == null) {
					//親のゲームオブジェクトの子に当たるゲームオブジェクトを入れる
					item.mResponseGameObject.transform.parent = parentGameObjectInfo.mGameObject.transform;
				} else {
					//レスポンスの情報をいれる
					item.mResponseGameObject.transform.parent = parentGameObjectInfo.mResponseGameObject.transform;
				}
			}
		}
	}
	
	//親子関係の構築
	//	・第一引数
	//			親GameObjectInfo
	//	・第二引数
	//			子GameObjectInfoのディクショナリ
	public static void CreateParentChildRelationship (GameObjectInfo parentGameObjectInfo, Dictionary<int, GameObjectInfo> childrenGameObjectInfoDic)
	{
		// Only the values are used. The integer keys play no part in the parenting.
		foreach (KeyValuePair<int, GameObjectInfo> pair in childrenGameObjectInfoDic) {
			// Each child's main object is placed under the parent's main object.
			pair.Value.mGameObject.transform.parent = parentGameObjectInfo.mGameObject.transform;

			//レスポンスの確認
			if (pair.Value.mResponseGameObject != null) {
				//親がレスポンスを持っていない場合は親のゲームオブジェクトを、持っている場合は親のレスポンスを親にする。
				if (parentGameObjectInfo.mResponseGameObject == null) {
					// When the parent has no response object, the child's response object goes
					// under the parent's main object.
					pair.Value.mResponseGameObject.transform.parent = parentGameObjectInfo.mGameObject.transform;
				} else {
					// When the parent has a response object, the child's response object goes
					// under it.
					pair.Value.mResponseGameObject.transform.parent = parentGameObjectInfo.mResponseGameObject.transform;
				}
			}
		}
	}

	//親子関係の切り離し
	//	・第一引数
	//			子GameObject
	public static void DetachParent (GameObject childGameObject)
	{
		// 親子関係 切り離し
		childGameObject.transform.parent = null;
	}
	
	//親子関係を切り離し
	//	・第一引数
	//			親GameObject
	public static void DetachChildren (GameObject parentGameObject)
	{
		// 親ゲームオブジェクトの子オブジェクトとの親子関係を切り離す。
		parentGameObject.transform.DetachChildren ();
	}
}
