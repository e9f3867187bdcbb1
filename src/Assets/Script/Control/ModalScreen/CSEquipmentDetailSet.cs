/*
 * Builds the container for the equipment detail dialog: it creates a CSEquipmentDetailObject from
 * the object IDs registered for TransitionID.equipmentDetail, parents it under this set's first
 * game object, and shifts every child game object by a stored offset plus the root's world
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CSEquipmentDetailSetクラス.
/// </summary>
public class CSEquipmentDetailSet : CSObject
{
    /// <summary>
    /// 装備詳細画面のゲームオブジェクトIDリスト.
    /// </summary>
    public static List<int> mEquipmentDetailSetGameObjectIDList = new List<int> { 10201001 };

    /// <summary>
    /// 装備詳細画面の ゲームオブジェクトIDのポジションリスト.
    /// </summary>
    private static Dictionary<int, List<int>> mEquipmentDetailSetGameObjectPosList = new Dictionary<int, List<int>> { { 10201001, new List<int>() } };

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="equipmentDetailSetGameObjectIDList">アイテム詳細セットのゲームオブジェクトIDリスト</param>
    public CSEquipmentDetailSet(List<int> equipmentDetailSetGameObjectIDList)
        : base(equipmentDetailSetGameObjectIDList)
    {

        this.mEquipmentDetailObject = new CSEquipmentDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.equipmentDetail]);
        this.mEquipmentDetailObject.CreateParentChildRelationship(this.mGameObjectInfoList[0]);

        //  ゲームオブジェクトポジション位置設定
        Vector3 position;
        // The offset comes from the position list for the set's first ID. The only entry,
        // 10201001, has an empty list, so the offset is (0, 0, 0). Any other first ID has no
        // entry, and the lookup throws KeyNotFoundException.
        if (CSEquipmentDetailSet.mEquipmentDetailSetGameObjectPosList[equipmentDetailSetGameObjectIDList[0]].Count > 0)
        {
            GameObjectInfo gameobjectInfo = GameObjectInfo.GetGameObjectInfo(CSEquipmentDetailSet.mEquipmentDetailSetGameObjectPosList[equipmentDetailSetGameObjectIDList[0]][0]);
            position = new Vector3(gameobjectInfo.mPosX, gameobjectInfo.mPosY, gameobjectInfo.mPosZ);
        }
        else
        {
            position = new Vector3(0, 0, 0);
        }

        foreach (KeyValuePair<int, GameObjectInfo> gameObjectInfo in this.mEquipmentDetailObject.mGameObjectInfoDic)
        {
            // Every child is passed the same vector, so a root at (0, -3, 0) with no offset gives
            // each child (0, -3, 0).
            this.TranslatePosition(gameObjectInfo.Value, new Vector3(position.x + this.mGameObjectInfoList[0].mGameObject.transform.position.x, position.y + this.mGameObjectInfoList[0].mGameObject.transform.position.y, position.z + this.mGameObjectInfoList[0].mGameObject.transform.position.z));
        }

    }

    /// <summary>
    /// アイテム詳細セットオブジェクト定義
    /// </summary>
    public CSEquipmentDetailObject mEquipmentDetailObject { get; set; }

}
