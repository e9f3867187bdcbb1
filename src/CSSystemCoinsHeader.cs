using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムコインヘッダービュークラス
/// </summary>
public class CSSystemCoinsHeader : CSSystemMenu
{
    /// <summary>
    /// <c>CSSystemCoinsHeader</c> インスタンスプロパティ
    /// </summary>
    public CSSystemCoinsHeaderSet mSystemCoinsHeaderSet { get; set; }

    /// <summary>
    /// システムコインヘッダービューのインスタンスを初期化する
    /// </summary>
    /// <param name="position">タグバトンの座標</param>
    public CSSystemCoinsHeader(Vector3 position) :
        base(new List<int>(), "SystemCoinsHeader")
    {
        //システムコインヘッダーセットの生成
        mSystemCoinsHeaderSet = new CSSystemCoinsHeaderSet(
            CSSystemCoinsHeaderSet.mSystemCoinsHeaderSetGameObjectIDList);
        //親子関係の構築
        mSystemCoinsHeaderSet.CreateParentChildRelationship(mGameObjectInfo);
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
    /// システムコインヘッダービューの表示を設定する
    /// </summary>
    /// <param name="viewFlag">表示フラグ</param>
    public override void View(bool viewFlag)
    {
        //ビューの表示
        SetActive(viewFlag);
        //システムコインヘッダーの更新
        UpdateParameter();
    }

    /// <summary>
    /// システムコインヘッダービューのパラメータを更新する
    /// </summary>
    public void UpdateParameter()
    {
        // システムコインヘッダーオブジェクトの更新
        mSystemCoinsHeaderSet.mSystemCoinsHeaderObject.UpdateParameter();
    }
}
