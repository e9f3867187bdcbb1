/*
 * Builds the unit detail block as a child of this set's first game object, then places every part
 * of that block at the set's world position plus an optional offset. The offset comes from a
 * position table keyed by set ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitDetailSet : CSObject {
    public static List<int> mUnitDetailSetGameObjectIDList				= new List<int>(){
		10199099
    };

    /// <summary>
    /// Maps a set ID to GameObjectInfo IDs; the first entry, if any, gives the offset. The entry
    /// for 10199099 is empty, so that set uses a zero offset.
    /// </summary>
    private static Dictionary<int,List<int>> mUnitDetailSetGameObjectPosList			= new Dictionary<int,List<int>>(){
		{10199099, new List<int>(){

			}},
    };

    public CSUnitDetailObject mUnitDetailObject { get; set; }

    public CSUnitDetailSet(List<int> unitDetailSetGameObjectIDList):base(unitDetailSetGameObjectIDList){
        mUnitDetailObject = new CSUnitDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.unitDetail]);
        mUnitDetailObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        Vector3 pos;

        // Indexing throws KeyNotFoundException if the first ID has no entry in the table.
        if (mUnitDetailSetGameObjectPosList[unitDetailSetGameObjectIDList[0]].Count > 0){
            GameObjectInfo goi = GameObjectInfo.GetGameObjectInfo(mUnitDetailSetGameObjectPosList[unitDetailSetGameObjectIDList[0]][0]);
            pos = new Vector3(goi.mPosX, goi.mPosY, goi.mPosZ);
        }else{
            pos = new Vector3(0, 0, 0);
        }

        foreach(KeyValuePair<int, GameObjectInfo> pair in mUnitDetailObject.mGameObjectInfoDic){
            // Each target is the offset added to the current world position of
            // mGameObjectInfoList[0].
            TranslatePosition(pair.Value, new Vector3(pos.x + mGameObjectInfoList[0].mGameObject.transform.position.x, pos.y + mGameObjectInfoList[0].mGameObject.transform.position.y, pos.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }

    }
}
