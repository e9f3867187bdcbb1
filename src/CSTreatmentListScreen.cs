/*
 * Shows the treatment spaces as a row of nine containers, with odd indices showing the four spaces
 * of the first TreatmentSpaceInfo and even indices showing empty entries. Each space shows its
 * unit, or an empty entry marked -1 or -2 by the space's availability flag. Each space container's
 * object keyed 500001 is tinted with its cached colour, or with one from
 * CSBaseParam.mGimmickParamInfo. The space list is re-read from CSBaseParam on construction and
 * each time the screen is shown.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 横並びの青色のユニットリスト画面:入渠
/// </summary>
public class CSTreatmentListScreen : CSListView
{

	/// <summary>
	/// Unlike the other fixed screens, this constructor fills the slots at once, so
	/// CSBaseParam.mTreatmentSpaceInfo must already hold data when it runs.
	/// </summary>
	public CSTreatmentListScreen( Vector3 position )
	: base( position, mNonScrollGameObjectIDList, "TreatmentListScreen", 0.0f, null )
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

		// 入渠スペース情報の保管
		mTreatmentSpaceInfoList = CSBaseParam.mTreatmentSpaceInfo;

		// 表示する内容
		UpdateParameter ();
	}

	/// <summary>
	/// チームインフォメーションセットユニットリストを呼び出す
	/// </summary>
	public CSTeamContainerSet mTeamContainerSetUnitList { get; set; }

	/// <summary>
	/// 入渠スペース情報
	/// </summary>
	public List<TreatmentSpaceInfo> mTreatmentSpaceInfoList { get; set;}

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

		// 入渠スペース情報の保管
		mTreatmentSpaceInfoList = CSBaseParam.mTreatmentSpaceInfo;

		// 表示に必要な情報を更新する
		UpdateParameter();
	}

	/// <summary>
	/// 表示に必要な情報を更新する
	/// </summary>
	public void UpdateParameter()
	{
		// Only mTreatmentSpaceInfoList[0] is read, and slot i uses space i / 2, so its UUID and
		// flag lists need at least four entries.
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
				if( mTreatmentSpaceInfoList[ 0 ].mUUIDList[ iii / 2 ] <= 0 )
				{
					// 空きがある場合
					if( mTreatmentSpaceInfoList[ 0 ].mAvailableFlagList[ iii / 2 ] == 0 )
					{
						// Flag 0 marks the empty entry with -1 and any other flag gives -2, so the
						// two kinds of empty space carry different negative markers.
						mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ].mUUID = -1;
						mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ].mUID = -1;
					}
					// 空きがない場合
					else
					{
						mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ].mUUID = -2;
						mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ].mUID = -2;
					}
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( mTeamContainerSetUnitList.mTeamSetList[ 0 ].mEmptyUnitUserInfoList[ iii ] );
				}
				// ユニット情報がある場合
				else
				{
					// Serves only to call GetUnitInfo, which looks the UUID up in
					// CSBaseParam.mUnitUserInfo.
					UnitUserInfo unitUserInfo = new UnitUserInfo ();
					unitUserInfo = unitUserInfo.GetUnitInfo( CSBaseParam.mUnitUserInfo, mTreatmentSpaceInfoList[ 0 ].mUUIDList[ iii / 2 ] );
					mTeamContainerSetUnitList.mTeamSetList[ 0 ].mUnitContainerList[ iii ].mUnitObject.UpdateUnitUserInfo( unitUserInfo );
				}

				// ギミックパラメータの色を設定する
				GimmickParamInfo gimmickParamInfo = CSBaseParam.mGimmickParamInfo[mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[iii].mUnitObject.mGameObjectInfoDic[500001].mType];
				MaterialPropertyBlock block = new MaterialPropertyBlock();
				// The colour is taken from the gimmick parameters only while mColor is unset;
				// after that the cached value is reused.
				if(!mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[iii].mUnitObject.mGameObjectInfoDic[500001].mColor.HasValue)
				{
					mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[iii].mUnitObject.mGameObjectInfoDic[500001].mColor = gimmickParamInfo.mColor;
				}
				block.AddColor("_Color",mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[iii].mUnitObject.mGameObjectInfoDic[500001].mColor.Value);
				// A MaterialPropertyBlock sets _Color on this renderer alone and leaves the shared
				// material unchanged.
				mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[iii].mUnitObject.mGameObjectInfoDic[500001].mGameObject.GetComponent<Renderer>().SetPropertyBlock(block);

			}
		}
	}

}
