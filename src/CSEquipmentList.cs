/*
 * Equipment list screen that lets the user select equipment for deletion. The selection lives in
 * the static CSVerticalEquipmentListScreen.mSelectingObjercts, keyed by EUID, and each item shows
 * it with its check mark object 102016. The header switches between a browsing layout (sort 102003
 * and count 102005) and a selecting layout (clear 102002 and delete 102004). UpdateParameter
 * writes the owned count and resets the browsing layout, the clear button empties the selection,
 * and the delete button opens the deletion modal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CSEquipmentListScreen : CSCommonScreen
{
    public CSEquipmentListScreen()
        : base(CSBaseParam.mGameObjectIDDic[TransitionID.equipmentList], "EquipmentListScreen")
    {
        // Tap handlers are wired to the clear and delete buttons before the hierarchy is built.
        this.mGameObjectInfoDic[102002].mTapAction = this.SelectClearButtonTapActiton;
        this.mGameObjectInfoDic[102004].mTapAction = this.DeleteButtonTapActiton;

        this.CreateParentChildRelationship(this.mGameObjectInfo);
        this.SetActiveAll(true);
        this.SetActive(false);
    }

    public override void View(bool viewFlag)
    {
        this.SetActive(viewFlag);
        if (viewFlag == false)
        {
            return;
        }
        CSListView.mScrollListDic[ListViewID.verticalEquipmentListScreen].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);
        this.UpdateParameter();
    }

    /// <summary>
	/// 値表示処理
	/// </summary>

    public void UpdateParameter()
    {
        // The config value must be an integer or int.Parse throws; it is capped at 100, so "120"
        // with 37 items shows "37 / 100".
        int max = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]);
        if (max > 100)
        {
            max = 100;
        }
        CSTextGameObject.UpdateText(this.mGameObjectInfoDic[102006], CSBaseParam.mEquipUserInfo.Count.ToString() + " / " + max.ToString());
        // Resets the header to the browsing layout without clearing the selection itself.
        CSGameObject.SetActive(this.mGameObjectInfoDic[102002].mGameObject, false);
        CSGameObject.SetActive(this.mGameObjectInfoDic[102003].mGameObject, true);
        CSGameObject.SetActive(this.mGameObjectInfoDic[102004].mGameObject, false);
        CSGameObject.SetActive(this.mGameObjectInfoDic[102005].mGameObject, true);
    }

    /// <summary>
    /// 排出ボタン選択解除ボタンが押された時のアクション
    /// </summary>
    /// <param name="gameObject">排出ボタンが選択解除ボタンが押された時のアクションを呼び出したゲームオブジェクト</param>
    void SelectClearButtonTapActiton(GameObject gameObject)
    {
        // The shared selection is emptied first, then every item's check mark is hidden, before
        // the header is reset.
        CSVerticalEquipmentListScreen.mSelectingObjercts.Clear();
        foreach (var temp_equip in ((CSVerticalEquipmentListScreen)CSListView.mScrollListDic[ListViewID.verticalEquipmentListScreen]).mEquipmentSet.mEquipmentContainer)
        {
            CSGameObject.SetActive(temp_equip.mEquipmentObject.mGameObjectInfoDic[102016].mGameObject, false);
        }
    
        this.UpdateParameter();
    }

    /// <summary>
    /// 排出ボタンが押された時のアクション
    /// </summary>
    /// <param name="gameObject">排出ボタンが押された時のアクションを呼び出したゲームオブジェクト</param>
    void DeleteButtonTapActiton(GameObject gameObject)
    {
        CSTransit.ViewModalScreen(TransitionID.equipmentDeletedDetail);
    }

    /// <summary>
    /// 装備タップ時の挙動
    /// </summary>
    /// <param name="equipment">装備</param>
    public void EquipmentTapAction(CSEquipment equipmentObject)
    {
        // Items with an equip ID of zero or below ignore taps.
        if (equipmentObject.mEquipmentUserInfo.mEquipID <= 0)
        {
            return;
        }

        bool isSelecting = CSGameObject.ActiveSelf(equipmentObject.mGameObjectInfoDic[102016].mGameObject);
        // A locked item (lock flag 1) can only be deselected, and only when its mark is on and its
        // EUID is in the selection; any other tap on it is ignored.
        if (equipmentObject.mEquipmentUserInfo.mLockFlag == 1 && !(isSelecting && CSVerticalEquipmentListScreen.mSelectingObjercts.ContainsKey(equipmentObject.mEquipmentUserInfo.mEUID)))
        {
            return;
        }

        if (isSelecting == true)
        {
            CSVerticalEquipmentListScreen.mSelectingObjercts.Remove(equipmentObject.mEquipmentUserInfo.mEUID);

            // 全ての装備が非選択状態になったら選択解除ボタン、消去、ソートを出す
            if (CSVerticalEquipmentListScreen.mSelectingObjercts.Count <= 0)
            {
                CSGameObject.SetActive(this.mGameObjectInfoDic[102002].mGameObject, false);  // 選択解除ボタン
                CSGameObject.SetActive(this.mGameObjectInfoDic[102003].mGameObject, true);  // ソート
                CSGameObject.SetActive(this.mGameObjectInfoDic[102004].mGameObject, false);  // 消去ボタン
                CSGameObject.SetActive(this.mGameObjectInfoDic[102005].mGameObject, true);  // 装備数
            }
        }
        else
        {
            // At most five items can be selected; a sixth tap is ignored and no mark appears.
            if (CSVerticalEquipmentListScreen.mSelectingObjercts.Count >= 5)
            {
                return;
            }
            // Assigning through the indexer overwrites an existing EUID entry instead of throwing.
            CSVerticalEquipmentListScreen.mSelectingObjercts[equipmentObject.mEquipmentUserInfo.mEUID] = equipmentObject.mEquipmentUserInfo;

            // 選択されているオブジェクトが増加したら選択解除ボタン、消去を出し、ソートを消す
            CSGameObject.SetActive(this.mGameObjectInfoDic[102002].mGameObject, true);  // 選択解除ボタン
            CSGameObject.SetActive(this.mGameObjectInfoDic[102003].mGameObject, false);  // ソート
            CSGameObject.SetActive(this.mGameObjectInfoDic[102004].mGameObject, true);  // 消去ボタン
            CSGameObject.SetActive(this.mGameObjectInfoDic[102005].mGameObject, false);  // 装備数
        }

        // The mark is set opposite to the state read at the start of the tap.
        CSGameObject.SetActive(equipmentObject.mGameObjectInfoDic[102016].mGameObject, !isSelecting);  // チェックマーク
    }
}
