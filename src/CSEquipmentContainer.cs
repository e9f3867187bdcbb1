/*
 * Wraps one CSEquipment tile in a container root. The constructor builds the tile, applies its
 * EquipUserInfo, parents it under the root and moves each part to the root's world position plus
 * an offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSEquipmentContainer : CSObject {
	public static List<int> mEquipmentContainerGameObjectIDList;

	private Dictionary<int, List<int>> mEquipmentContainerGameObjectPosList = new Dictionary<int, List<int>>()
	{{102012, new List<int>()}};

	static CSEquipmentContainer()
	{
		List<int> gameObjectIDList = new List<int>();
		gameObjectIDList.Add(102012);
		mEquipmentContainerGameObjectIDList = gameObjectIDList;
	}

	#region パブリックメソッド

    public CSEquipmentContainer(List<int> equipmentContainerGameObjectIDList, List<int> equipmentGameObjectIDList, EquipUserInfo equipmentUserInfo) : base(equipmentContainerGameObjectIDList)
    {
        mEquipmentObject = new CSEquipment(equipmentGameObjectIDList);
        mEquipmentObject.UpdateEquipmentUserInfo(equipmentUserInfo);
        mEquipmentObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        GameObjectInfo gameObjectInfo;
        Vector3 pos;
        // The offset list for 102012 is empty, so pos stays zero. The first container ID must be a
        // key here because there is no ContainsKey check.
        if (mEquipmentContainerGameObjectPosList[equipmentContainerGameObjectIDList[0]].Count > 0)
        {
            gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mEquipmentContainerGameObjectPosList[equipmentContainerGameObjectIDList[0]][0]);
            pos = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
        }
        else
        {
            pos = new Vector3(0.0f, 0.0f, 0.0f);
        }

        foreach (KeyValuePair<int, GameObjectInfo> gameObjectInfo2 in mEquipmentObject.mGameObjectInfoDic)
        {
            TranslatePosition(gameObjectInfo2.Value, new Vector3(pos.x + mGameObjectInfoList[0].mGameObject.transform.position.x, pos.y + mGameObjectInfoList[0].mGameObject.transform.position.y, pos.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }
    }

	#endregion

	#region プロパティ

    /// <summary>
    /// Assigned once by the constructor and holds this container's tile.
    /// </summary>
    public CSEquipment mEquipmentObject{ get; set; }

    #endregion
}
