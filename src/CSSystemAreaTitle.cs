/*
 * Builds the area-title view. The constructor creates a CSSystemAreaTitleSet from its static ID
 * list, parents it under this view's root, moves the root to the given position, activates every
 * object, then hides the view and disables the fixed sub camera. View sets visibility and
 * refreshes the title text through the set's title object only when the view is shown.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムエリアタイトルビュークラス
/// </summary>
public class CSSystemAreaTitle : CSSystemMenu
{
    /// <summary>
    /// <c>CSSystemAreaTitle</c> インスタンスプロパティ
    /// </summary>
    public CSSystemAreaTitleSet mSystemAreaTitleSet { get; set; }

    /// <summary>
    /// システムエリアタイトルビューのインスタンスを初期化する
    /// </summary>
    /// <param name="position">タグバトンの座標</param>
    public CSSystemAreaTitle(Vector3 position) :
        base(new List<int>(), "SystemAreaTitle")
    {
        //システムエリアタイトルセットの生成
        mSystemAreaTitleSet = new CSSystemAreaTitleSet(
            CSSystemAreaTitleSet.mSystemAreaTitleSetGameObjectIDList);
        //親子関係の構築
        mSystemAreaTitleSet.CreateParentChildRelationship(mGameObjectInfo);
        //座標設定
        mGameObjectInfo.mGameObject.transform.position = new Vector3(
            position.x,
            position.y,
            position.z);
        //オブジェクト有効化
        SetActiveAll(true);
        //ビュー無効化
        SetActive(false);
        //固定サブカメラ無効化
        CSGameObject.SetActive(mFixingSubCamera.gameObject, false);
    }

    /// <summary>
    /// システムエリアタイトルビューの表示を設定する
    /// </summary>
    /// <param name="viewFlag">表示フラグ</param>
    public override void View(bool viewFlag)
    {
        //ビューの表示
        SetActive(viewFlag);
        //表示フラグが偽の場合は終了
        if (viewFlag == false)
        {
            // Hiding stops here, so the area name is looked up and rewritten only on showing; a
            // hidden view keeps whatever text it last had.
            return;
        }
        //システムエリアタイトルの更新
        UpdateParameter();
    }

    /// <summary>
    /// システムエリアタイトルビューのパラメータを更新する
    /// </summary>
    public void UpdateParameter()
    {
        // システムエリアタイトルオブジェクトの更新
        mSystemAreaTitleSet.mSystemAreaTitleObject.UpdateParameter();
    }
}
