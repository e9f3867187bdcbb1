/*
 * Builds the player status panel's root object from a single ID, then creates a
 * CSPlayerStatusObject. Its objects are parented under that root and then shifted by the root's
 * world position. The built status object is exposed through mPlayerStatusObject so the list
 * screen can refresh its labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSPlayerStatusSet : CSObject {
    public static List<int> mPlayerStatusSetGameObjectIDList = new List<int>() {
        (int)CSBaseParamBase.GameObjectID.playerStatus,
    };

    private static Dictionary<int, List<int>> mPlayerStatusSetGameObjectPosList = new Dictionary<int, List<int>>() {
        {(int)CSBaseParamBase.GameObjectID.playerStatus, new List<int>() },
    };

    public CSPlayerStatusObject mPlayerStatusObject { get; set; }

    public CSPlayerStatusSet(List<int> systemLeftMenuSetGameObjectIDList) : base(systemLeftMenuSetGameObjectIDList) {
        mPlayerStatusObject = new CSPlayerStatusObject();
        // Parenting happens before the loop, so the translation below acts on objects that already
        // hang under the root.
        mPlayerStatusObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        foreach (KeyValuePair<int, GameObjectInfo> goInfo in mPlayerStatusObject.mGameObjectInfoDic) {
            // Each child is offset by the root's world position. The Vector3 rebuilt from x, y and
            // z equals that position.
            TranslatePosition(goInfo.Value, new Vector3(mGameObjectInfoList[0].mGameObject.transform.position.x, mGameObjectInfoList[0].mGameObject.transform.position.y, mGameObjectInfoList[0].mGameObject.transform.position.z));
        }

    }
}
