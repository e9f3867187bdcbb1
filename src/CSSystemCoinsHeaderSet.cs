using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムコインヘッダーセットクラス
/// </summary>
public class CSSystemCoinsHeaderSet : CSObject
{
    /// <summary>
    /// <c>CSSystemCoinsHeaderSet</c> インスタンスプロパティ
    /// </summary>
    public CSSystemCoinsHeaderObject mSystemCoinsHeaderObject { get; set; }

    /// <summary>
    /// システムコインヘッダーセットのゲームオブジェクトID配列
    /// </summary>
    public static List<int> mSystemCoinsHeaderSetGameObjectIDList = new List<int>()
    {
        //背景
        111902,
    };

    /// <summary>
    /// システムコインヘッダーセットの座標配列
    /// </summary>
    private static Dictionary<int, List<int>> mSystemCoinsHeaderSetGameObjectPosList
        = new Dictionary<int, List<int>>()
        {
            //背景
            {
                //ヘッダー
                111902,
                new List<int>()
                {
                  12001,
                }
            },
        };

    /// <summary>
    /// システムコインヘッダーセットのインスタンスを初期化する
    /// </summary>
    /// <param name="systemCoinsHeaderSetGameObjectIDList">
    /// システムコインヘッダーセットのゲームオブジェクトID配列
    /// </param>
    public CSSystemCoinsHeaderSet(List<int> systemCoinsHeaderSetGameObjectIDList) :
        base(systemCoinsHeaderSetGameObjectIDList)
    {
        //オブジェクトの生成
        mSystemCoinsHeaderObject = new CSSystemCoinsHeaderObject();
        //親子関係の構築
        mSystemCoinsHeaderObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //座標の設定
        foreach (KeyValuePair<int, GameObjectInfo> keyValue in mSystemCoinsHeaderObject.mGameObjectInfoDic)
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
