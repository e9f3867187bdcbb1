/*
 * Shows the special items from the drop results in a modal that slides in and out. View resets
 * mTurnDownFlag and calls UpdateParameter. That places the item frame set off to the right, fills
 * up to eight slots from DropItemInfo.DropItemInfoDic[ItemType.spItem], and animates the frame
 * back, with OnTurnDown setting the flag when the move ends. The close tap is ignored until the
 * flag is set; it then slides the frame out, and its callback removes the special item entry,
 * closes this modal and asks DropItemInfo for the next dialog.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GetItemDetailModalScreenクラス
/// </summary>
public class CSGetItemDetailModalScreen : CSModalScreen
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public CSGetItemDetailModalScreen(Vector3 position)
        : base(CSBaseParam.mGameObjectIDDic[TransitionID.getItemDetail], "GetItemDetailModalScreen")
    {

        this.mItemFrameSet = new CSItemFrameSet(CSItemFrameSet.mItemFrameSetGetItemGameObjectIDList, CSItemListContainerSet.mItemListContainerSetGameObjectIDList, CSItemListSet.mItemListSetGetItemGameObjectIDList, CSItemContainer.mItemContainerGetItemGameObjectIDList);
        this.mItemFrameSet.CreateParentChildRelationship(this.mGameObjectInfo);

        // 閉じるボタン
        this.mGameObjectInfoDic[202003].mTapAction = TapAction;

        // 表示切替
        this.mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);
        this.SetActiveAll(true);
        // Every child is activated, then only this screen is hidden. The frame set's start
        // position is read after the root has been placed, so it includes the constructor's
        // position.
        this.SetActive(false);

        //「アイテム個数リスト」の初期位置取得
        this.mItemListContainerSetInitPosition = new Vector3(mItemFrameSet.mGameObjectInfoList[0].mGameObject.transform.position.x, mItemFrameSet.mGameObjectInfoList[0].mGameObject.transform.position.y, mItemFrameSet.mGameObjectInfoList[0].mGameObject.transform.position.z);

    }

    /// <summary>
    /// アイテムフレームセットオブジェクト定義
    /// </summary>
    public CSItemFrameSet mItemFrameSet { get; set; }

    /// <summary>
    /// 「アイテム個数リスト」の初期位置
    /// </summary>
    public Vector3 mItemListContainerSetInitPosition { get; set; }

    /// <summary>
    /// モーダル画面での転回が終了フラグ(true:終了後/false:終了前).
    /// </summary>
    public bool mTurnDownFlag { get; set; }

    /// <summary>
    /// モーダル画面の表示.
    /// </summary>
    /// <param name="viewFlag">表示フラグtrue:表示</param>
    public override void View(bool viewFlag)
    {
        this.SetActive(viewFlag);
        if (!viewFlag)
        {
            return;
        }
        // The flag is cleared before the slide-in starts, so close taps are ignored until
        // OnTurnDown runs.
        this.mTurnDownFlag = false;

        this.UpdateParameter();

    }

    /// <summary>
    /// パラメーターを更新する.
    /// </summary>
    public void UpdateParameter()
    {
      //「アイテム詳細」を画面外へ移動
      this.UpdatePosition(this.mItemFrameSet.mGameObjectInfoList[0], new Vector3(mItemListContainerSetInitPosition.x + 
        mItemFrameSet.mGameObjectInfoDic[202010].mGameObject.transform.lossyScale.x * 1.2f, 
        mItemListContainerSetInitPosition.y, 
      mItemListContainerSetInitPosition.z));

      //アイテムフレームセット更新
      this.UpdateItemFrameSetParameter();

      //転回後、アニメーションを行う
      this.MoveAnimation(this.mItemFrameSet.mGameObjectInfoList[0], 
        new Vector3(-(mItemFrameSet.mGameObjectInfoDic[202010].mGameObject.transform.lossyScale.x * 1.2f), 
        0, 0), 
      OnTurnDown);

    }

    /// <summary>
    /// OnTurnDown
    /// </summary>
    /// <param name="gameObejct">"gameObejct"</param>
    public void OnTurnDown(GameObject gameObejct)
    {
      // Called when the slide-in ends; TapAction clears the flag again before the slide-out, so a
      // second tap during that slide is ignored.
      this.mTurnDownFlag = true;
    }

    /// <summary>
    /// アイテムフレームセットを更新する.
    /// </summary>
    public void UpdateItemFrameSetParameter()
    {

      int i;
      // Eight slots are filled, and drops beyond the eighth are not shown.
      int listLineColumnsNum = 8;

      List<ItemUserInfo> itemInfoList = new List<ItemUserInfo>(listLineColumnsNum);

      int indexCount = 0;

      //スペシャルアイテムをドロップアイテムから取得する
      foreach(DropItemInfo dropItemInfo in DropItemInfo.DropItemInfoDic[ItemType.spItem])
      {
        //spアイテムをDropItemInfoDicより取得して、itemInfoListに格納していく
        itemInfoList.Add(new ItemUserInfo());
        // Each special drop becomes an ItemUserInfo with its drop ID and count, in the order the
        // drop list yields them.
        itemInfoList[indexCount].mItemID = dropItemInfo.mDropItemID;
        itemInfoList[indexCount].mPossessions = dropItemInfo.mDropItemCount;
        indexCount++;
      }

      // Slots past the drop count, or with an ID of 0 or less, get their empty info set to ID -1
      // and 0 possessions and are hidden; the rest show their item. With three drops, slots 0 to 2
      // are shown and slots 3 to 7 are hidden.
      for (i = 0; i < listLineColumnsNum; i++)
      {
        //空欄の場合
        if (itemInfoList == null || i >= itemInfoList.Count || itemInfoList[i].mItemID <= 0)
        {
                this.mItemFrameSet.mItemListContainerSet[0].mItemListSetList[0].mEmptyItemUserInfoList[i].mItemID = -1;
                this.mItemFrameSet.mItemListContainerSet[0].mItemListSetList[0].mEmptyItemUserInfoList[i].mPossessions = 0;
                this.mItemFrameSet.mItemListContainerSet[0].mItemListSetList[0].mItemContainer[i].mItemObject.UpdateItemUserInfo(this.mItemFrameSet.mItemListContainerSet[0].mItemListSetList[0].mEmptyItemUserInfoList[i]);
                CSGameObject.SetActive(this.mItemFrameSet.mItemListContainerSet[0].mItemListSetList[0].mItemContainer[i].mGameObjectInfoList[0].mGameObject, false);
        }
        //表示アイテムの場合
        else
        {
                //アイテムフレーム更新
                this.mItemFrameSet.mItemListContainerSet[0].mItemListSetList[0].mItemContainer[i].mItemObject.UpdateItemUserInfo(itemInfoList[i]);
                CSGameObject.SetActive(this.mItemFrameSet.mItemListContainerSet[0].mItemListSetList[0].mItemContainer[i].mGameObjectInfoList[0].mGameObject, true);
        }

      }
    }

    /// <summary>
    /// モーダル画面での転回終了後アクション.
    /// </summary>
    /// <param name="gameObject">ゲームオブジェクト.</param>
    private void TapAction(GameObject gameObject)
    {
      if (!this.mTurnDownFlag)
      {
        return;
      }

      //モーダル画面を逆向きに転回
      this.mTurnDownFlag = false;

      // The slide-out uses the positive offset, opposite to the slide-in, and TapActionCallback
      // runs when it ends.
      this.MoveAnimation(this.mItemFrameSet.mGameObjectInfoList[0], 
        new Vector3(mItemFrameSet.mGameObjectInfoDic[202010].mGameObject.transform.lossyScale.x * 1.2f, 
        0, 0), TapActionCallback);
    }

    /// <summary>
    /// タップ時アクションコールバック.
    /// </summary>
    /// <param name="gameObject">ゲームオブジェクト.</param>
    private void TapActionCallback(GameObject gameObject)
    {
      //spアイテムをDropItemInfoDicより削除
      DropItemInfo.DropItemInfoDic.Remove(ItemType.spItem);

      //spダイアログ画面を削除
      CSTransit.CloseModalScreen(TransitionID.getItemDetail);

      //次のDropItemInfoDicをチェックして、次のダイアログを表示する
      DropItemInfo.ViewNextGetItem(null);
    }
}
