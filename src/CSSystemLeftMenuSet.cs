using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システム左メニューセットクラス
/// </summary>
public class CSSystemLeftMenuSet : CSObject
{
    /// <summary>
    /// <c>CSSystemLeftMenuSet</c> インスタンスプロパティ
    /// </summary>
    public CSSystemLeftMenuObject mSystemLeftMenuObject { get; set; }

    /// <summary>
    /// システム左メニューセットのゲームオブジェクトID配列
    /// </summary>
    public static List<int> mSystemLeftMenuSetGameObjectIDList = new List<int>()
    {
        //背景
        111903,
    };

    /// <summary>
    /// システム左メニューセットの座標配列
    /// </summary>
    private static Dictionary<int, List<int>> mSystemLeftMenuSetGameObjectPosList
        = new Dictionary<int, List<int>>()
    {
        //背景
        {
            //ヘッダー
            111903,
            new List<int>()
            {
                13001,
            }
        },
    };

    /// <summary>
    /// システム左メニューセットのインスタンスを初期化する
    /// </summary>
    /// <param name="systemLeftMenuSetGameObjectIDList">システム左メニューセットのゲームオブジェクトID配列</param>
    public CSSystemLeftMenuSet(List<int> systemLeftMenuSetGameObjectIDList) :
        base(systemLeftMenuSetGameObjectIDList)
    {
        //オブジェクトの生成
        mSystemLeftMenuObject = new CSSystemLeftMenuObject();
        //親子関係の構築
        mSystemLeftMenuObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //座標の設定
        foreach (KeyValuePair<int, GameObjectInfo> keyValue in mSystemLeftMenuObject.mGameObjectInfoDic)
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
