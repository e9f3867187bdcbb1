/*
 * Fills in the equipment detail dialog's fields: name, level, skill name and comment, weapon
 * image, attribute icons, and lock and OK buttons. Each data method chooses its source by
 * CSTransit.mTransitionID. On composeEquipmentConfirm it reads mEquipmentUserInfo of the
 * CSComposeEquipmentScreen registered under composeEquipment; otherwise it reads
 * mEquipment.mEquipmentUserInfo of the registered CSEquipmentDetailModalScreen, which must
 * therefore be set before a refresh. The lock handler toggles the equipment's lock flag, refreshes
 * the buttons and saves all user equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// CSEquipmentDetailObjectクラス.
/// </summary>
public class CSEquipmentDetailObject : CSObject
{
    /// <summary>
    /// 属性オブジェクトリスト
    /// </summary>
    List<CSObject> mAttributeObjectList = new List<CSObject>(6);

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public CSEquipmentDetailObject(List<int> equipmentDetailObjectID)
        : base(equipmentDetailObjectID)
    {

        //カナガイタイプオン
        this.mGameObjectInfoDic[10201022].mTapAction = LockButonTapActiton;
        //カナガイタイプオフ
        this.mGameObjectInfoDic[10201023].mTapAction = LockButonTapActiton;
    }

    /// <summary>
    /// 装備名を更新する.
    /// </summary>
    public void UpdateEquipmentName()
    {

      string nameStr = string.Empty;

      // This two-way choice of source recurs in each Update method below; any transition other
      // than composeEquipmentConfirm reads the detail modal's mEquipment.
      if (CSTransit.mTransitionID == TransitionID.composeEquipmentConfirm)
      {
        CSComposeEquipmentScreen composeEquipmentScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];
        nameStr = composeEquipmentScreen.mEquipmentUserInfo.mName;
      }
      else
      {
        CSEquipmentDetailModalScreen equipmentDetailModalScreen = (CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail];
        nameStr = equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mName;
      }

      CSTextGameObject.UpdateText(this.mGameObjectInfoDic[10201009], nameStr);
    }
    /// <summary>
    /// 装備Lvを更新する.
    /// </summary>
    public void UpdateEquipmentLevel()
    {
      string lvStr = string.Empty;

      if (CSTransit.mTransitionID == TransitionID.composeEquipmentConfirm)
      {
        CSComposeEquipmentScreen composeEquipmentScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];
        lvStr = composeEquipmentScreen.mEquipmentUserInfo.mLv.ToString();
      }
      else
      {
        CSEquipmentDetailModalScreen equipmentDetailModalScreen = (CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail];
        lvStr = equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mLv.ToString();
      }

      CSTextGameObject.UpdateText(this.mGameObjectInfoDic[10201011], lvStr);
    }

    /// <summary>
    /// 装備能力名を更新する.
    /// </summary>
    public void UpdateSlkillName()
    {

      SkillInfo skillInfo = new SkillInfo();
      String skillName = string.Empty;


      if (CSTransit.mTransitionID == TransitionID.composeEquipmentConfirm)
      {
        CSComposeEquipmentScreen composeEquipmentScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];
        // The skill is looked up twice, once to check that it exists and once to read its name; a
        // null equipment or an unknown skill ID shows "-----".
        if (composeEquipmentScreen.mEquipmentUserInfo != null && skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, composeEquipmentScreen.mEquipmentUserInfo.mSkillID) != null)
        {
          skillName = skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, composeEquipmentScreen.mEquipmentUserInfo.mSkillID).mName;
        }
        else
        {
          skillName = "-----";
        }
      }
      else
      {
        CSEquipmentDetailModalScreen equipmentDetailModalScreen = (CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail];
        if (equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo != null && skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mSkillID) != null)
        {
          skillName = skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mSkillID).mName;
        }
        else
        {
          skillName = "-----";
        }
      }

      // Names longer than 12 characters keep their first 11 and gain "...", so a 15-character name
      // is shown as 14 characters; names of 12 or fewer are left as they are.
      if (skillName != null && skillName.Length > 12)
      {
        skillName = skillName.Substring(0, 11) + "...";
      }

      CSTextGameObject.UpdateText(this.mGameObjectInfoDic[10201019], skillName);
    }

    /// <summary>
    /// 装備能力コメントを更新する.
    /// </summary>
    public void UpdateSkillComment()
    {

      SkillInfo skillInfo = new SkillInfo();
      String skillComment = string.Empty;

      if (CSTransit.mTransitionID == TransitionID.composeEquipmentConfirm)
      {
        CSComposeEquipmentScreen composeEquipmentScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];
        if (composeEquipmentScreen.mEquipmentUserInfo != null && skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, composeEquipmentScreen.mEquipmentUserInfo.mSkillID) != null)
        {
          skillComment = skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, composeEquipmentScreen.mEquipmentUserInfo.mSkillID).mComment;
        }
        else
        {
          skillComment = "-----";
        }
      }
      else
      {
        CSEquipmentDetailModalScreen equipmentDetailModalScreen = (CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail];
        if (equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo != null && skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mSkillID) != null)
        {
          skillComment = skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mSkillID).mComment;
        }
        else
        {
          skillComment = "-----";
        }
      }

      CSTextGameObject.UpdateText(this.mGameObjectInfoDic[10201020], CSTextGameObject.ReplaceBreakCode(skillComment, true, 12));
    }

    /// <summary>
    /// 装備を更新する.
    /// </summary>
    public void UpdateEquipment()
    {

      string fileName = string.Empty;

      if (CSTransit.mTransitionID == TransitionID.composeEquipmentConfirm)
      {
        CSComposeEquipmentScreen composeEquipmentScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];
        // The weapon value indexes CSEquipment.mWeaponGameObjectFileNameList, so it must lie
        // within that list's range.
        fileName = CSEquipment.mWeaponGameObjectFileNameList[composeEquipmentScreen.mEquipmentUserInfo.mWeapon];
      }
      else
      {
        CSEquipmentDetailModalScreen equipmentDetailModalScreen = (CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail];
        fileName = CSEquipment.mWeaponGameObjectFileNameList[equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mWeapon];
      }

      CSAtlas.UpdateTexture(this.mGameObjectInfoDic[10201002], fileName);

    }

    /// <summary>
    /// 属性を更新する.
    /// </summary>
    public void UpdateAttributeIcon()
    {

      // Both screens are fetched whatever the transition, so both must be registered even though
      // only one supplies the attribute string.
      CSEquipmentDetailModalScreen equipmentDetailModalScreen = (CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail];
      CSComposeEquipmentScreen composeEquipmentScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];

      // Icon file names are taken from the coin header's icon objects, so the attribute icons here
      // use the same images as the header.
      CSSystemCoinsHeaderObject systemCoinsHeaderObject = ((CSSystemCoinsHeader)CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader]).mSystemCoinsHeaderSet.mSystemCoinsHeaderObject;

      //属性切り分け
      string[] attributeArray = new string[0];

      if (CSTransit.mTransitionID == TransitionID.composeEquipmentConfirm)
      {
        attributeArray = composeEquipmentScreen.mEquipmentUserInfo.mAttribute.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
      }
      else
      {
        attributeArray = equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mAttribute.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
      }

      int i, j;

      //属性用画像名
      Dictionary<AttributeType, string> attributeFileName = new Dictionary<AttributeType, string> { 
          {AttributeType.fi,systemCoinsHeaderObject.mGameObjectInfoDic[12002].mFileName},
          {AttributeType.wi,systemCoinsHeaderObject.mGameObjectInfoDic[12005].mFileName},
          {AttributeType.ea,systemCoinsHeaderObject.mGameObjectInfoDic[12004].mFileName},
          {AttributeType.wa,systemCoinsHeaderObject.mGameObjectInfoDic[12003].mFileName},
          {AttributeType.li,systemCoinsHeaderObject.mGameObjectInfoDic[12006].mFileName},
          {AttributeType.da,systemCoinsHeaderObject.mGameObjectInfoDic[12007].mFileName}
      };

      //属性リストが空の場合
      j = mAttributeObjectList.Capacity;
      // The six icon objects are created only on the first call, while the list is empty, and are
      // reused after that. Each is built from 10201015, parented under the detail modal's set
      // root, and placed to the right of 10201015 by its own width times its index; with width 40
      // the x offsets are 0, 40, 80, 120, 160 and 200.
      if (mAttributeObjectList.Count <= 0)
      {
        for (i = 0; i < j; i++)
        {
          mAttributeObjectList.Add(new CSObject(new List<int> { 10201015 }));
          mAttributeObjectList[i].CreateParentChildRelationship(equipmentDetailModalScreen.mEquipmentDetailSet.mGameObjectInfoList[0]);
          this.UpdatePosition(this.mAttributeObjectList[i].mGameObjectInfoList[0], new Vector3(this.mGameObjectInfoDic[10201015].mGameObject.transform.position.x + mAttributeObjectList[i].mGameObjectInfoList[0].mWidth * i, this.mGameObjectInfoDic[10201015].mGameObject.transform.position.y, this.mGameObjectInfoDic[10201015].mGameObject.transform.position.z));
        }
      }

      //属性の長さ
      int attributeLength = attributeArray.Length - 2;

      // The first and last split fields are not icons. For example, "x:fi:wa:y" splits into four
      // fields, giving an attribute length of 2: slots 0 and 1 show the fi and wa icons and slots
      // 2 to 5 are hidden.
      for (i = 0; i < j; i++)
      {
        if (i >= attributeLength)
        {
          CSGameObject.SetActive(this.mAttributeObjectList[i].mGameObjectInfoList[0].mGameObject, false);
        }
        else
        {
          // Enum.Parse throws on a name that AttributeType does not define; a defined name picks
          // the icon file from the header table.
          CSAtlas.UpdateTexture(this.mAttributeObjectList[i].mGameObjectInfoList[0], attributeFileName[(AttributeType)Enum.Parse(typeof(AttributeType), attributeArray[i + 1])]);
          CSGameObject.SetActive(this.mAttributeObjectList[i].mGameObjectInfoList[0].mGameObject, true);
        }
      }
    }

    /// <summary>
    /// カギボタンを更新する.
    /// </summary>
    public void UpdateLockButon()
    {
      //カナガイタイプオン
      CSGameObject.SetActive(this.mGameObjectInfoDic[10201021].mGameObject, false);
      //カナガイタイプオン
      CSGameObject.SetActive(this.mGameObjectInfoDic[10201022].mGameObject, false);
      //カナガイタイプオフ
      CSGameObject.SetActive(this.mGameObjectInfoDic[10201023].mGameObject, false);
    }

    /// <summary>
    /// OKボタンを更新する.
    /// </summary>
    public void UpdateOKButon()
    {
      //「合成」ボタン
      CSGameObject.SetActive(this.mGameObjectInfoDic[10201024].mGameObject, true);
      // Of the two buttons bound to close the dialog, only 10201024 is left visible.
      CSGameObject.SetActive(this.mGameObjectInfoDic[10201003].mGameObject, false);
    }
   
    /// <summary>
    /// ロックボタンタップアクション.
    /// </summary>
    /// <param name="gameObject">アイテムオブジェクト</param>
    private void LockButonTapActiton(GameObject gameObject)
    {

      // The lock flag is read from the detail modal's mEquipment, so locking acts on that
      // equipment even when the dialog shows the compose screen's equipment.
      CSEquipmentDetailModalScreen equipmentDetailModalScreen = (CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail];

      //ロック処理
      if (equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mLockFlag == 1)
      {
        // A flag of 1 becomes 0 and a flag of 0 becomes 1; any other value is left as it is.
        equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mLockFlag = 0;
      }
      else if (equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mLockFlag == 0)
      {
        equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mLockFlag = 1;
      }

      //カナガイ
      this.UpdateLockButon();

      //ロックが有効になっているの場合のみ処理を実施する
      if (equipmentDetailModalScreen.mEquipment.mEquipmentUserInfo.mLockFlag == 1)
      {
        // The tap is forwarded to the equipment object only when the toggle has just set the lock.
        equipmentDetailModalScreen.mEquipment.TapAction(gameObject);
      }

      //装備情報更新を書き出し
      EquipUserInfo equipUserInfoExport = new EquipUserInfo();
      // The whole of CSBaseParam.mEquipUserInfo is written out after every tap, unlocking
      // included.
      equipUserInfoExport.SaveEquipUserInfo(CSBaseParam.mEquipUserInfo, "DataFile/User/EquipUserInfo_txt.bytes");
    }

}
