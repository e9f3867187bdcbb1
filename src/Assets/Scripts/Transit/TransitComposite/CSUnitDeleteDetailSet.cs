/*
 * Lays out the body of the unit delete popup under one parent object, 10199099. It builds a
 * CSUnitDeleteDetailObject from the unitDeleteDetail ID list and places each of its objects at an
 * offset plus the set's world position. It then builds a CSCoinItemSet, itself nesting a container
 * and the coin counts. That set is parented here and its root is moved to the same point.
 * CSUnitDeleteDetailModalScreen reaches both parts through mUnitDeleteDetailObject and
 * mCoinItemSet.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class CSUnitDeleteDetailSet : CSObject
{
    //ユニット削除詳細セットオブジェクトで利用するオブジェクトのIDリスト
    public static List<int> mUnitDeleteDetailSetGameObjectIDList;

    //ユニット削除セット内の各オブジェクトの位置
    private static Dictionary<int, List<int>> mUnitDeleteDetailSetGameObjectPosList;


    //ユニット削除詳細オブジェクト
    public CSUnitDeleteDetailObject mUnitDeleteDetailObject
    {
        get;
        set;
    }

    //コインアイテムセットオブジェクト
    public CSCoinItemSet mCoinItemSet
    {
        get;
        set;
    }

    /// <summary>
    /// 10199099 has an empty position list, so the offset computed in the constructor is zero.
    /// </summary>
    static CSUnitDeleteDetailSet()
    {
        //ユニット削除詳細セットオブジェクトで利用するオブジェクトのIDリスト
        mUnitDeleteDetailSetGameObjectIDList = new List<int>()
        {
            10199099,
        };

        //ユニット削除詳細セット内の各オブジェクトの位置
        mUnitDeleteDetailSetGameObjectPosList = new Dictionary<int, List<int>>()
        {
            {10199099, new List<int>()},
        };
    }


    //ユニット削除詳細セットコンストラクタ
    public CSUnitDeleteDetailSet(List<int> unitDeleteDetailSetGameObjectIDList)
    :base(unitDeleteDetailSetGameObjectIDList)
    {
	    //ユニット削除詳細オブジェクトの生成
        mUnitDeleteDetailObject = new CSUnitDeleteDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.unitDeleteDetail]);
        // The detail object's children hang under this set's first object, so the ID list must not
        // be empty.
        mUnitDeleteDetailObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //基点設定
        Vector3 posInfo;
        // The first ID must be a key of the static table, or KeyNotFoundException is thrown. With
        // the shown entry the list is empty and the zero-offset branch runs.
        if(mUnitDeleteDetailSetGameObjectPosList[unitDeleteDetailSetGameObjectIDList[0]].Count > 0)
        {
            var gameObjectInfo = GameObjectInfo.GetGameObjectInfo
                                (
                                    gameObjectID: mUnitDeleteDetailSetGameObjectPosList[unitDeleteDetailSetGameObjectIDList[0]][0]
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
        //パネルインフォの描画
        foreach(var gameObjectInfo in mUnitDeleteDetailObject.mGameObjectInfoDic)
        {
            // Every object of the detail object is given the same point: offset plus this set's
            // world position.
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


        //コインアイテムセットの生成
        mCoinItemSet = new CSCoinItemSet
                        (
                            coinItemSetGameObjectIDList: CSCoinItemSet.mCoinItemSetGameObjectIDList2,
                            coinItemContainerGameObjectIDList: CSCoinItemContainer.mCoinItemContainerGameObjectIDList,
                            coinItemGameObjectIDList: CSCoinItem.mCoinItemGameObjectIDList
                        );

        // The coin set is built with mCoinItemSetGameObjectIDList2, so its root is 10107002. Only
        // that root is passed to TranslatePosition here, at the same point used for the detail
        // objects.
        mCoinItemSet.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //基点情報の更新
        TranslatePosition
        (
            mCoinItemSet.mGameObjectInfoList[0],
            new Vector3
            (
                x: posInfo.x + mGameObjectInfoList[0].mGameObject.transform.position.x,
                y: posInfo.y + mGameObjectInfoList[0].mGameObject.transform.position.y,
                z: posInfo.z + mGameObjectInfoList[0].mGameObject.transform.position.z
            )
        );
    }
}
