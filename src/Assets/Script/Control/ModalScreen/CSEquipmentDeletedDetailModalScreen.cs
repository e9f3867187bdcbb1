/*
 * Backs the confirmation dialog for deleting the equipment held in
 * CSVerticalEquipmentListScreen.mSelectingObjercts. It shows their names, adds their per-attribute
 * values into six counts, and on the delete tap removes those entries from
 * CSBaseParam.mEquipUserInfo. It then grants items 111 to 116 in the counted amounts, saves both
 * user files and returns to the equipment list. UpdateCoinCount must run before the delete tap,
 * because the delete handler reads the counts it leaves in mAttributeCountList. Both buttons end
 * by closing the dialog through the registered CSEquipmentDeletedDetailModalScreen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// EquipmentDeletedDetailObjectクラス.
/// </summary>
public class CSEquipmentDeletedDetailObject : CSObject
{
    /// <summary>
    /// 属性個数(怨恨、憎悪、軽蔑、嫌悪、虚栄、脅威).
    /// </summary>
    private List<int> mAttributeCountList = null;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public CSEquipmentDeletedDetailObject(List<int> equipmentDeletedDetailObjectID) : base(equipmentDeletedDetailObjectID)
    {

        // 削除ボタン
        this.mGameObjectInfoDic[10202030].mTapAction = DeleteButtonTapActiton;

        // キャンセルボタン
        this.mGameObjectInfoDic[10202029].mTapAction = CancelButtonTapActiton;

    }

    /// <summary>
    /// メニューの装備名に個数を更新する.
    /// </summary>
    public void UpdateEquipmentNameCount()
    {

        // ゲームオブジェクト情報リスト
        List<GameObjectInfo> gameObjectInfoList = new List<GameObjectInfo>{
          this.mGameObjectInfoDic[10202008],
          this.mGameObjectInfoDic[10202009],
          this.mGameObjectInfoDic[10202010],
          this.mGameObjectInfoDic[10202011],
          this.mGameObjectInfoDic[10202012]
        };

        // All five name slots are blanked first, so slots left over from a larger earlier
        // selection do not keep stale names.
        int j = gameObjectInfoList.Count;
        int i;
        for (i = 0; i < j; i++)
        {
          CSTextGameObject.UpdateText(gameObjectInfoList[i], string.Empty);
        }

        // The counter is reused as the slot index: the nth selected entry, in the dictionary's
        // enumeration order, goes into the nth slot, so the five slots hold at most five names.
        i = 0;

        foreach (EquipUserInfo equipUserInfo in CSVerticalEquipmentListScreen.mSelectingObjercts.Values)
        {
          CSTextGameObject.UpdateText(gameObjectInfoList[i], equipUserInfo.mName);
          i++;
        }

    }

    /// <summary>
    /// メニューの属性個数を更新する.
    /// </summary>
    public void UpdateCoinCount()
    {

        // ゲームオブジェクト情報リスト
        List<GameObjectInfo> gameObjectInfoList = new List<GameObjectInfo>{
          this.mGameObjectInfoDic[10202022],
          this.mGameObjectInfoDic[10202025],
          this.mGameObjectInfoDic[10202024],
          this.mGameObjectInfoDic[10202023],
          this.mGameObjectInfoDic[10202026],
          this.mGameObjectInfoDic[10202027]
        };

        //属性個数(怨恨、憎悪、軽蔑、嫌悪、虚栄、脅威)
        mAttributeCountList = new List<int>(6);
        // A list just built with capacity 6 reports Capacity 6, so this adds exactly six zeros and
        // the counts start from zero on each call.
        int j = mAttributeCountList.Capacity;
        for (int i = 0; i < j; i++)
        {
          mAttributeCountList.Add(0);
        }

        //属性
        string[] attributeArray = null;

        foreach (EquipUserInfo equipUserInfo in CSVerticalEquipmentListScreen.mSelectingObjercts.Values)
        {
          // Each entry's mScrap is stripped of spaces and carriage returns and split on ':', and
          // the nth field is added to the nth count; for example entries "1:0:2:0:0:3" and
          // "0:1:1:0:0:0" give counts 1, 1, 3, 0, 0, 3.
          attributeArray = equipUserInfo.mScrap.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
          j = attributeArray.Length;
          for (int i = 0; i < j; i++)
          {
            // A field that is not an integer makes int.Parse throw, so no count is shown.
            mAttributeCountList[i] += int.Parse(attributeArray[i]);
          }
        }

        j = mAttributeCountList.Count;
        for (int i = 0; i < j; i++)
        {
          // Counts go in list order to slots 10202022, 10202025, 10202024, 10202023, 10202026 and
          // 10202027, so this slot order, not the ID order, decides which text shows which count.
          CSTextGameObject.UpdateText(gameObjectInfoList[i], mAttributeCountList[i].ToString());
        }
    }

    /// <summary>
    /// 削除ボタンタップアクション.
    /// </summary>
    /// <param name="gameObject">ゲームオブジェクト.</param>
    private void DeleteButtonTapActiton(GameObject gameObject)
    {

        // Each selected entry is removed from the user's equipment by its mEUID, and the mission
        // check is raised once per removed entry.
        foreach (EquipUserInfo equipUserInfo in CSVerticalEquipmentListScreen.mSelectingObjercts.Values)
        {
          CSBaseParam.mEquipUserInfo.Remove(equipUserInfo.mEUID);

          //ミッション対象アクションチェック
          MissionEvent.MissionEventAction00013();
        }

        //削除するアイテムリスト
        List<int> itemIDList = new List<int>(){
          111,112,113,
          114,115,116
        };

        ItemUserInfo itemUserInfo = new ItemUserInfo();

        int j, i;
        for (j = itemIDList.Count, i = 0; i < j; i++)
        {
          // The six item IDs pair by index with the six counts, so item 111 receives the first
          // count and 116 the sixth; mAttributeCountList is null unless UpdateCoinCount has
          // already run.
          itemUserInfo.GetNewItem(CSBaseParam.mItemUserInfo, itemIDList[i], mAttributeCountList[i]);
        }

        //装備情報更新を書き出し
        EquipUserInfo equipUserInfoExport = new EquipUserInfo();
        // Both user files are saved only after every removal and item grant, so each file reflects
        // the whole deletion.
        equipUserInfoExport.SaveEquipUserInfo(CSBaseParam.mEquipUserInfo, "DataFile/User/EquipUserInfo_txt.bytes");

        //アイテム情報更新を書き出し
        ItemUserInfo itemUserInfoExport = new ItemUserInfo();
        itemUserInfoExport.SaveItemUserInfo(CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");

        //装備管理画面に遷移
        CSTransit.Transition(TransitionID.equipmentList);

        //装備管理削除画面の詳細モーダル画面を閉じる
        CancelButtonTapActiton(gameObject);
    }

    /// <summary>
    /// キャンセルボタンタップアクション.
    /// </summary>
    /// <param name="gameObject">ゲームオブジェクト.</param>
    private void CancelButtonTapActiton(GameObject gameObject)
    {
        ((CSEquipmentDeletedDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDeletedDetail]).CloseButonTapActiton(gameObject);
    }



}
