/*
 * Wraps a CSCoinItem inside a one-object container. The constructor parents the coin item under
 * the container's first object, then shifts every coin object by an offset plus the container's
 * world position. The offset comes from the position of the object listed for the container's ID
 * in a fixed table. The coin item stays reachable through mCoinItemObject, which is how callers
 * update its counts.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSCoinItemContainer : CSObject
{
    //コインアイテムコンテナで利用するオブジェクトのIDリスト
    public static List<int> mCoinItemContainerGameObjectIDList;

    //コインアイテムコンテナ内の各オブジェクトの位置
    private Dictionary<int, List<int>> mCoinItemContainerGameObjectPosList;


    //コインアイテムオブジェクト
    public CSCoinItem mCoinItemObject
    {
        get;
        set;
    }


    /// <summary>
    /// The container is the single object 510001. Its constructor only has a position entry for
    /// that ID.
    /// </summary>
    static CSCoinItemContainer()
    {
        //コインアイテムコンテナで利用するオブジェクトのIDリスト
        mCoinItemContainerGameObjectIDList = new List<int>()
        {
            510001,
        };
    }


    //コンストラクタ
    public CSCoinItemContainer(List<int> coinItemContainerGameObjectIDList, List<int> coinItemGameObjectIDList)
    :base(coinItemContainerGameObjectIDList)
    {
        //コインアイテムコンテナ内の各オブジェクトの位置
        mCoinItemContainerGameObjectPosList = new Dictionary<int, List<int>>()
        {
            { 510001, new List<int>() { 510001 } },
        };

        //コインアイテムオブジェクトの生成
        mCoinItemObject = new CSCoinItem(coinItemGameObjectIDList);
        // Parenting uses mGameObjectInfoList[0], so the container ID list must not be empty.
        mCoinItemObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //コインアイテムオブジェクトの位置の移動
        Vector3 posInfo;
        // The table maps 510001 to itself, so the offset is that object's configured mPosX, mPosY
        // and mPosZ. A container ID missing from the table throws KeyNotFoundException, and an
        // empty list falls back to a zero offset.
        if(mCoinItemContainerGameObjectPosList[coinItemContainerGameObjectIDList[0]].Count > 0)
        {
            var gameObjectInfo = GameObjectInfo.GetGameObjectInfo
                                (
                                    gameObjectID: mCoinItemContainerGameObjectPosList[coinItemContainerGameObjectIDList[0]][0]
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

        // Every coin object gets the same vector: offset plus container world position. For
        // example, an offset of (10,0,0) with the container at (5,2,0) passes (15,2,0) to
        // TranslatePosition.
        foreach(var gameObjectInfo in mCoinItemObject.mGameObjectInfoDic)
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
