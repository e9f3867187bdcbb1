/*
 * Sets up a vertical-scroll list holding one customize set and, unlike the fixed unit lists, keeps
 * its scroll camera. The start and end camera positions are made equal and the camera is placed
 * there, so the range the list can scroll over is zero. A CSCustomizeGUI component is added to the
 * root. UpdateParameter has no body, so showing the screen only changes visibility.
 */
using UnityEngine;

/// <summary>
/// カスタマイズユニットリスト画面
/// </summary>
public class CSVerticalCustomizeListScreen : CSListView
{
	public CSVerticalCustomizeListScreen( Vector3 position)
	: base( position,mVerticalScrollGameObjectIDList, "VerticalCustomizeListScreen", 0.0f, null )
	{
		// ユニットコンテナセットの生成
		mCustomizeSet = new CSCustomizeSet(CSCustomizeSet.mCustomizeSetGameObjectIDList);
		// スタート座標・エンド座標の設定
		mSubCameraStartPosition = new Vector3( mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z );
		// 許容量を超える場合の座標を画面表示位置に固定させる
		mSubCameraEndPosition = new Vector3( mSubCameraStartPosition.x , mSubCameraStartPosition.y, mSubCameraStartPosition.z );
		// Places the camera at the start position that both scroll limits now share.
		mScrollCamera.transform.position = new Vector3( mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z );
		// リストにスクリプトを追加する
		mGameObjectInfo.mGameObject.AddComponent(typeof(CSCustomizeGUI));
		// チーム情報ユニットセットの親子関係の生成
		mCustomizeSet.CreateParentChildRelationship( mGameObjectInfo );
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
	public CSCustomizeSet mCustomizeSet { get; set; }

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
	}

}
