/*
 * Shows how many HP and ST treatment items the player holds and lets them spend one to reset a
 * unit's HP or energy value to zero. The constructor binds three buttons by object ID, and
 * UpdateParameter refreshes the counts and which buttons are visible. The HP and ST buttons open a
 * general message box, and the public callbacks pass the matching item ID to UseTreatmentItem.
 * That method saves the user data, redraws the current screen and closes the unit detail modals.
 * Item counts and unit data come from the shared CSBaseParam tables.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSUnitTreatmentDetailObject : CSObject
{
    //HP回復アイテム,ST回復アイテム
    private const int HP_ITEM_ID = 122;
    private const int ST_ITEM_ID = 121;

    //コンストラクタ
    public CSUnitTreatmentDetailObject(List<int> unitTreatmentDetailObjectID)
    :base(unitTreatmentDetailObjectID)
    {
        // These three button IDs are looked up directly, so they must be among the IDs handed to
        // the base constructor.
        mGameObjectInfoDic[10108061].mTapAction = EnterHPButtonTapAction;
        mGameObjectInfoDic[10108062].mTapAction = EnterSTButtonTapAction;
        mGameObjectInfoDic[10108063].mTapAction = CancelButtonTapAction;
    }


    //アイテム所持数とボタンの更新
    public void UpdateParameter(UnitUserInfo unitUserInfo)
    {
        // A fresh ItemUserInfo is used only to look the item up in the shared CSBaseParam item
        // table.
        int hpItemCount = new ItemUserInfo().GetItemUserInfo(CSBaseParam.mItemUserInfo, HP_ITEM_ID).mPossessions;
        int stItemCount = new ItemUserInfo().GetItemUserInfo(CSBaseParam.mItemUserInfo, ST_ITEM_ID).mPossessions;
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10108011], hpItemCount.ToString());
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10108012], stItemCount.ToString());

        //アイテムがあり回復が必要な場合のみボタンを表示
        CSGameObject.SetActive(mGameObjectInfoDic[10108061].mGameObject, hpItemCount > 0 && unitUserInfo.mHp < 0);
        CSGameObject.SetActive(mGameObjectInfoDic[10108062].mGameObject, stItemCount > 0 && unitUserInfo.mEnergy < 0);
    }


    //////////////////////////////////
    // ボタンタップ時の処理
    //////////////////////////////////
    //HP回復ボタンタップ時の処理
    private void EnterHPButtonTapAction(GameObject gameObject)
    {
        ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 15);
    }

    //ST回復ボタンタップ時の処理
    private void EnterSTButtonTapAction(GameObject gameObject)
    {
        ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 16);
    }

    //HP回復の後処理
    public void EnterHPButtonTapActionCallback(GameObject gameObject)
    {
        UseTreatmentItem(HP_ITEM_ID);
    }

    //ST回復の後処理
    public void EnterSTButtonTapActionCallback(GameObject gameObject)
    {
        UseTreatmentItem(ST_ITEM_ID);
    }

    //治療アイテムを1つ使ってユニットを全回復する
    private void UseTreatmentItem(int itemID)
    {
        // The unit comes from the unit detail modal, so that modal must be registered with
        // mUnitObject set before this runs.
        var unitDetailModal = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        UnitUserInfo unitUserInfo = unitDetailModal.mUnitObject.mUnitUserInfo;

        // One item is taken from the shared stock by passing a count of -1.
        new ItemUserInfo().GetNewItem(CSBaseParam.mItemUserInfo, itemID, -1);
        // Any ID other than HP_ITEM_ID resets energy instead.
        if(itemID == HP_ITEM_ID)
        {
            unitUserInfo.mHp = 0;
        }
        else
        {
            unitUserInfo.mEnergy = 0;
        }

        //ユーザーの情報を保存
        new UnitUserInfo().SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
        new ItemUserInfo().SaveItemUserInfo(CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");

        //画面の更新
        CSCommonScreen.mCommonScreenDic[CSTransit.mTransitionID].View(true);

        // unitUserInfo was captured above, so clearing the modal's unit here does not affect the
        // data already saved.
        unitDetailModal.mUnitObject = null;

        //ユニット治療詳細ポップアップ・ユニット詳細ポップアップの終了
        CSTransit.CloseUnitDetailModalScreen();
    }

    //キャンセルボタンタップ時の処理
    private void CancelButtonTapAction(GameObject gameObject)
    {
        ((CSUnitTreatmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitTreatmentDetail]).CloseButonTapActiton(gameObject);
    }
}
