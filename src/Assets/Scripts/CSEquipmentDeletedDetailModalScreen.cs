/*
 * Builds a modal screen that hangs a CSEquipmentDeletedDetailSet under the root GameObject
 * supplied by CSModalScreen and wires entry 10202004 to close the modal through CSTransit. Every
 * View(true) refreshes the equipment name count and coin count, so the values reflect the state at
 * the moment the screen opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSEquipmentDeletedDetailModalScreen : CSModalScreen
{
    public CSEquipmentDeletedDetailSet mEquipmentDeletedDetailSet { get; set; }

    public CSEquipmentDeletedDetailModalScreen(Vector3 position)
        : base(new List<int>(), "EquipmentDeletedDetailModalScreen")
    {
        mEquipmentDeletedDetailSet = new CSEquipmentDeletedDetailSet(CSEquipmentDeletedDetailSet.mEquipmentDeletedDetailSetGameObjectIDList);
        mEquipmentDeletedDetailSet.mEquipmentDeletedDetailObject.mGameObjectInfoDic[10202004].mTapAction = CloseButonTapActiton;
        mEquipmentDeletedDetailSet.CreateParentChildRelationship(mGameObjectInfo);

        // 移動
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);
        // The whole hierarchy is activated once, and then only the root is hidden, so View can
        // later show or hide everything by toggling the root alone.
        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        if (viewFlag == false) {
            return;
        }

        UpdateParameter();
    }

    public void UpdateParameter()
    {
        mEquipmentDeletedDetailSet.mEquipmentDeletedDetailObject.UpdateEquipmentNameCount();
        mEquipmentDeletedDetailSet.mEquipmentDeletedDetailObject.UpdateCoinCount();
    }

    public void CloseButonTapActiton(GameObject gameObject)
    {
        CSTransit.CloseModalScreen(TransitionID.equipmentDeletedDetail);
    }
}
