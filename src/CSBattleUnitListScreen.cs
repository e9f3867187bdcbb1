/*
 * Builds the battle screen's fixed, non-scrolling row of team unit slots and fills it from battle
 * data. The constructor builds the container hierarchy, removes the inherited scroll camera,
 * places the root and records the team container's starting world position and the first four unit
 * containers' local positions. It then leaves the screen hidden. UpdateParameter(BattleInfo) fills
 * the slots from CSBaseParam's team UUIDs and from the instance registered in
 * CSListView.mScrollListDic, so that registration must exist before the call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトルのユニットリスト画面
/// </summary>
public class CSBattleUnitListScreen : CSListView
{
	public CSBattleUnitListScreen( Vector3 position )
	: base( position, mNonScrollGameObjectIDList, "BattleUnitListScreen", 0.0f, null )
	{
		// ユニットコンテナセットの生成
		mTeamContainerSetUnitList = new CSTeamContainerSet( CSTeamContainerSet.mTeamContainerSetBattleGameObjectIDList, CSTeamSet.mTeamSetAGameObjectIDList, CSUnitContainer.mUnitContainerGameObjectIDList );
		// カメラを削除する
		Object.Destroy( mScrollCamera );
		// Clears the field after destroying the camera, so no later code in this class reaches the
		// destroyed object.
		this.mScrollCamera = null;
		// チーム情報ユニットセットの親子関係の生成
		mTeamContainerSetUnitList.CreateParentChildRelationship( mGameObjectInfo );
		// 座標設定
		mGameObjectInfo.mGameObject.transform.position = new Vector3( position.x, position.y, position.z );

		// チームコンテナセットの初期座標位置を保持する
		mTeamContainerInitPosition = new Vector3( mTeamContainerSetUnitList.mGameObjectInfoList[ 0 ].mGameObject.transform.position.x,
		                                          mTeamContainerSetUnitList.mGameObjectInfoList[ 0 ].mGameObject.transform.position.y,
		                                          mTeamContainerSetUnitList.mGameObjectInfoList[ 0 ].mGameObject.transform.position.z );

		// ユニットコンテナの初期ローカル座標位置を保持する
		mUnitContainerInitLoacalPosition = new List<Vector3>();
		
		// Only the first four unit containers of the first team set are recorded, so that set
		// needs at least four; the list keeps them in order, index 0 to 3.
		int iii = 4;
		for( int jjj = 0; jjj < iii; jjj ++ )
		{
			mUnitContainerInitLoacalPosition.Add( new Vector3( mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ jjj ].mGameObjectInfoList[ 0 ].mGameObject.transform.localPosition.x,
			                                                   mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ jjj ].mGameObjectInfoList[ 0 ].mGameObject.transform.localPosition.y,
			                                                   mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ jjj ].mGameObjectInfoList[ 0 ].mGameObject.transform.localPosition.z ) );
		}

		// ゲームオブジェクトの表示非表示の設定
		SetActiveAll( true );
		// All children are enabled first and then the root is hidden, so the screen starts hidden
		// with its children ready to show.
		SetActive( false );
	}

	/// <summary>
	/// チームインフォメーションセットユニットリストを呼び出す
	/// </summary>
	public CSTeamContainerSet mTeamContainerSetUnitList { get; set; }
	/// <summary>
	/// チーム名の初期座標位置
	/// </summary>
	public Vector3 mTeamContainerInitPosition { get; set; }
	/// <summary>
	/// ユニットコンテナの初期座標位置
	/// </summary>
	public List<Vector3> mUnitContainerInitLoacalPosition { get; set; }

	/// <summary>
	/// 自画面の表示非表示フラグを切りかえる
	/// </summary>
	/// <param name="viewFlag">If set to <c>true</c> view flag.</param>
	public override void View( bool viewFlag )
	{
		// 画面表示フラグ
		SetActive( viewFlag );

		// 非表示の場合
		if( viewFlag == false )
		{
			// A hidden screen skips the refresh; the parameterless UpdateParameter has an empty
			// body, so showing this screen changes only visibility.
			return;
		}

		// 表示に必要な情報を更新する
		UpdateParameter();
	}

	/// <summary>
	/// 表示に必要な情報を更新する
	/// </summary>
	public void UpdateParameter()
	{

	}

	/// <summary>
	/// INアウトバトルを使用しない場合の表示を更新する.
	/// </summary>
	/// <param name="battleInfo">Battle info.</param>
	public void UpdateParameter( BattleInfo battleInfo )
	{
		// チームのユニット情報を更新
		for( int iii = 0; iii < 4; iii ++ )
		{
			// チーム情報が空だった場合
			if( battleInfo == null || iii >= CSBaseParam.mTeamUserUUID.Count || CSBaseParam.mTeamUserUUID[ iii ] <= 0 )
			{
				( (CSBattleUnitListScreen)(CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ]) ).mTeamContainerSetUnitList.mTeamSetList[0].mEmptyUnitUserInfoList[ iii ].mUUID = 0;
				( (CSBattleUnitListScreen)(CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ]) ).mTeamContainerSetUnitList.mTeamSetList[0].mEmptyUnitUserInfoList[ iii ].mUID = 0;
				// A slot is empty when battleInfo is null, the team UUID list is shorter than the
				// index, or its UUID is 0 or less; e.g. with three team UUIDs, slot 3 is empty.
				// The empty entry is zeroed on the registered instance and then shown here.
				mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( ( (CSBattleUnitListScreen)(CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ]) ).mTeamContainerSetUnitList.mTeamSetList[0].mEmptyUnitUserInfoList[ iii ] );
			}
			else
			{
				// Reads battleInfo.mTeamUnitUserInfo by the same index, so it needs an entry for
				// each slot whose team UUID is positive.
				mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( battleInfo.mTeamUnitUserInfo[ iii ] );
			}

		}

	}
}
