/*
 * Wraps a skill name cut-in in the container object 200025. The constructor builds the inner
 * CSSkillNameCutIn, sets its text to the given skill name and parents its objects under the
 * container's first object. It then hands each inner object the container's world position plus an
 * offset. The offset is the base data position of the first ID listed for the container in
 * mSkillNameCutInContainerGameObjectPosList; that list is empty for 200025, so the offset is zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スキル名CutInカットインコンテナオブジェクトコンテナクラス
/// </summary>
/// <remarks>旧CSObjectBase使う用</remarks>
public class CSSkillNameCutInContainer : CSObject
{
    /// <summary>
    /// スキル名CutInコンテナオブジェクトGameObjectIDリスト
    /// </summary>
    public static List<int> mSkillNameCutInContainerGameObjectIDList;
    
    /// <summary>
    /// <see cref="CSSkillNameCutInContainer"/>クラスの新しいインスタンスを初期化
    /// 静的メンバー初期化
    /// </summary>
    static CSSkillNameCutInContainer() 
    {
        // The constructor looks up its first container ID in the position dictionary below, which
        // has a key only for 200025.
        mSkillNameCutInContainerGameObjectIDList = new List<int>
        {
            200025,
        };
    }

    /// <summary>
    /// スキル名CutIn演出オブジェクトを取得または設定します。
    /// </summary>
    /// <value>スキル名CutIn演出オブジェクト</value>
    public CSSkillNameCutIn mSkillNameCutInObject { get; set; }

    /// <summary>
    /// スキル名CutInコンテナオブジェクトGameObjectPosリスト
    /// </summary>
    Dictionary<int, List<int>> mSkillNameCutInContainerGameObjectPosList = new Dictionary<int, List<int>>
    {
        { 200025, new List<int>{ } },
    };

    /// <summary>
    /// <see cref="CSSkillNameCutInContainer"/>クラスの新しいインスタンスを初期化
    /// </summary>
    /// <param name="skillNameCutInContainerGameObjectIDList">スキル名CutInコンテナGameObjectIDリスト</param>
    /// <param name="skillNameCutInGameObjectIDList">スキル名CutInGameObjectIDリスト</param>
    /// <param name="skillNameCutIn">スキル名CutIn文字列</param>
    public CSSkillNameCutInContainer(List<int> skillNameCutInContainerGameObjectIDList, List<int> skillNameCutInGameObjectIDList, string skillNameCutIn) : base(skillNameCutInContainerGameObjectIDList)
    {
        // オブジェクトの生成
        mSkillNameCutInObject = new CSSkillNameCutIn(skillNameCutInGameObjectIDList);
        
        // オブジェクトの表示初期化
        mSkillNameCutInObject.UpdateSkillNameCutInUserInfo(skillNameCutIn);
        
        // オブジェクトの親子関係作成
        mSkillNameCutInObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        // ゲームオブジェクトの位置を指定した位置に移動する
        GameObjectInfo gameObjectInfo;
        Vector3 translatePosition;
        // The first container ID must be a key of the position dictionary, or this lookup throws
        // KeyNotFoundException.
        if (mSkillNameCutInContainerGameObjectPosList[skillNameCutInContainerGameObjectIDList[0]].Count > 0)
        {
            // Only the first listed ID supplies the offset.
            gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mSkillNameCutInContainerGameObjectPosList[skillNameCutInContainerGameObjectIDList[0]][0]);
            translatePosition = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
        }
        else
        {
            translatePosition = new Vector3(0.0f, 0.0f, 0.0f);
        }

        foreach(KeyValuePair<int, GameObjectInfo> pair in mSkillNameCutInObject.mGameObjectInfoDic)
        {
            // Every inner object gets the same target; e.g. a container at (0, 1.5, -5) with a
            // zero offset gives each inner object (0, 1.5, -5).
            TranslatePosition(pair.Value, new Vector3(translatePosition.x + mGameObjectInfoList[0].mGameObject.transform.position.x, translatePosition.y + mGameObjectInfoList[0].mGameObject.transform.position.y, translatePosition.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }
    }
}
