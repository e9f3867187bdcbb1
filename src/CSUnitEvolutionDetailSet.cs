/*
 * Builds the evolution detail set. It creates the evolution detail object and the coin item set,
 * parents both under the set's root game object and moves them by the set origin plus the root's
 * world position. The origin comes from a per-ID position table and falls back to zero when that
 * ID's list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

//ユニット進化詳細
public class CSUnitEvolutionDetailSet : CSObject
{
    public static List<int> mUnitEvolutionDetailSetGameObjectIDList = new List<int>(){
            10199099
        };

    /// <summary>
    /// Maps a set ID to optional GameObjectInfo IDs used as the origin. The list for 10199099 is
    /// empty, so that set uses the zero origin.
    /// </summary>
    private static Dictionary<int, List<int>> mUnitEvolutionDetailSetGameObjectPosList = new Dictionary<int, List<int>>() {
            {10199099,new List<int>(){ }}
        };

    public CSUnitEvolutionDetailSet(List<int> unitEvolutionDetailSetGameObjectIDList)
        : base(unitEvolutionDetailSetGameObjectIDList)
    {
        //ユニット進化詳細表示作成
        mUnitEvolutionDetailObject = new CSUnitEvolutionDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.unitEvolutionDetail]);
        mUnitEvolutionDetailObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //回転で使用するセットの原点
        Vector3 position;
        // Only the first entry of the passed ID list is looked up; an ID absent from the
        // dictionary throws KeyNotFoundException.
        if (mUnitEvolutionDetailSetGameObjectPosList[unitEvolutionDetailSetGameObjectIDList[0]].Count > 0)
        {
            GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mUnitEvolutionDetailSetGameObjectPosList[unitEvolutionDetailSetGameObjectIDList[0]][0]);
            position = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
        }
        else
        {
            position = new Vector3(0, 0, 0);
        }

        //ゲームオブジェクトの位置変更
        foreach (KeyValuePair<int, GameObjectInfo> goi in mUnitEvolutionDetailObject.mGameObjectInfoDic)
        {
            // Every object of the detail object gets the same vector. With a zero origin it is
            // just the root's world position: a root at (0,-50,0) passes (0,-50,0).
            TranslatePosition(goi.Value, new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x,
                                                     position.y + mGameObjectInfoList[0].mGameObject.transform.position.y,
                                                     position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }

        //開眼コインセット
        mCoinItemSet = new CSCoinItemSet(CSCoinItemSet.mCoinItemSetGameObjectIDList, CSCoinItemContainer.mCoinItemContainerGameObjectIDList, CSCoinItem.mCoinItemGameObjectIDList);
        // Only the coin set's first game object info is passed to TranslatePosition, with the same
        // vector as the detail object.
        mCoinItemSet.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //ゲームオブジェクトの位置変更
        TranslatePosition(mCoinItemSet.mGameObjectInfoList[0], new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x,
                                                                           position.y + mGameObjectInfoList[0].mGameObject.transform.position.y,
                                                                           position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
    }

    /// <summary>
    /// ユニット進化詳細プレハブを利用するプロパティ
    /// </summary>
    public CSUnitEvolutionDetailObject mUnitEvolutionDetailObject { get; set; }

    /// <summary>
    /// 開眼コインセットプレハブを利用するプロパティ
    /// </summary>
    public CSCoinItemSet mCoinItemSet { get; set; }
}
