using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムソートセットクラス
/// </summary>
public class CSSystemSortSet : CSObject
{
    /// <summary>
    /// <c>CSSystemSortSet</c> インスタンスプロパティ
    /// </summary>
    public CSSystemSortObject mSystemSortObject { get; set; }

    //ユニットリスト
    /// <summary>
    /// システムソートセットのゲームオブジェクトID配列（ユニットリスト画面）
    /// </summary>
    public static List<int> mSystemSortSetUnitListGameObjectIDList = new List<int>()
    {
        //ユニットリスト画面ソート画面全体背景
        15050,
    };

    //チームユニットビルド
    /// <summary>
    /// システムソートセットのゲームオブジェクトID配列（チームユニットビルド画面）
    /// </summary>
    public static List<int> mSystemSortSetTeamUnitBuildGameObjectIDList = new List<int>()
    {
        //チームユニットビルド画面ソート画面全体背景
        15350,
    };

    //部隊補強詳細
    /// <summary>
    /// システムソートセットのゲームオブジェクトID配列（部隊補強詳細）
    /// </summary>
    public static List<int> mSystemSortSetReinforcementDetailGameObjectIDList = new List<int>()
    {
        //部隊補強詳細ソート画面全体背景
        15150,
    };

    //装備リスト画面
    /// <summary>
    /// システムソートセットのゲームオブジェクトID配列（装備リスト画面）
    /// </summary>
    public static List<int> mSystemSortSetEquipmentGameObjectIDList = new List<int>()
    {
        //装備リスト画面ソート画面全体背景
        15250,
    };

    /// <summary>
    /// システムソートセットの座標配列
    /// </summary>
    private static Dictionary<int, List<int>> mSystemSortSetGameObjectPosList
        = new Dictionary<int, List<int>>()
    {
        //ユニットリスト画面
        {
        //ユニットリスト画面ソート画面全体背景
            15050,
            new List<int>()
            {
            }
        },
       //部隊補強詳細
        {
        //部隊補強詳細
            15150,
            new List<int>()
            {
            }
        },
        //装備リスト画面
        {
        //装備リスト画面ソート画面全体背景
            15250,
            new List<int>()
            {
            }
        },
    };


    /// <summary>
    /// システムソートセットのインスタンスを初期化する
    /// </summary>
    /// <param name="systemSortSetGameObjectIDList">
    /// システムソートセットのゲームオブジェクトID配列
    /// </param>
    /// <param name="systemSortObjectGameObjectIDList">
    /// システムソートオブジェクトのゲームオブジェクトID配列
    /// </param>
    public CSSystemSortSet(List<int> systemSortSetGameObjectIDList, List<int> systemSortObjectGameObjectIDList) :
        base(systemSortSetGameObjectIDList)
    {
        //オブジェクトの生成
        mSystemSortObject = new CSSystemSortObject(systemSortObjectGameObjectIDList);
        //親子関係の構築
        mSystemSortObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //座標の設定
        foreach (KeyValuePair<int, GameObjectInfo> keyValue in mSystemSortObject.mGameObjectInfoDic)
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
