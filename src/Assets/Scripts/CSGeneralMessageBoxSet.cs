/*
 * Groups the general message box's child objects under a set root whose ID list, fixed to 30099 by
 * the static constructor, is passed in by CSGeneralMessageBox. The constructor builds a
 * CSGeneralMessageBoxObject from the IDs registered for TransitionID.messageBox, parents it under
 * the set root, and shifts every child by a base offset plus the root's world position.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSGeneralMessageBoxSet : CSObject
{
    public CSGeneralMessageBoxObject mGeneralMessageBoxObject { get; set; }

    public static List<int> mGeneralMessageBoxSetGameObjectIDList;
    private static Dictionary<int, List<int>> mGeneralMessageBoxSetGameObjectPosList;
    static CSGeneralMessageBoxSet()
    {
        mGeneralMessageBoxSetGameObjectIDList = new List<int> { 
            30099
        };
        // Maps each set ID to an optional list of position-source IDs. Only the first ID in each
        // list is consulted.
        mGeneralMessageBoxSetGameObjectPosList = new Dictionary<int, List<int>> {
            {30099, new List<int>()}
        };
    }
    public CSGeneralMessageBoxSet(List<int> generalMessageBoxSetGameObjectIDList)
        : base(generalMessageBoxSetGameObjectIDList)
    {
        mGeneralMessageBoxObject = new CSGeneralMessageBoxObject(CSBaseParam.mGameObjectIDDic[TransitionID.messageBox]);
        mGeneralMessageBoxObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        Vector3 baseGameObjectPosition;
        // With the shown data, 30099 maps to an empty list, so the base offset is zero and
        // children move by the root position alone. A first ID missing from this table throws
        // KeyNotFoundException.
        if (mGeneralMessageBoxSetGameObjectPosList[generalMessageBoxSetGameObjectIDList[0]].Count > 0) {
            GameObjectInfo baseGameObjectInfo = GameObjectInfo.GetGameObjectInfo(mGeneralMessageBoxSetGameObjectPosList[generalMessageBoxSetGameObjectIDList[0]][0]);
            baseGameObjectPosition = new Vector3(baseGameObjectInfo.mPosX, baseGameObjectInfo.mPosY, baseGameObjectInfo.mPosZ);
        } else {
            baseGameObjectPosition = new Vector3(0, 0, 0);
        }

        foreach (var gameObjectInfo in mGeneralMessageBoxObject.mGameObjectInfoDic) {
            TranslatePosition(
                gameObjectInfo.Value,
                new Vector3(
                    baseGameObjectPosition.x + mGameObjectInfoList[0].mGameObject.transform.position.x,
                    baseGameObjectPosition.y + mGameObjectInfoList[0].mGameObject.transform.position.y,
                    baseGameObjectPosition.z + mGameObjectInfoList[0].mGameObject.transform.position.z
                )
            );
        }
    }
}
