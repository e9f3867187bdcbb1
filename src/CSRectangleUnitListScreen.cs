/*
 * Fills the rectangular, non-scrolling team list with the current team's units. UpdateParameter
 * walks CSBaseParam.mTeamUserUUID in order and shows each unit found in CSBaseParam.mUnitUserInfo.
 * When a UUID is 0 or less, it shows an empty entry taken from the instance registered under
 * ListViewID.rectangleUnitListScreen.
 */
using UnityEngine;

/// <summary>
/// 四角いのユニットリスト画面
/// </summary>
public class CSRectangleUnitListScreen : CSListView
{
	public CSRectangleUnitListScreen( Vector3 position )
	: base( position, mNonScrollGameObjectIDList, "RectangleUnitListScreen", 0.0f, null )
	{
		// ユニットコンテナセットの生成
		mTeamContainerSetUnitList = new CSTeamContainerSet( CSTeamContainerSet.mTeamContainerSetBGameObjectIDList, CSTeamSet.mTeamSetBGameObjectIDList, CSUnitContainer.mUnitContainerGameObjectIDList );
		// カメラを削除する
		Object.Destroy( mScrollCamera );
		this.mScrollCamera = null;
		// チーム情報ユニットセットの親子関係の生成
		mTeamContainerSetUnitList.CreateParentChildRelationship( mGameObjectInfo );
		// 座標設定
		mGameObjectInfo.mGameObject.transform.position = new Vector3( position.x, position.y, position.z );

		// ゲームオブジェクトの表示非表示の設定
		SetActiveAll( true );

		// 初期画面でゲームオブジェクトを非表示
		SetActive( false );
	}

	/// <summary>
	/// チームインフォメーションセットユニットリストを呼び出す
	/// </summary>
	public CSTeamContainerSet mTeamContainerSetUnitList { get; set; }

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
		// チームのユニット情報を更新
		int iii;
		// Uses one container per team UUID, so the first team set needs at least as many unit
		// containers as there are team UUIDs.
		int loopCount = CSBaseParam.mTeamUserUUID.Count;
		// Serves only to call GetUnitInfo; what is shown is that call's result.
		UnitUserInfo unitUserInfo = new UnitUserInfo();

			for( iii = 0; iii < loopCount; iii ++ )
			{
				// ユニット情報が空だった場合
				if( iii >= CSBaseParam.mTeamUserUUID.Count || CSBaseParam.mTeamUserUUID[ iii ] <= 0 )
				{
					( (CSRectangleUnitListScreen)(CSListView.mScrollListDic[ ListViewID.rectangleUnitListScreen ]) ).mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ].mUUID = 0;
					( (CSRectangleUnitListScreen)(CSListView.mScrollListDic[ ListViewID.rectangleUnitListScreen ]) ).mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ].mUID = 0;
					// Empty entries come from the registered instance, so the screen must be in
					// CSListView.mScrollListDic before a slot can be empty.
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( ( (CSRectangleUnitListScreen)(CSListView.mScrollListDic[ ListViewID.rectangleUnitListScreen ]) ).mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ] );
				}
				else
				{
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( unitUserInfo.GetUnitInfo( CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[ iii ] ) );
				}
			}

	}

}
