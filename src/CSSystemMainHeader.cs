/*
 * Builds the main header view from a CSSystemMainHeaderSet, parented under the view root, moved to
 * the given position, activated and then hidden. Unlike the other system views here, it leaves the
 * fixed sub camera as it is. View sets visibility and then always refreshes the speaker buttons.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムメインヘッダービュークラス
/// </summary>
public class CSSystemMainHeader : CSSystemMenu
{
    /// <summary>
    /// <c>CSSystemMainHeader</c> インスタンスプロパティ
    /// </summary>
    public CSSystemMainHeaderSet mSystemMainHeaderSet { get; set; }

    /// <summary>
    /// システムメインヘッダービューのインスタンスを初期化する
    /// </summary>
    /// <param name="position">タグバトンの座標</param>
    public CSSystemMainHeader(Vector3 position) :
        base(new List<int>(), "SystemMainHeader")
    {
        //システムメインヘッダーセットの生成
        mSystemMainHeaderSet = new CSSystemMainHeaderSet(
            CSSystemMainHeaderSet.mSystemMainHeaderSetGameObjectIDList);
        //親子関係の構築
        mSystemMainHeaderSet.CreateParentChildRelationship(mGameObjectInfo);
        //座標設定
        mGameObjectInfo.mGameObject.transform.position = new Vector3(
            position.x,
            position.y,
            position.z);
        //オブジェクト有効化
        SetActiveAll(true);
        //ビュー無効化
        SetActive(false);
    }

    /// <summary>
    /// システムメインヘッダービューの表示を設定する
    /// </summary>
    /// <param name="viewFlag">表示フラグ</param>
    public override void View(bool viewFlag)
    {
        // Visibility is set first. The refresh below runs even when viewFlag is false, so the
        // speaker icons already match the setting when the header next appears.
        SetActive(viewFlag);
        //システムメインヘッダーの更新
        UpdateParameter();
    }

    /// <summary>
    /// Delegates to the header object, which keeps one of the two speaker buttons active according
    /// to the saved sound value.
    /// </summary>
    public void UpdateParameter()
    {
        //スピーカーボタンの表示更新
        mSystemMainHeaderSet.mSystemMainHeaderObject.UpdateParameter();
    }
}
