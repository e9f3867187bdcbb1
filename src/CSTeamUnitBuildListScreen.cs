/*
 * Shows the team being edited as a row of nine containers, with units at odd indices and empty
 * entries at even ones. The UUIDs come from the static mTeamInfo.
 * CSHorizontalTeamUnitBuildListScreen excludes that same team from its picker, so mTeamInfo must
 * be set before either screen refreshes.
 */
using UnityEngine;

/// <summary>
/// 横並びの青色のユニットリスト画面:チーム編成
/// </summary>
public class CSTeamUnitBuildListScreen : CSListView
{
	public CSTeamUnitBuildListScreen( Vector3 position )
	: base( position, mNonScrollGameObjectIDList, "TeamUnitBuildListScreen", 0.0f, null )
	{
		// ユニットコンテナセットの生成
		mTeamContainerSetUnitList = new CSTeamContainerSet( CSTeamContainerSet.mTeamContainerSetDDSelectingGameObjectIDList, CSTeamSet.mTeamSetDDGameObjectIDList, CSUnitContainer.mUnitContainerGameObjectIDList );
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
	/// チーム情報（チーム編成画面から呼び出すタイミングがおかしい為、編成画面開くタイミングでセットする）
	/// </summary>
	public static TeamInfo mTeamInfo { get; set; }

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
		// Odd index i shows team member i / 2, so 1, 3, 5, 7 show members 0 to 3, and
		// mTeamInfo.mUUIDList needs at least four entries.
		for( int iii = 0; iii < 9; iii++ )
		{
			// 番号奇数
			if( iii % 2 == 0 )
			{
				mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ] );
			}
			// 番号偶数
			else
			{
				// ユニット情報が空だった場合
				if( mTeamInfo.mUUIDList[ iii / 2 ] <= 0 )
				{
					// A UUID of 0 or less zeroes this slot's empty entry and shows it instead of a
					// unit.
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ].mUID = 0;
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ].mUUID = 0;
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ] );
				}
				// ユニット情報がある場合
				else
				{
					UnitUserInfo unitUserInfo = new UnitUserInfo ();
					// Looks the unit up by UUID in CSBaseParam.mUnitUserInfo; the new instance
					// only provides the call.
					unitUserInfo = unitUserInfo.GetUnitInfo( CSBaseParam.mUnitUserInfo, mTeamInfo.mUUIDList[ iii / 2 ] );
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( unitUserInfo );
				}
			}
		}
	}

}
