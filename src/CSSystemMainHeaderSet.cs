using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムメインヘッダーセットクラス
/// </summary>
public class CSSystemMainHeaderSet : CSObject
{
    /// <summary>
    /// <c>CSSystemMainHeaderSet</c> インスタンスプロパティ
    /// </summary>
    public CSSystemMainHeaderObject mSystemMainHeaderObject { get; set; }

    /// <summary>
    /// システムメインヘッダーセットのゲームオブジェクトID配列
    /// </summary>
    public static List<int> mSystemMainHeaderSetGameObjectIDList = new List<int>()
    {
        //背景
        111902,
    };

    /// <summary>
    /// システムメインヘッダーセットの座標配列
    /// </summary>
    private static Dictionary<int, List<int>> mSystemMainHeaderSetGameObjectPosList
        = new Dictionary<int, List<int>>()
        {
            //背景
            {
                //ヘッダー
                111902,
                new List<int>()
                {
                  10001,
                }
            },
        };

    /// <summary>
    /// システムメインヘッダーセットのインスタンスを初期化する
    /// </summary>
    /// <param name="systemMainHeaderSetGameObjectIDList">
    /// システムメインヘッダーセットのゲームオブジェクトID配列
    /// </param>
    public CSSystemMainHeaderSet(List<int> systemMainHeaderSetGameObjectIDList) :
        base(systemMainHeaderSetGameObjectIDList)
    {
        //オブジェクトの生成
        mSystemMainHeaderObject = new CSSystemMainHeaderObject();
        //親子関係の構築
        mSystemMainHeaderObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //座標の設定
        foreach (KeyValuePair<int, GameObjectInfo> keyValue in mSystemMainHeaderObject.mGameObjectInfoDic)
        {
            //オブジェクトの座標の変異
            TranslatePosition(
                keyValue.Value,
                new Vector3(
                    mGameObjectInfoList[0].mGameObject.transform.position.x,
                    mGameObjectInfoList[0].mGameObject.transform.position.y,
                    mGameObjectInfoList[0].mGameObject.transform.position.z));
        }
    }
}
