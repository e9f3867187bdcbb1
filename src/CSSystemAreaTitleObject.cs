/*
 * Holds two classes that build the area title. The title object loads the game objects registered
 * for TransitionID.systemAreaTitle and writes the current map area's name into its text object
 * 16002. The set loads the background 111902 from its static ID list, creates the title object,
 * and parents it under that background. It then passes each of the title object's game objects,
 * with the background's position, to TranslatePosition. The view calls UpdateParameter on the
 * title object held by the set whenever it is shown.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムエリアタイトルオブジェクトクラス
/// </summary>
public class CSSystemAreaTitleObject : CSObject
{
    /// <summary>
    /// システムエリアタイトルオブジェクトのインスタンスを初期化する
    /// </summary>
    public CSSystemAreaTitleObject() :
        base(CSBaseParam.mGameObjectIDDic[TransitionID.systemAreaTitle])
    {
    }

    /// <summary>
    /// システムエリアタイトルオブジェクトのパラメータを更新する
    /// </summary>
    public void UpdateParameter()
    {
        //エリアタイトルの更新
        UpdateAreaTitle();
    }

    /// <summary>
    /// エリアタイトルを(の)更新する
    /// </summary>
    public void UpdateAreaTitle()
    {
        //エリアユーザー情報
        MapAreaUserInfo mapAreaUserInfo = new MapAreaUserInfo();
        // The freshly created MapAreaUserInfo serves only as the receiver of this call, which
        // takes the shared area info and the current area ID. Its result replaces the local, and
        // that result's mMapAreaName becomes the text of object 16002.
        mapAreaUserInfo = mapAreaUserInfo.GetMapAreaUserInfo(
            CSBaseParam.mMapAreaUserInfo,
            CSBaseParam.mMapAreaID);
        //エリアタイトルの更新
        CSTextGameObject.UpdateText(
          mGameObjectInfoDic[16002],
          mapAreaUserInfo.mMapAreaName);
    }
}

/// <summary>
/// システムエリアタイトルセットクラス
/// </summary>
public class CSSystemAreaTitleSet : CSObject
{
    /// <summary>
    /// <c>CSSystemAreaTitleSet</c> インスタンスプロパティ
    /// </summary>
    public CSSystemAreaTitleObject mSystemAreaTitleObject { get; set; }

    /// <summary>
    /// システムエリアタイトルセットのゲームオブジェクトID配列
    /// </summary>
    public static List<int> mSystemAreaTitleSetGameObjectIDList = new List<int>()
    {
        //背景
        111902,
    };

    /// <summary>
    /// システムエリアタイトルセットの座標配列
    /// </summary>
    private static Dictionary<int, List<int>> mSystemAreaTitleSetGameObjectPosList
        = new Dictionary<int, List<int>>()
    {
        //背景
        {
            //エリアタイトル
            111902,
            new List<int>()
            {
                16001,
            }
        },
    };

    /// <summary>
    /// システムエリアタイトルセットのインスタンスを初期化する
    /// </summary>
    /// <param name="systemAreaTitleSetGameObjectIDList">システムエリアタイトルセットのゲームオブジェクトID配列</param>
    public CSSystemAreaTitleSet(List<int> systemAreaTitleSetGameObjectIDList) :
        base(systemAreaTitleSetGameObjectIDList)
    {
        //オブジェクトの生成
        mSystemAreaTitleObject = new CSSystemAreaTitleObject();
        //親子関係の構築
        mSystemAreaTitleObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //座標の設定
        foreach (KeyValuePair<int, GameObjectInfo> keyValue in mSystemAreaTitleObject.mGameObjectInfoDic)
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
