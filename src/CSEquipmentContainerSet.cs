/*
 * Wraps exactly one CSEquipmentSet under a root. The set is built from the given set and container
 * IDs, parented under the root, and each of its parts is moved to the root's world position plus
 * an offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSEquipmentContainerSet : CSObject {
    public static List<int> mEquipmentContainerSetGameObjectIDList =  new List<int>();

	/// <summary>
	/// Nothing adds entries to this map, so the ContainsKey check below fails and the offset is
	/// zero.
	/// </summary>
	private Dictionary<int, List<int>> mEquipmentContainerSetGameObjectPosList = new Dictionary<int, List<int>>();

	#region パブリックメソッド

    public CSEquipmentContainerSet(List<int> equipmentContainerSetGameObjectIDList, List<int> equipmentSetGameObjectIDList, List<int> equipmentContainerGameObjectIDList) : base(equipmentContainerSetGameObjectIDList)
    {
        mEquipmentSetList = new List<CSEquipmentSet>(1);
        // The third argument becomes the container IDs for every slot of the set.
        mEquipmentSetList.Add(new CSEquipmentSet(equipmentSetGameObjectIDList, equipmentContainerGameObjectIDList));
        mEquipmentSetList[0].CreateParentChildRelationship(mGameObjectInfoList[0]);

        GameObjectInfo gameObjectInfo;
        Vector3 pos;
        if (mEquipmentContainerSetGameObjectPosList.ContainsKey(equipmentContainerSetGameObjectIDList[0]) && mEquipmentContainerSetGameObjectPosList[equipmentContainerSetGameObjectIDList[0]].Count > 0)
        {
            gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mEquipmentContainerSetGameObjectPosList[equipmentContainerSetGameObjectIDList[0]][0]);
            pos = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
        }
        else
        {
            pos = new Vector3(0.0f, 0.0f, 0.0f);
        }

        foreach (KeyValuePair<int, GameObjectInfo> gameObjectInfo2 in mEquipmentSetList[0].mGameObjectInfoDic)
        {
            TranslatePosition(gameObjectInfo2.Value, new Vector3(pos.x + mGameObjectInfoList[0].mGameObject.transform.position.x, pos.y + mGameObjectInfoList[0].mGameObject.transform.position.y, pos.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }
    }

	#endregion

	#region プロパティ

	public List<CSEquipmentSet> mEquipmentSetList{ get; set; }
    /// <summary>
    /// The constructor does not assign this, so it stays zero until it is set from outside.
    /// </summary>
    public int mEquipmentIndex { get; set; }

	#endregion
}
