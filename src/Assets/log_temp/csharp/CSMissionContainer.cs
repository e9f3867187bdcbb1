/*
 * Wraps one CSMission in a container object and places it. The constructor builds the mission from
 * the given object IDs, gives it its first record and parents it under the container's first
 * object. It then passes each mission object to TranslatePosition with the container's world
 * position plus an optional offset read from mMissionContainerGameObjectPosList.
 */
using System.Collections.Generic;
using UnityEngine;

//=========================================
// CSクラス(CSMissionContainerモジュール)
//=========================================
public class CSMissionContainer : CSObject
{
	//========================================
	// 変数
	//========================================
	public static List<int> mMissionContainerGameObjectIDList = new List<int>()
		{
		UIMission.EContainer
		};
	/// <summary>
	/// Maps a container object ID to the IDs whose stored positions supply the offset; the list for
	/// EContainer is empty, so its offset is zero.
	/// </summary>
	private Dictionary<int, List<int>> mMissionContainerGameObjectPosList = new Dictionary<int, List<int>>()
		{
		{UIMission.EContainer, new List<int>() }
		};



	
	//=======================================
	// プロパティ
	//=======================================
	public CSMission mMissionObject { get; set; }

	
	//=========================================
	// コンストラクタ:
	//=========================================
	public CSMissionContainer( List<int> missionContainerGameObjectIDList, List<int> missionGameObjectIDList, MissionUserInfo missionUserInfo )
		:  base( missionContainerGameObjectIDList )
	{
		mMissionObject = new CSMission( missionGameObjectIDList );
		
		mMissionObject.UpdateMissionUserInfo( missionUserInfo );
		mMissionObject.CreateParentChildRelationship( mGameObjectInfoList[ 0 ] );

		GameObjectInfo gameObjectContainer;
		Vector3 containerPosition;
		// The dictionary is keyed by the first ID passed in, so any first ID other than EContainer
		// throws KeyNotFoundException.
		if ( mMissionContainerGameObjectPosList[ missionContainerGameObjectIDList[ 0 ] ].Count > 0 )
		{
			gameObjectContainer = GameObjectInfo.GetGameObjectInfo( mMissionContainerGameObjectPosList[ missionContainerGameObjectIDList[ 0 ] ][ 0 ] );
			containerPosition = new Vector3( gameObjectContainer.mPosX, gameObjectContainer.mPosY, gameObjectContainer.mPosZ );
		}
		else
		{
			containerPosition = new Vector3( 0f, 0f, 0f );
		}
		
		foreach ( KeyValuePair<int, GameObjectInfo> pair in mMissionObject.mGameObjectInfoDic )
		{
			// For example, a container at world (0, -200, 0) with a zero offset passes (0, -200,
			// 0) to TranslatePosition for every mission object.
			TranslatePosition( pair.Value, new Vector3( containerPosition.x + mGameObjectInfoList[ 0 ].mGameObject.transform.position.x, containerPosition.y + mGameObjectInfoList[ 0 ].mGameObject.transform.position.y, containerPosition.z + mGameObjectInfoList[ 0 ].mGameObject.transform.position.z ) );
		}
	}
}
