/*
 * Holds the confirm and cancel buttons of the unit delete popup. Confirm only opens message box 6.
 * EnterButtonTapActionCallback does the deletion: it grants 10 percent of each coin in the unit's
 * mEevolveCoin, deletes the unit, runs a mission event and saves both user files. It then
 * refreshes the current common screen and closes the unit detail popups. Cancel reuses the delete
 * popup's close handler, which returns to unit detail.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSUnitDeleteDetailObject : CSObject
{
    //コンストラクタ
    public CSUnitDeleteDetailObject(List<int> unitDeleteDetailObjectID)
    :base(unitDeleteDetailObjectID)
    {
        // Both IDs must be in the ID list given to the constructor, or the dictionary lookup
        // throws.
        mGameObjectInfoDic[10107061].mTapAction = EnterButtonTapAction;
        mGameObjectInfoDic[10107062].mTapAction = CancelButtonTapAction;

    }


    //////////////////////////////////
    // ボタンタップ時の処理
    //////////////////////////////////
    //決定ボタンタップ時の処理
    private void EnterButtonTapAction(GameObject gameObject)
    {
        // Nothing is deleted here. Deletion is done in EnterButtonTapActionCallback.
        var commonScreen = (CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox];
        commonScreen.View
        (
            messageBoxInfo: CSBaseParam.mMessageBoxInfo,
            messageID: 6
        );
    }
    //決定ボタンタップ時の後処理
    public void EnterButtonTapActionCallback(GameObject gameObject)
    {
        //表示するユニットの取得
        var unitDetailModal = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        //所持しているコインを算出
        var coinSize = 6;
        // The list is created with capacity 6 and the loop bound is Capacity. Adding zeros turns
        // that into six real slots that the parse loop can index.
        var itemUserList = new List<int>(coinSize);
        for(int i = 0; i < itemUserList.Capacity; i++)
        {
            itemUserList.Add(0);
        }

        //フレア、アクアオーブ、アースオーブ、ゲイルオーブ、ライトオーブ、ダークネスオーブの情報を取得
        var list = unitDetailModal.mUnitObject.mUnitUserInfo.mEevolveCoin.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
        // Fewer than six fields leave the remaining coins at 0. More than six make itemUserList[i]
        // throw ArgumentOutOfRangeException.
        var size = list.Length;
        for(int i = 0; i < size; i++)
        {
            //削除するユニットの情報に存在するコインを加算
            itemUserList[i] = itemUserList[i] + int.Parse(list[i]);
        }


        //ドロップアイテムの格納リストを抽象化したリスト
        var itemIDList = new List<int>
        {
            //アイテムのIDリスト抽象化
            111,
            112,
            113,
            114,
            115,
            116,
        };

        //ユーザーのアイテム情報
        var itemDetailInfo = new ItemUserInfo();
        // The coin at index i is granted as item ID 111 + i, at 10 percent truncated. For example,
        // 25 coins grant 2.
        for(int i = 0; i < itemIDList.Count; i++)
        {
            //アイテム獲得情報(コインの10％)
            itemDetailInfo.GetNewItem
            (
                itemUserInfo: CSBaseParam.mItemUserInfo,
                newItemID: itemIDList[i],
                possessions: (int)(itemUserList[i] * 0.1f)
            );
        }

        //ユニットユーザー情報
        var unitInfo = new UnitUserInfo();
        // The deleted entry is the one the unit detail modal is showing, taken from the shared
        // CSBaseParam.mUnitUserInfo list.
        unitInfo.DeleteUnitUser(CSBaseParam.mUnitUserInfo, unitDetailModal.mUnitObject.mUnitUserInfo);


        MissionEvent.MissionEventAction00015();

        //ユーザーの情報を保存
        new UnitUserInfo().SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
        // Both files are written after the grant and the deletion, so the saved data reflects both
        // changes.
        new ItemUserInfo().SaveItemUserInfo(CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");


        // The current common screen is redrawn so it no longer shows the deleted unit.
        var commonScreen = (CSCommonScreen)CSCommonScreen.mCommonScreenDic[CSTransit.mTransitionID];
        commonScreen.View(true);


        // The reference is cleared before the popups close, so the detail modal no longer points
        // at the deleted unit.
        unitDetailModal.mUnitObject = null;


        //ユニット削除詳細ポップアップの終了
        //ユニット削除ポップアップの終了
        //ユニット詳細ポップアップの終了
        CSTransit.CloseUnitDetailModalScreen();
    }

    //キャンセルボタンタップ時の処理
    private void CancelButtonTapAction(GameObject gameObject)
    {
        //ユニット削除詳細ポップアップを閉じる
        var deleteDetailModal = (CSUnitDeleteDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDeleteDetail];
        // Cancel behaves exactly like the delete popup's close button and reopens unit detail.
        deleteDetailModal.CloseButonTapActiton(gameObject);
    }


}
