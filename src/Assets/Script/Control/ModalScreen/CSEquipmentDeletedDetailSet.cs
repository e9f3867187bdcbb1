/*
 * Builds the container for the deletion confirmation dialog: it creates a
 * CSEquipmentDeletedDetailObject from the object IDs registered for
 * TransitionID.equipmentDeletedDetail, parents it under this set's first game object, and shifts
 * all of that object's game objects by a stored offset plus the root's world position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CSEquipmentDeletedDetailSetクラス.
/// </summary>
public class CSEquipmentDeletedDetailSet : CSObject
{
    /// <summary>
    /// 装備削除詳細セットのゲームオブジェクトIDリスト.
    /// </summary>
    public static List<int> mEquipmentDeletedDetailSetGameObjectIDList = new List<int>{ 10202001 };

    /// <summary>
    /// 装備削除詳細画面の ゲームオブジェクトIDのポジションリスト.
    /// </summary>
    private static Dictionary<int, List<int>> mEquipmentDeletedDetailSetGameObjectPosList = new Dictionary<int, List<int>> { {10202001, new List<int>()} };

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="equipmentDeletedDetailSetGameObjectIDList">アイテム詳細セットのゲームオブジェクトIDリスト</param>
    public CSEquipmentDeletedDetailSet(List<int> equipmentDeletedDetailSetGameObjectIDList)
        : base(equipmentDeletedDetailSetGameObjectIDList)
    {

        this.mEquipmentDeletedDetailObject = new CSEquipmentDeletedDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.equipmentDeletedDetail]);
        this.mEquipmentDeletedDetailObject.CreateParentChildRelationship(this.mGameObjectInfoList[0]);

        //  ゲームオブジェクトポジション位置設定
        Vector3 position;
        // The offset comes from the position list for the set's first ID. The only entry,
        // 10202001, has an empty list, so the offset is (0, 0, 0). Any other first ID has no
        // entry, and the lookup throws KeyNotFoundException.
        if (CSEquipmentDeletedDetailSet.mEquipmentDeletedDetailSetGameObjectPosList[equipmentDeletedDetailSetGameObjectIDList[0]].Count > 0)
        {
          GameObjectInfo gameobjectInfo = GameObjectInfo.GetGameObjectInfo(CSEquipmentDeletedDetailSet.mEquipmentDeletedDetailSetGameObjectPosList[equipmentDeletedDetailSetGameObjectIDList[0]][0]);
          position = new Vector3(gameobjectInfo.mPosX, gameobjectInfo.mPosY, gameobjectInfo.mPosZ);
        }
        else
        {
          position = new Vector3(0, 0, 0);
        }

        foreach (KeyValuePair<int, GameObjectInfo> gameObjectInfo in this.mEquipmentDeletedDetailObject.mGameObjectInfoDic)
        {
          // Every child game object is passed the same vector, the offset plus the root's world
          // position; with the root at (2, 1, 0) and no offset, each receives (2, 1, 0).
          this.TranslatePosition(gameObjectInfo.Value, new Vector3(position.x + this.mGameObjectInfoList[0].mGameObject.transform.position.x, position.y + this.mGameObjectInfoList[0].mGameObject.transform.position.y, position.z + this.mGameObjectInfoList[0].mGameObject.transform.position.z));
        }

    }

    /// <summary>
    /// アイテム詳細セットオブジェクト定義
    /// </summary>
    public CSEquipmentDeletedDetailObject mEquipmentDeletedDetailObject { get; set; }

}
