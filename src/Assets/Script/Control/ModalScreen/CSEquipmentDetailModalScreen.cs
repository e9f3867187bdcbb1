/*
 * Shows the details of one piece of equipment in a modal screen. The constructor builds a
 * CSEquipmentDetailSet, binds both close buttons, places the screen at the given position and
 * leaves it hidden. View shows it and refreshes every field through the set's
 * CSEquipmentDetailObject, which reads the equipment either from mEquipment or from the compose
 * screen. Closing also passes the tap on to the compose confirm screen when that is the current
 * transition.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// EquipmentDetailModalScreenクラス
/// </summary>
public class CSEquipmentDetailModalScreen : CSModalScreen
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public CSEquipmentDetailModalScreen(Vector3 position)
        : base(new List<int>(), "EquipmentDetailModalScreen")
    {

        //装備セット
        this.mEquipmentDetailSet = new CSEquipmentDetailSet(CSEquipmentDetailSet.mEquipmentDetailSetGameObjectIDList);

        //「閉じる」ボタン
        this.mEquipmentDetailSet.mEquipmentDetailObject.mGameObjectInfoDic[10201003].mTapAction = CloseButonTapActiton;
        // Both objects share the close handler; UpdateOKButon shows 10201024 and hides 10201003,
        // so 10201024 is the one normally visible.
        this.mEquipmentDetailSet.mEquipmentDetailObject.mGameObjectInfoDic[10201024].mTapAction = CloseButonTapActiton;

        //表示切替
        this.mEquipmentDetailSet.CreateParentChildRelationship(this.mGameObjectInfo);
        this.mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);
        // All children are activated first and then only this screen is deactivated, so it starts
        // hidden while its children are ready for when View shows it.
        this.SetActiveAll(true);
        this.SetActive(false);
    }

    /// <summary>
    /// 装備詳細セットオブジェクト定義
    /// </summary>
    public CSEquipmentDetailSet mEquipmentDetailSet { get; set; }

    /// <summary>
    /// 装備オブジェクト定義
    /// </summary>
    public CSEquipment mEquipment { get; set; }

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

        this.UpdateParameter();

    }

    /// <summary>
    /// パラメーターを更新する.
    /// </summary>
    public void UpdateParameter()
    {
      //カギボタンの更新
      this.mEquipmentDetailSet.mEquipmentDetailObject.UpdateLockButon();

      //OKボタンの更新
      this.mEquipmentDetailSet.mEquipmentDetailObject.UpdateOKButon();

      //装備の更新
      this.mEquipmentDetailSet.mEquipmentDetailObject.UpdateEquipment();

      //装備名の更新
      this.mEquipmentDetailSet.mEquipmentDetailObject.UpdateEquipmentName();
      //装備Lvの更新
      this.mEquipmentDetailSet.mEquipmentDetailObject.UpdateEquipmentLevel();

      //装備能力名の更新
      this.mEquipmentDetailSet.mEquipmentDetailObject.UpdateSlkillName();

      //装備能力コメントの更新
      this.mEquipmentDetailSet.mEquipmentDetailObject.UpdateSkillComment();

      //装備属性の更新
      this.mEquipmentDetailSet.mEquipmentDetailObject.UpdateAttributeIcon();
    }

     /// <summary>
    /// 「閉じる」タップ時アクション.
    /// </summary>
    /// <param name="gameObject">アイテムオブジェクト</param>
    private void CloseButonTapActiton(GameObject gameObject)
    {
      CSTransit.CloseModalScreen(TransitionID.equipmentDetail);

      // The modal is closed first, and the tap is forwarded to the compose confirm screen only
      // when that screen is the current transition.
      if (CSTransit.mTransitionID == TransitionID.composeEquipmentConfirm)
      {
        ((CSComposeEquipmentConfirmScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipmentConfirm]).TapAction(gameObject);
      }
    }

}
