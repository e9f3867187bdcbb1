using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムソートオブジェクトクラス
/// </summary>
public class CSSystemSortObject : CSObject
{
    //ユニットリスト
    /// <summary>
    /// システムソートオブジェクトのゲームオブジェクトID配列（ユニットリスト画面）
    /// </summary>
    public static List<int> mSystemSortObjectUnitListGameObjectIDList = new List<int>()
    {
        //作成日降順
        15001,
        //作成日昇順
        15002,
        //レア度降順
        15003,
        //レア度昇順
        15004,
        //ユニットナンバー昇順
        15005,
        //ユニットナンバー降順
        15006,
        //レベル昇順
        15007,
        //レベル降順
        15008,
        //ロックソートボタン
        15009,
    };

    //チームユニットビルド
    /// <summary>
    /// システムソートオブジェクトのゲームオブジェクトID配列（チームユニットビルド画面）
    /// </summary>
    public static List<int> mSystemSortObjectTeamUnitBuildGameObjectIDList = new List<int>()
    {
        //作成日降順
        15301,
        //作成日昇順
        15302,
        //レア度降順
        15303,
        //レア度昇順
        15304,
        //ユニットナンバー昇順
        15305,
        //ユニットナンバー降順
        15306,
        //レベル昇順
        15307,
        //レベル降順
        15308,
        //ロックソートボタン
        15309,
    };

    //部隊補強詳細
    /// <summary>
    /// システムソートオブジェクトのゲームオブジェクトID配列（部隊補強詳細）
    /// </summary>
    public static List<int> mSystemSortObjectReinforcementDetailGameObjectIDList = new List<int>()
    {
        //作成日降順
        15101,
        //作成日昇順
        15102,
        //レア度降順
        15103,
        //レア度昇順
        15104,
        //ユニットナンバー昇順
        15105,
        //ユニットナンバー降順
        15106,
        //レベル昇順
        15107,
        //レベル降順
        15108,
        //ロックソートボタン
        15109,
    };

    //装備リスト画面
    /// <summary>
    /// システムソートオブジェクトのゲームオブジェクトID配列（装備リスト画面）
    /// </summary>
    public static List<int> mSystemSortObjectEquipmentGameObjectIDList = new List<int>()
    {
        //作成日降順
        15201,
        //作成日昇順
        15202,
        //武器武器種辞書順
        15203,
        //レア度降順
        15204,
        //レア度昇順
        15205,
    };

    /// <summary>
    /// システムソートオブジェクトのインスタンスを初期化する
    /// </summary>
    /// <param name="systemSortObjectGameObjectIDList">
    /// システムソートオブジェクトのゲームオブジェクトID配列
    /// </param>
    public CSSystemSortObject(List<int> systemSortObjectGameObjectIDList) :
        base(systemSortObjectGameObjectIDList)
    {
    }
}
