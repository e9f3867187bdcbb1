/*
 * Builds a column of 50 expedition containers under one set object. Each container is created with
 * its own placeholder ExpeditionUserInfo (ID -1, state unknown) and parented under the set's first
 * game object. Its objects are then shifted down by i times the ExpeditionSet_floorPos height from
 * the DB position. mEmptyExpeditionUserInfoList and mExpeditionContainer are filled in the same
 * loop, so index i in one belongs to index i in the other.
 */
using System.Collections.Generic;
using UnityEngine;

/*=========================================================================================*/
// CSExpeditionSetクラス
/*=========================================================================================*/
public class CSExpeditionSet : CSObject
{
	// ExpeditionSetGameObjectIDリスト ======================================================
	public static List<int> mExpeditionSetGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.ExpeditionSet
		};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	// ExpeditionSetGameObjectPos辞書 =======================================================
	private Dictionary<int, List<int>> mExpeditionSetGameObjectPosList = new Dictionary<int, List<int>>{
		{ (int)GameObjectInfo.IdType.ExpeditionSet, new List<int>{ (int)GameObjectInfo.IdType.ExpeditionSet_floorPos } }
	};

	// CSExpeditionContainerリスト プロパティ ===============================================
	public List<CSExpeditionContainer> mExpeditionContainer { get; set; }

	// 空のExpeditionUserInfoリスト プロパティ ==============================================
	public List<ExpeditionUserInfo> mEmptyExpeditionUserInfoList { get; set; }

	/*=========================================================================================*/
	// コンストラクタ
	/*=========================================================================================*/
	public CSExpeditionSet( List<int> expeditionSetGameObjectIDList,
	                        List<int> expeditionContainerGameObjectIDList)
		: base( expeditionSetGameObjectIDList)
	{
		// 50枚分一致しないITEMを作成する
		int loopMax = 50;
		// Sized to loopMax up front; one placeholder is added per container in the loop below.
		mEmptyExpeditionUserInfoList = new List<ExpeditionUserInfo>( loopMax);
		// Container list shares its indexing with mEmptyExpeditionUserInfoList: container i was
		// built from placeholder i.
		mExpeditionContainer = new List<CSExpeditionContainer>( loopMax);

		// Each pass creates the placeholder first, because the container constructor reads it.
		for( int i = 0; i < loopMax; i++) {
			// muiExpeditionID　.. -1(空のデータ用
			// muiExpeditionState.. ExpeditionStateType.unknown(空のデータ用
			mEmptyExpeditionUserInfoList.Add( new ExpeditionUserInfo());
			// ID -1 marks the entry as empty data rather than a real expedition.
			mEmptyExpeditionUserInfoList[i].mExpeditionID    = -1;
			// State unknown pairs with ID -1 to mark the placeholder.
			mEmptyExpeditionUserInfoList[i].mExpeditionState = ExpeditionStateType.unknown;

			// 遠征コンテナを作成
			mExpeditionContainer.Add( new CSExpeditionContainer( expeditionContainerGameObjectIDList,
			                                                     CSExpedition.mExpeditionGameObjectIDList,
			                                                     mEmptyExpeditionUserInfoList[i]));
			// Parent the container under the set before placing it, so every container hangs from
			// the same root object.
			mExpeditionContainer[i].CreateParentChildRelationship( mGameObjectInfoList[0]);

			// 遠征コンテナの座標をDB上の座標へ移動
			GameObjectInfo childInfo;
			// Per-container offset from the set's world position; only its y part depends on i.
			Vector3 translateVector;
			// The first ID in the set list must be a key of the position table or this lookup
			// throws. For ExpeditionSet the list holds ExpeditionSet_floorPos, so this branch is
			// taken.
			if( mExpeditionSetGameObjectPosList[expeditionSetGameObjectIDList[0]].Count > 0) {
				childInfo = GameObjectInfo.GetGameObjectInfo( mExpeditionSetGameObjectPosList[expeditionSetGameObjectIDList[0]][0]);
				// The same floorPos entry supplies the spacing height; the shown table lists no
				// other position for ExpeditionSet, so position and spacing come from one record.
				float height = GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.ExpeditionSet_floorPos).mHeight;
				// Each container is lowered by height times its index. With mPosY 100 and height
				// 20: i=0 gives 100, i=1 gives 80, i=49 gives -880.
				translateVector = new Vector3( childInfo.mPosX,
											   childInfo.mPosY - (height * i),
											   childInfo.mPosZ);
			} else {
				// Without a position entry all 50 containers land at the set's world position with
				// no spacing.
				translateVector = new Vector3( 0, 0, 0);
			}

			// The target for all of container i's game objects is the set's world position plus
			// that container's offset.
			foreach( var gameObjectInfoDic in mExpeditionContainer[i].mGameObjectInfoDic) {
				TranslatePosition( gameObjectInfoDic.Value,
								   new Vector3( (translateVector.x + mGameObjectInfoList[0].mGameObject.transform.position.x),
												(translateVector.y + mGameObjectInfoList[0].mGameObject.transform.position.y),
												(translateVector.z + mGameObjectInfoList[0].mGameObject.transform.position.z)));
			}
		}
	}
}
