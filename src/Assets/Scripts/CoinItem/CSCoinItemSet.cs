/*
 * Wraps a CSCoinItemContainer in one more parent object. The constructor builds the container from
 * the given ID lists, parents it under the set's first object, and moves each container object by
 * an offset plus the set's world position. Two static ID lists allow the same nesting under
 * different parent objects.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSCoinItemSet : CSObject
{
    //コインアイテムセットで利用するオブジェクトのIDリスト
    public static List<int> mCoinItemSetGameObjectIDList;
    /// <summary>
    /// The alternate parent ID, 10107002, is the one CSUnitDeleteDetailSet passes in.
    /// </summary>
    public static List<int> mCoinItemSetGameObjectIDList2;

    //コインアイテムセット内の各オブジェクトの位置
    private Dictionary<int, List<int>> mCoinItemSetGameObjectPosList;

    //コインアイテムコンテナオブジェクト
    public CSCoinItemContainer mCoinItemContainer
    {
        get;
        set;
    }


    /// <summary>
    /// Each list holds one ID, and both IDs have a key in the constructor's position table.
    /// </summary>
    static CSCoinItemSet()
    {
        //コインアイテムセットで利用するオブジェクトのIDリスト
        mCoinItemSetGameObjectIDList = new List<int>()
        {
            10104002,
        };

        mCoinItemSetGameObjectIDList2 = new List<int>()
        {
            10107002,
        };
    }


    //コンストラクタ
    public CSCoinItemSet(List<int> coinItemSetGameObjectIDList, List<int> coinItemContainerGameObjectIDList, List<int> coinItemGameObjectIDList)
    :base(coinItemSetGameObjectIDList)
    {
        //コインアイテムセット内の各オブジェクトの位置
        mCoinItemSetGameObjectPosList = new Dictionary<int, List<int>>()
        {
            { 10104002, new List<int>() },
            { 10107002, new List<int>() }
        };

        //コインアイテムコンテナの生成
        mCoinItemContainer = new CSCoinItemContainer
                                (
                                    coinItemContainerGameObjectIDList,
                                    coinItemGameObjectIDList
                                );
        mCoinItemContainer.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //コインアイテムコンテナの位置を移動
        Vector3 posInfo;
        // Both IDs map to empty lists, so for them the else branch always gives a zero offset and
        // only the set's own position is applied. Any other first ID throws KeyNotFoundException.
        if(mCoinItemSetGameObjectPosList[coinItemSetGameObjectIDList[0]].Count > 0)
        {
            var gameObjectInfo = GameObjectInfo.GetGameObjectInfo
                                (
                                    gameObjectID: mCoinItemSetGameObjectPosList[coinItemSetGameObjectIDList[0]][0]
                                );

            posInfo = new Vector3
            (
                x: gameObjectInfo.mPosX,
                y: gameObjectInfo.mPosY,
                z: gameObjectInfo.mPosZ
            );
        }
        else
        {
            posInfo = new Vector3
                    (
                        x: 0.0f,
                        y: 0.0f,
                        z: 0.0f
                    );
        }

        // This moves the container's own objects. The coin objects inside were already placed
        // relative to the container in its constructor.
        foreach(var gameObjectInfo in mCoinItemContainer.mGameObjectInfoDic)
        {
            TranslatePosition
            (
                gameObjectInfo: gameObjectInfo.Value,
                vector3: new Vector3
                (
                    x: posInfo.x + mGameObjectInfoList[0].mGameObject.transform.position.x,
                    y: posInfo.y + mGameObjectInfoList[0].mGameObject.transform.position.y,
                    z: posInfo.z + mGameObjectInfoList[0].mGameObject.transform.position.z
                )
            );
        }
    }
}
