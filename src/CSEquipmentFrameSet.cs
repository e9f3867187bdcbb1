/*
 * Builds a list of CSEquipmentContainerSet instances under one frame root. How many it builds
 * depends on which ID list the caller passes. Each one is parented under the root and moved to the
 * root's world position plus an offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSEquipmentFrameSet : CSObject {
    public static List<int> mEquipmentFrameSetGameObjectIDList = new List<int>();

	private Dictionary<int, List<int>> mEquipmentFrameSetGameObjectPosList = new Dictionary<int, List<int>>();

	#region パブリックメソッド

	public CSEquipmentFrameSet(List<int> equipmentFrameSetListGameObjectIDList, List<int> equipmentContainerSetGameObjectIDList, List<int> equipmentSetGameObjectIDList, List<int> unitContainerGameObjectIDList) : base(equipmentFrameSetListGameObjectIDList)
    {
        int equipmentContainerSetCnt;
        // The comparison is by reference. Only the static list instance gets the USR_EQUIP_MAX
        // count, and an equal but separate list gets one. int.Parse throws if the setting is not
        // an integer.
        if (equipmentFrameSetListGameObjectIDList == mEquipmentFrameSetGameObjectIDList)
        {
            equipmentContainerSetCnt = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]);
        }
        else
        {
            equipmentContainerSetCnt = 1;
        }

        mEquipmentContainerSet = new List<CSEquipmentContainerSet>(equipmentContainerSetCnt);
        for (int index = 0; index < equipmentContainerSetCnt; index++)
        {
            // The fourth argument is forwarded as the container IDs that CSEquipmentSet uses for
            // each slot.
            mEquipmentContainerSet.Add(new CSEquipmentContainerSet(equipmentContainerSetGameObjectIDList, equipmentSetGameObjectIDList, unitContainerGameObjectIDList));
            mEquipmentContainerSet[index].CreateParentChildRelationship(mGameObjectInfoList[0]);

            GameObjectInfo gameObjectInfo;
            Vector3 pos;
            // The offset map is empty and does not depend on index, so every container set is
            // moved to the same root position.
            if (mEquipmentFrameSetGameObjectPosList.ContainsKey(equipmentFrameSetListGameObjectIDList[0]) && mEquipmentFrameSetGameObjectPosList[equipmentFrameSetListGameObjectIDList[0]].Count > 0)
            {
                gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mEquipmentFrameSetGameObjectPosList[equipmentFrameSetListGameObjectIDList[0]][0]);
                pos = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
            }
            else
            {
                pos = new Vector3(0.0f, 0.0f, 0.0f);
            }

            foreach (KeyValuePair<int, GameObjectInfo> gameObjectInfo2 in mEquipmentContainerSet[index].mGameObjectInfoDic)
            {
                TranslatePosition(gameObjectInfo2.Value, new Vector3(pos.x + mGameObjectInfoList[0].mGameObject.transform.position.x, pos.y + mGameObjectInfoList[0].mGameObject.transform.position.y, pos.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
            }
        }
    }

	#endregion

	#region プロパティ

	public List<CSEquipmentContainerSet> mEquipmentContainerSet{ get; set; }

	#endregion
}
