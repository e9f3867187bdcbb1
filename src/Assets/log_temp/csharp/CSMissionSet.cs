/*
 * Builds the mission list panel: 50 containers, each holding a placeholder mission, stacked
 * downward under the panel's first object. Every placeholder has ID -1 and state unknown, so each
 * container starts as an empty frame until a real record is pushed into its CSMission. Row
 * positions start from the stored position of EContainer, the object that
 * mMissionSetGameObjectPosList maps EPanel to. Each row then moves down by one container height.
 */
using System.Collections.Generic;
using UnityEngine;

//=========================================
// CSクラス(CSMissionSetモジュール)
//=========================================
public class CSMissionSet : CSObject
{
	//========================================
	// 変数
	//========================================
	public static List<int> mMissionSetGameObjectIDList = new List<int>()
		{
		UIMission.EPanel
		};
	/// <summary>
	/// EPanel's entry points at EContainer, whose stored position and height place the rows.
	/// </summary>
	private Dictionary<int, List<int>> mMissionSetGameObjectPosList = new Dictionary<int, List<int>>()
		{
		{UIMission.EPanel, new List<int>() { UIMission.EContainer } }
		};
	
	//=======================================
	// プロパティ
	//=======================================
	public List<CSMissionContainer> mMissionContainer { get; set; }
	
	public List<MissionUserInfo> mEmptyMissionUserInfoList { get; set; }
	
	//=========================================
	// コンストラクタ:
	//=========================================
	public CSMissionSet( List<int> missionSetGameObjectIDList, List<int> missionContainerGameObjectIDList )
		:  base( missionSetGameObjectIDList )
	{
		// A fixed number of rows is created up front, and both lists get this capacity.
		int containerMax = 50;

		mEmptyMissionUserInfoList = new List<MissionUserInfo>( containerMax );
		mMissionContainer = new List<CSMissionContainer>( containerMax );
		for ( int i = 0 ; i < containerMax ; i ++ )
		{
			// Each container gets its own record object, so changing one placeholder does not
			// change another.
			mEmptyMissionUserInfoList.Add( new MissionUserInfo() );
			mEmptyMissionUserInfoList[ i ].mMissionID = -1;
			mEmptyMissionUserInfoList[ i ].mMissionState = MissionStateType.unknown;
		}
				
		for ( int i = 0 ; i < containerMax ; i ++ )
		{
			mMissionContainer.Add( new CSMissionContainer( missionContainerGameObjectIDList, CSMission.mMissionGameObjectIDList, mEmptyMissionUserInfoList[ i ] ) );
			mMissionContainer[ i ].CreateParentChildRelationship( mGameObjectInfoList[ 0 ] );

			GameObjectInfo gameObjectPanel;
			Vector3 panelPosition;
			if ( mMissionSetGameObjectPosList[ missionSetGameObjectIDList[ 0 ] ].Count > 0 )
			{
				gameObjectPanel = GameObjectInfo.GetGameObjectInfo( mMissionSetGameObjectPosList[ missionSetGameObjectIDList[ 0 ] ][ 0 ] );
				float panelHight = GameObjectInfo.GetGameObjectInfo( UIMission.EContainer ).mHeight;
				// Row i sits i container heights below the first row; with a height of 120, row 3
				// is at mPosY - 360.
				panelPosition = new Vector3( gameObjectPanel.mPosX, gameObjectPanel.mPosY - panelHight * i, gameObjectPanel.mPosZ );
			}
			else
			{
				panelPosition = new Vector3( 0f, 0f, 0f );
			}

			foreach ( KeyValuePair<int, GameObjectInfo> pair in mMissionContainer[ i ].mGameObjectInfoDic )
			{
				// The panel object's world position is added, so the whole column follows the
				// panel.
				TranslatePosition( pair.Value, new Vector3( panelPosition.x + mGameObjectInfoList[ 0 ].mGameObject.transform.position.x, panelPosition.y + mGameObjectInfoList[ 0 ].mGameObject.transform.position.y, panelPosition.z + mGameObjectInfoList[ 0 ].mGameObject.transform.position.z ) );
			}
		}
	}
}
