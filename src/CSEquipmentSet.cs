/*
 * Builds a grid or a fixed group of CSEquipmentContainer slots under one set root, each starting
 * as an empty frame. The mode is chosen by which static list the caller passes, compared by
 * reference: main, detail, or anything else for equipping detail. The mode sets the slot count and
 * which placeholder list property is filled. It also sets how each slot's offset is read from
 * mEquipmentSetGameObjectPosList before the root's world position is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSEquipmentSet : CSObject {
    public static List<int> mEquipmentSetGameObjectIDList;
    public static List<int> mEquipmentSetDetailGameObjectIDList;
    public static List<int> mEquipmentingSetDetailGameObjectIDList;

	/// <summary>
	/// Maps a set root ID to position IDs. The main and detail modes read only the first entry, as
	/// grid origin and cell size. 10102061 lists one position per equipping slot.
	/// </summary>
	private Dictionary<int, List<int>> mEquipmentSetGameObjectPosList = new Dictionary<int, List<int>>()
	{{102020, new List<int>(){102021}}, {10102051, new List<int>(){10102052}}, {10102061, new List<int>(){10102035, 10102036, 10102037, 10102038}}};

	static CSEquipmentSet()
	{
		List<int> gameObjectIDList = new List<int>();
		gameObjectIDList.Add(102020);
		mEquipmentSetGameObjectIDList = gameObjectIDList;

        gameObjectIDList = new List<int>();
        gameObjectIDList.Add(10102051);
        mEquipmentSetDetailGameObjectIDList = gameObjectIDList;

        gameObjectIDList = new List<int>();
        gameObjectIDList.Add(10102061);
        mEquipmentingSetDetailGameObjectIDList = gameObjectIDList;
	}

    #region プロパティ

    public List<CSEquipmentContainer> mEquipmentContainer { get; set; }
    public List<EquipUserInfo> mEmptyEquipUserInfoList { get; set; }
    public List<EquipUserInfo> mEmptyEquipUserDetailInfoList { get; set; }
    public List<EquipUserInfo> mEmptyEquipingUserDetailInfoList { get; set; }

    #endregion
	
	#region パブリックメソッド

    public CSEquipmentSet(List<int> equipmentSetGameObjectIDList, List<int> equipmentContainerGameObjectIDList) : base(equipmentSetGameObjectIDList)
    {
        int equipmengContainerCnt;
        List<EquipUserInfo> emptyEquipUserInfoList;
        
        if (equipmentSetGameObjectIDList == mEquipmentSetGameObjectIDList)
        {
            // The main mode has eight slots beyond the configured maximum, so a maximum of 12
            // gives 20 slots. int.Parse throws on a non-integer setting.
            equipmengContainerCnt = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]) + 8;
            // Only the property for the chosen mode is assigned, and the other two stay null.
            mEmptyEquipUserInfoList = emptyEquipUserInfoList = new List<EquipUserInfo>(equipmengContainerCnt);
            for (int index = 0; index < equipmengContainerCnt; index++)
            {
                mEmptyEquipUserInfoList.Add(new EquipUserInfo());
                // An mEquipID of 0 makes each container show its empty frame from the start.
                mEmptyEquipUserInfoList[index].mEquipID = 0;
            }
        }
        else if (equipmentSetGameObjectIDList == mEquipmentSetDetailGameObjectIDList)
        {
            equipmengContainerCnt = 6;
            mEmptyEquipUserDetailInfoList = emptyEquipUserInfoList = new List<EquipUserInfo>(equipmengContainerCnt);
            for (int index = 0; index < equipmengContainerCnt; index++)
            {
                mEmptyEquipUserDetailInfoList.Add(new EquipUserInfo());
                mEmptyEquipUserDetailInfoList[index].mEquipID = 0;
            }
        }
        else
        {
            equipmengContainerCnt = 4;
            mEmptyEquipingUserDetailInfoList = emptyEquipUserInfoList = new List<EquipUserInfo>(equipmengContainerCnt);
            for (int index = 0; index < equipmengContainerCnt; index++)
            {
                mEmptyEquipingUserDetailInfoList.Add(new EquipUserInfo());
                mEmptyEquipingUserDetailInfoList[index].mEquipID = 0;
                // Equipping placeholders get distinct negative IDs, from -1000 for slot 0 to -1003
                // for slot 3.
                mEmptyEquipingUserDetailInfoList[index].mEUID = -1000 -index;
            }
        }

        mEquipmentContainer = new List<CSEquipmentContainer>(equipmengContainerCnt);
        for (int index = 0; index < equipmengContainerCnt; index++)
        {
            mEquipmentContainer.Add(new CSEquipmentContainer(equipmentContainerGameObjectIDList, CSEquipment.mEquipmentGameObjectIDList, emptyEquipUserInfoList[index]));
            mEquipmentContainer[index].CreateParentChildRelationship(mGameObjectInfoList[0]);

            GameObjectInfo gameObjectInfo;
            Vector3 pos;
            if (equipmentSetGameObjectIDList == mEquipmentSetGameObjectIDList)
            {
                gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mEquipmentSetGameObjectPosList[equipmentSetGameObjectIDList[0]][0]);
                // Slots fill four columns left to right, then move down. Slot 5 is in column 1,
                // row 1, at posX + width and posY - height.
                pos = new Vector3(gameObjectInfo.mPosX + (gameObjectInfo.mWidth * (index % 4)), gameObjectInfo.mPosY - (gameObjectInfo.mHeight * (index / 4)), gameObjectInfo.mPosZ);
            }
            else if (equipmentSetGameObjectIDList == mEquipmentSetDetailGameObjectIDList)
            {
                gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mEquipmentSetGameObjectPosList[equipmentSetGameObjectIDList[0]][0]);
                // This uses two columns instead, so slot 3 lands at posX + width and posY -
                // height, and six slots fill three rows.
                pos = new Vector3(gameObjectInfo.mPosX + (gameObjectInfo.mWidth * (index % 2)), gameObjectInfo.mPosY - (gameObjectInfo.mHeight * (index / 2)), gameObjectInfo.mPosZ);
            }
            else if (equipmentSetGameObjectIDList == mEquipmentingSetDetailGameObjectIDList)
            {
                // Each equipping slot takes its own listed position, so the four entries match the
                // four slots.
                gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mEquipmentSetGameObjectPosList[equipmentSetGameObjectIDList[0]][index]);
                pos = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
            }
            else if (mEquipmentSetGameObjectPosList[equipmentSetGameObjectIDList[0]].Count > 0)
            {
                // Any other list takes the position at the slot's index. A root ID missing from
                // the map throws in the condition above.
                gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mEquipmentSetGameObjectPosList[equipmentSetGameObjectIDList[0]][index]);
                pos = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
            }
            else
            {
                pos = new Vector3(0.0f, 0.0f, 0.0f);
            }

            foreach (KeyValuePair<int, GameObjectInfo> gameObjectInfo2 in mEquipmentContainer[index].mGameObjectInfoDic)
            {
                TranslatePosition(gameObjectInfo2.Value, new Vector3(pos.x + mGameObjectInfoList[0].mGameObject.transform.position.x, pos.y + mGameObjectInfoList[0].mGameObject.transform.position.y, pos.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
            }
        }
    }

	#endregion
}
