/*
 * Wraps an expedition result effect in the container object 105057. The constructor builds the
 * inner CSExpeditionCompleteEffects and passes an empty title, which stores the flag without
 * changing the display or playing a sound. It then parents the inner objects under the container's
 * first object. Finally it hands each inner object the container's world position plus an offset.
 * The offset comes from the base data of the first ID listed for the container in
 * mExpeditionCompleteEffectsContainerGameObjectPosList; that list is empty for 105057, so the
 * offset is zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 遠征達成演出コンテナオブジェクトコンテナクラス
/// </summary>
/// <remarks>旧CSObjectBase使う用</remarks>
public class CSExpeditionCompleteEffectsContainer : CSObject
{
    /// <summary>
    /// 遠征達成演出コンテナオブジェクトGameObjectIDリスト
    /// </summary>
    public static List<int> mExpeditionCompleteEffectsContainerGameObjectIDList;
    
    /// <summary>
    /// <see cref="CSExpeditionCompleteEffectsContainer"/>クラスの新しいインスタンスを初期化
    /// 静的メンバー初期化
    /// </summary>
    static CSExpeditionCompleteEffectsContainer() 
    {
        mExpeditionCompleteEffectsContainerGameObjectIDList = new List<int>
        {
            105057,
        };
    }

    /// <summary>
    /// 遠征達成演出オブジェクトを取得または設定します。
    /// </summary>
    /// <value>遠征達成演出オブジェクト</value>
    public CSExpeditionCompleteEffects mExpeditionCompleteEffectsObject { get; set; }

    /// <summary>
    /// 遠征達成演出コンテナオブジェクトGameObjectPosリスト
    /// </summary>
    Dictionary<int, List<int>> mExpeditionCompleteEffectsContainerGameObjectPosList = new Dictionary<int, List<int>>
    {
        { 105057, new List<int>{ } },
    };

    /// <summary>
    /// <see cref="CSExpeditionCompleteEffectsContainer"/>クラスの新しいインスタンスを初期化
    /// </summary>
    /// <param name="expeditionCompleteEffectsContainerGameObjectIDList">遠征達成コンテナGameObjectIDリスト</param>
    /// <param name="expeditionCompleteEffectsGameObjectIDList">遠征達成GameObjectIDリスト</param>
    /// <param name="expeditionCompleteEffects">達成フラグ</param>
    public CSExpeditionCompleteEffectsContainer(List<int> expeditionCompleteEffectsContainerGameObjectIDList, List<int> expeditionCompleteEffectsGameObjectIDList, bool expeditionCompleteEffects) : base(expeditionCompleteEffectsContainerGameObjectIDList)
    {
        // オブジェクトの生成
        mExpeditionCompleteEffectsObject = new CSExpeditionCompleteEffects(expeditionCompleteEffectsGameObjectIDList);
        
        // オブジェクトの表示初期化
        mExpeditionCompleteEffectsObject.UpdateExpeditionCompleteEffectsInfo(expeditionCompleteEffects, string.Empty);
        
        // オブジェクトの親子関係作成
        mExpeditionCompleteEffectsObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        // ゲームオブジェクトの位置を指定した位置に移動する
        GameObjectInfo gameObjectInfo;
        Vector3 translatePosition;
        // The first container ID must be a key of the position dictionary, or this lookup throws
        // KeyNotFoundException.
        if (mExpeditionCompleteEffectsContainerGameObjectPosList[expeditionCompleteEffectsContainerGameObjectIDList[0]].Count > 0)
        {
            // Only the first listed ID supplies the offset, taken from its base data position.
            gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mExpeditionCompleteEffectsContainerGameObjectPosList[expeditionCompleteEffectsContainerGameObjectIDList[0]][0]);
            translatePosition = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
        }
        else
        {
            translatePosition = new Vector3(0.0f, 0.0f, 0.0f);
        }

        foreach(KeyValuePair<int, GameObjectInfo> pair in mExpeditionCompleteEffectsObject.mGameObjectInfoDic)
        {
            // Every inner object gets the same target; e.g. a container at (1, 2, 0) with a zero
            // offset gives each inner object (1, 2, 0).
            TranslatePosition(pair.Value, new Vector3(translatePosition.x + mGameObjectInfoList[0].mGameObject.transform.position.x, translatePosition.y + mGameObjectInfoList[0].mGameObject.transform.position.y, translatePosition.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }
    }
}
