/*
 * Shows the team-building unit picker: owned units not in the team being edited, sorted and paged
 * four at a time across a row of nine containers. UpdateUnitUserInfoParameter rebuilds everything
 * from CSBaseParam.mUnitUserInfo on every call. It drops units in the static
 * CSTeamUnitBuildListScreen.mTeamInfo and sorts by the sort menu's team-build setting. It then
 * writes the page text on the team build screen and fills the containers. The next and previous
 * buttons move mPageIndex with wrap-around and call it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSHorizontalTeamUnitBuildListScreen : CSListView
{
	/// <summary>
	/// 表示用のユニット情報（４件単位で取得してくる）
	/// </summary>
	List<UnitUserInfo> mUnitUserInfoList = new List<UnitUserInfo>( 4 );
	/// <summary>
	/// 初回時に取得したユニットユーザー情報
	/// </summary>
	public List<UnitUserInfo> mMainInfoList = new List<UnitUserInfo>();

	/// <summary>
	/// Builds the same fixed, camera-less container row as the other non-scrolling unit screens and
	/// leaves it hidden.
	/// </summary>
	public CSHorizontalTeamUnitBuildListScreen( Vector3 position )
	: base( position, mNonScrollGameObjectIDList, "HorizontalTeamUnitBuildListScreen", 0.0f, null )
	{
		// ユニットコンテナセットの生成
		mTeamContainerSetUnitList = new CSTeamContainerSet( CSTeamContainerSet.mTeamContainerSetDDGameObjectIDList, CSTeamSet.mTeamSetDDGameObjectIDList, CSUnitContainer.mUnitContainerGameObjectIDList );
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
	/// ユニットリストの表示位置
	/// </summary>
	public int mPageIndex { get; set;}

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
		// ユニット情報を更新
		UpdateUnitUserInfoParameter();
	}

	/// <summary>
	/// ユニット情報を更新する
	/// </summary>
	public void UpdateUnitUserInfoParameter()
	{
		int iii, loopCount;

		// ユニットユーザーUUIDを取得
		Dictionary< int, UnitUserInfo > unitUserUUIDDic = new Dictionary< int, UnitUserInfo >();

		// 表示用ユニット情報をクリアする
		mUnitUserInfoList.Clear();

		// クラスの生成
		TeamInfo teamInfo = new TeamInfo();

		// 編成中のチーム情報
		List< TeamInfo > checkTeamInfo = new List< TeamInfo >(){ CSTeamUnitBuildListScreen.mTeamInfo };

		// 自画面で表示するユニット情報（編成中のチームに含まれないユニットを抽出する）
		foreach( UnitUserInfo unitInfo in CSBaseParam.mUnitUserInfo.Values )
		{
			// TeamInfoに含まれないユーザの場合
			if( teamInfo.EnterForTeam( checkTeamInfo, unitInfo.mUUID ) == false )
			{
				// Keyed by UUID, so each unit appears once; CSTeamUnitBuildListScreen.mTeamInfo
				// must be set before this runs, since it is the only team checked.
				unitUserUUIDDic[ unitInfo.mUUID ] = unitInfo;
			}
		}

		// ユニットユーザーUUIDをソートする
		CSSort sort = new CSSort();
		// ソートデータを引数として戻す
		mMainInfoList = sort.SortTeamUnitBuild( unitUserUUIDDic, ( (CSSystemSort)(CSSystemMenu.mSystemMenuDic[ SystemMenuID.sort ]) ).mSortTypeTeamUnitBuild );

		// ユニットリストテキストの更新処理
		CSTeamUnitBuildScreen teamUnitBuildScreen = (CSTeamUnitBuildScreen)(CSCommonScreen.mCommonScreenDic[ TransitionID.teamUnitBuild ]);
		// Clears the team build screen's selection every time the list is rebuilt.
		teamUnitBuildScreen.mSelectedUUID = -1;
		if( mMainInfoList.Count > 0 )
		{
			// The page count is the ceiling of Count / 4; e.g. 9 units give 2 + 1 = 3 pages, so
			// the first page reads "1/3".
			CSTextGameObject.UpdateText( teamUnitBuildScreen.mGameObjectInfoDic[ 10801012 ], (mPageIndex + 1).ToString() + "/" + (mMainInfoList.Count / 4 + ( mMainInfoList.Count % 4 == 0 ? 0 : 1 ) ).ToString() );
		}
		else
		{
			CSTextGameObject.UpdateText( teamUnitBuildScreen.mGameObjectInfoDic[ 10801012 ], "0/0" );
		}

		// The list was created with capacity 4, and Clear keeps the capacity, so this is 4 as long
		// as no more than four entries are added.
		loopCount = mUnitUserInfoList.Capacity;
		for( iii = 0; iii < loopCount; iii ++ )
		{
			// Page p covers mMainInfoList entries 4p to 4p+3, and positions past the end get a
			// blank entry with UUID 0; e.g. 9 units on page 2 show entry 8 followed by three
			// blanks.
			if( iii + ( loopCount * mPageIndex ) >= mMainInfoList.Count )
			{
				mUnitUserInfoList.Add( new UnitUserInfo() );
				mUnitUserInfoList[ mUnitUserInfoList.Count - 1 ].mUUID = 0;
			}
			else
			{
				mUnitUserInfoList.Add( mMainInfoList[ iii + ( loopCount * mPageIndex ) ] );
			}
		}

		// リストのユニットを更新
		int slotCount = 9;
		// Of the nine containers, even indices 0, 2, 4, 6, 8 always get their empty entry, and odd
		// indices 1, 3, 5, 7 show page entries 0 to 3 via slot / 2.
		for( int slot = 0; slot < slotCount; slot ++ )
		{
			// 番号奇数
			if( slot % 2 == 0 )
			{
				mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ slot ].mUnitObject.UpdateUnitUserInfo( mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ slot ] );
			}
			// 番号偶数
			else
			{
				// ユニット情報が空だった場合
				if( mUnitUserInfoList[ slot / 2 ].mUUID <= 0 )
				{
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ slot ].mUID = 0;
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ slot ].mUUID = 0;
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ slot ].mUnitObject.UpdateUnitUserInfo( mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ slot ] );
					// Blank unit slots are hidden rather than drawn empty.
					CSGameObject.SetActive( mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ slot ].mGameObjectInfoList[ 0 ].mGameObject, false );
				}
				// ユニット情報がある場合
				else
				{
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ slot ].mUnitObject.UpdateUnitUserInfo( mUnitUserInfoList[ slot / 2 ] );
					CSGameObject.SetActive( mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ slot ].mGameObjectInfoList[ 0 ].mGameObject, true );
				}
			}
		}

	}

	// ユニットリスト画面「>」ボタン
	public void UnitListNextButtonTapAction( GameObject gameObject )
	{
		// Mathf.Repeat wraps the index into 0 to pages - 1; with 3 pages, Next from page 2 gives
		// 0, and Prev from page 0 gives -1, which wraps to 2.
		mPageIndex = (int)Mathf.Repeat( mPageIndex + 1, mMainInfoList.Count / 4 + ( mMainInfoList.Count % 4 == 0 ? 0 : 1 ) );
		// Rebuilds the whole list, so unit data changed since the last call also shows up.
		UpdateUnitUserInfoParameter();
	}

	// ユニットリスト画面「<」ボタン
	public void UnitListPrevButtonTapAction( GameObject gameObject )
	{
		mPageIndex = (int)Mathf.Repeat( mPageIndex - 1, mMainInfoList.Count / 4 + ( mMainInfoList.Count % 4 == 0 ? 0 : 1 ) );
		UpdateUnitUserInfoParameter();
	}

}
