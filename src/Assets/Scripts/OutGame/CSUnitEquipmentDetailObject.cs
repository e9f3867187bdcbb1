/*
 * Drives the status panel of the equipment detail screen. It shows the unit's current totals, a
 * before-and-after preview for the selected equipment change, skill names for four equipment
 * slots, and the remove, exchange and page buttons. All unit data comes from the unit detail
 * screen's mUnitObject. The selection comes from the two static dictionaries on
 * CSUnitEquipmentDetailModalScreen. The remove and exchange actions change equipment through
 * EquipUserInfo, save both user data files, return to the unit detail screen and then refresh the
 * unit's max HP.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitEquipmentDetailObject : CSObject {
    /// <summary>
    /// Rebuilt by UpdateEquipmentInfo on every UpdateStatusValue call; holds the equipment totals
    /// that are added to the unit's stats.
    /// </summary>
    public UnitUserInfo mEquipInfo { get; set; }

    /// <summary>
    /// Holds the stat changes the current selection would make. It is rebuilt on every
    /// UpdateStatusValue call and feeds the preview column.
    /// </summary>
    public UnitUserInfo mEquipDiffInfo;

    /// <summary>
    /// Binds the remove, exchange, previous and next taps; all four IDs must exist in
    /// mGameObjectInfoDic or the indexer throws.
    /// </summary>
    public CSUnitEquipmentDetailObject(List<int> unitEquipmentDetailObjectID):base(unitEquipmentDetailObjectID){
        mGameObjectInfoDic[10102044].mTapAction = UnitEquipmentDetailRemoveTapAction;
        mGameObjectInfoDic[10102045].mTapAction = UnitEquipmentDetailExchangeTapAction;

        mGameObjectInfoDic[10102042].mTapAction = UnitEquipmentDetailPrevButtonTapAction;
        mGameObjectInfoDic[10102043].mTapAction = UnitEquipmentDetailNextButtonTapAction;
    }

    public void UpdateParameter(){
        UpdateButtonParameter();
    }

    /// <summary>
    /// Sets button visibility from the two selection counts. Count pairs not matched below, such as
    /// one item in mSelectingEquipmentObjercts and none in the other, leave both buttons as they
    /// were.
    /// </summary>
    public void UpdateButtonParameter(){
		if((CSUnitEquipmentDetailModalScreen.mSelectingEquipmentObjercts.Count <= 0) && (CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Count <= 0)){
			CSGameObject.SetActive(mGameObjectInfoDic[10102044].mGameObject, false);
			CSGameObject.SetActive(mGameObjectInfoDic[10102045].mGameObject, false);
		}
		// A single pick on the negative-mEUID side shows the remove button only when its mEquipID
		// is above zero.
		if((CSUnitEquipmentDetailModalScreen.mSelectingEquipmentObjercts.Count <= 0) && (CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Count == 1)){
			foreach(EquipUserInfo value in CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Values){
				if(value.mEquipID > 0){
					CSGameObject.SetActive(mGameObjectInfoDic[10102044].mGameObject, true);
					CSGameObject.SetActive(mGameObjectInfoDic[10102045].mGameObject, false);
				}else{
					CSGameObject.SetActive(mGameObjectInfoDic[10102044].mGameObject, false);
					CSGameObject.SetActive(mGameObjectInfoDic[10102045].mGameObject, false);
				}
			}
		}
		// One pick on each side shows the exchange button and hides the remove button.
		if((CSUnitEquipmentDetailModalScreen.mSelectingEquipmentObjercts.Count == 1) && (CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Count == 1)){
			CSGameObject.SetActive(mGameObjectInfoDic[10102044].mGameObject, false);
			CSGameObject.SetActive(mGameObjectInfoDic[10102045].mGameObject, true);
		}
    }

    /// <summary>
    /// Updates the numbers first, then the four skill names.
    /// </summary>
    public void UpdateStatusParameter(){
        UpdateStatusValue();

        UpdateSkillName01();
        UpdateSkillName02();
        UpdateSkillName03();
        UpdateSkillName04();
    }

    /// <summary>
    /// GetEquipInfo fills a new UnitUserInfo, so no value from an earlier call carries over.
    /// </summary>
    public void UpdateEquipmentInfo(){
        CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        mEquipInfo = new UnitUserInfo();
        EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
        equipBaseInfo.GetEquipInfo(CSBaseParam.mEquipBaseInfo, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo, mEquipInfo);
    }

    /// <summary>
    /// Shows the skill of the first equipment slot; UpdateSkillName02 to 04 repeat this for mEquip2
    /// to mEquip4, each with its own label.
    /// </summary>
    public void UpdateSkillName01(){
        CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        SkillInfo skillInfo = new SkillInfo();
        string skillName;
        EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
		EquipBaseInfo equip1Info
	        = equipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip1);

        // Falls back to "-----" when the slot has no base info or its skill ID has no entry.
        if(equip1Info != null && skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equip1Info.mSkillID) != null){
            skillName = skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equip1Info.mSkillID).mName;
        }else{
            skillName = "-----";
        }

        // Names longer than 15 characters keep the first 14 and add "...", so a 16-character name
        // shows as 17 characters. A 15-character name is shown whole.
        if(skillName != null && skillName.Length > 15){
            skillName = skillName.Substring(0, 14) + "...";
        }
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10102007], skillName);
    }

    public void UpdateSkillName02(){
        CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        SkillInfo skillInfo = new SkillInfo();
        string skillName;
        EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
		EquipBaseInfo equip2Info
	        = equipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip2);

        if(equip2Info != null && skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equip2Info.mSkillID) != null){
            skillName = skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equip2Info.mSkillID).mName;
        }else{
            skillName = "-----";
        }

        if(skillName != null && skillName.Length > 15){
            skillName = skillName.Substring(0, 14) + "...";
        }

        CSTextGameObject.UpdateText(mGameObjectInfoDic[10102008], skillName);
    }

    public void UpdateSkillName03(){
        CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        SkillInfo skillInfo = new SkillInfo();
        string skillName;
        EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
		EquipBaseInfo equip3Info
	        = equipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip3);

        if(equip3Info != null && skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equip3Info.mSkillID) != null){
            skillName = skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equip3Info.mSkillID).mName;
        }else{
            skillName = "-----";
        }

        if(skillName != null && skillName.Length > 15){
            skillName = skillName.Substring(0, 14) + "...";
        }
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10102009], skillName);
    }

    public void UpdateSkillName04(){
        CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        SkillInfo skillInfo = new SkillInfo();
        string skillName;
        EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
		EquipBaseInfo equip4Info
	        = equipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip4);

        if(equip4Info != null && skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equip4Info.mSkillID) != null){
            skillName = skillInfo.GetSkillInfo(CSBaseParam.mSkillInfo, equip4Info.mSkillID).mName;
        }else{
            skillName = "-----";
        }

        if(skillName != null && skillName.Length > 15){
            skillName = skillName.Substring(0, 14) + "...";
        }
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10102010], skillName);
    }

    /// <summary>
    /// Fills two columns. The first shows current totals with a trailing arrow. The second shows
    /// the value after the change and the change itself, colored by its sign.
    /// </summary>
    public void UpdateStatusValue(){
        CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        //Equipment
        UpdateEquipmentInfo();

        // Each total adds the base stat, the unit's own value and the equipment total; for
        // example, 100 + 20 + 15 shows as "135▶".
        Dictionary<int, int> unitStatusDic = new Dictionary<int, int>(){
            {10102014, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mHpBase    + cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mMHp    + mEquipInfo.mMHp    },
            {10102020, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mDefBase   + cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mDef   + mEquipInfo.mDef   },
            {10102017, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mStrBase   + cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mStr   + mEquipInfo.mStr   },                            
            {10102023, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mDexBase   + cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mDex   + mEquipInfo.mDex   },                            
            {10102026, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mSpdBase   + cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mSpd   + mEquipInfo.mSpd   },                            
            {10102029, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mLucBase   + cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mLuc   + mEquipInfo.mLuc   },
        };

        foreach (KeyValuePair<int, int> pair in unitStatusDic) {
            CSTextGameObject.UpdateText(mGameObjectInfoDic[pair.Key], pair.Value.ToString() + "▶");
        }

		// GetEquipDiffInfo writes the change, worked out from the unit's data, into a fresh
		// UnitUserInfo.
		mEquipDiffInfo = new UnitUserInfo();
		EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
		equipBaseInfo.GetEquipDiffInfo(CSBaseParam.mEquipBaseInfo, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo, mEquipDiffInfo);

        Dictionary<int, int> equipStatusDic = new Dictionary<int, int>(){
            {10102015, mEquipDiffInfo.mMHp},
            {10102018, mEquipDiffInfo.mStr},
            {10102021, mEquipDiffInfo.mDef},
            {10102024, mEquipDiffInfo.mDex},
            {10102027, mEquipDiffInfo.mSpd},
            {10102030, mEquipDiffInfo.mLuc},
        };

        // The keys are the preview label IDs, the same as in equipStatusDic, so each current total
        // is paired with its change by label.
        Dictionary<int, int> afterStatusDic = new Dictionary<int, int>(){
            {10102015, unitStatusDic[10102014] + mEquipDiffInfo.mMHp},
            {10102021, unitStatusDic[10102020] + mEquipDiffInfo.mDef},
            {10102018, unitStatusDic[10102017] + mEquipDiffInfo.mStr},
            {10102024, unitStatusDic[10102023] + mEquipDiffInfo.mDex},
            {10102027, unitStatusDic[10102026] + mEquipDiffInfo.mSpd},
            {10102030, unitStatusDic[10102029] + mEquipDiffInfo.mLuc},
        };

        foreach(KeyValuePair<int, int> pair in equipStatusDic){
			Color color;
            string s;

            // A positive change is green with "+", a negative one red, and zero white with a
            // space. For example, a total of 40 with a change of -3 gives "37(-3)", and a change
            // of 0 gives "40( 0)".
            if (pair.Value > 0) {
                color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                s = afterStatusDic[pair.Key].ToString() + "(+"+ pair.Value.ToString() + ")";
            }else if(pair.Value < 0) {
                color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                s = afterStatusDic[pair.Key].ToString()+ "("+ pair.Value.ToString() + ")";
			}else {
				color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                s = afterStatusDic[pair.Key].ToString()+ "( "+ pair.Value.ToString() + ")";
			}
                // This overload is given the label's current world position, x lossy scale and
                // anchor along with the color.
                CSTextGameObject.UpdateText(mGameObjectInfoDic[pair.Key], s, new Vector3(mGameObjectInfoDic[pair.Key].mGameObject.transform.position.x, mGameObjectInfoDic[pair.Key].mGameObject.transform.position.y, mGameObjectInfoDic[pair.Key].mGameObject.transform.position.z), mGameObjectInfoDic[pair.Key].mGameObject.transform.lossyScale.x, mGameObjectInfoDic[pair.Key].mTextAnchor, color);
        }
    }

    /// <summary>
    /// The nested loops run at most once, since EquipmentTapAction keeps each dictionary to one
    /// entry. If either dictionary is empty, SetEquip is not called, but the files are still saved.
    /// </summary>
    public void UnitEquipmentDetailExchangeTapAction(GameObject gameObject){

		CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        CSUnitEquipmentDetailModalScreen cSUnitEquipmentDetailModalScreen = (CSUnitEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitEquipmentDetail];


        foreach(EquipUserInfo equipingObject in CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Values){
            foreach(EquipUserInfo equipObject in CSUnitEquipmentDetailModalScreen.mSelectingEquipmentObjercts.Values){
                // The second ID is Abs(mEUID + 1000) of the negative-side pick; for example, -1002
                // gives Abs(-2) = 2.
                equipObject.SetEquip(CSBaseParam.mEquipBaseInfo, CSBaseParam.mEquipUserInfo, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo, equipObject.mEUID, Mathf.Abs(equipingObject.mEUID + 1000));
            }
        }



        UnitUserInfo unitUserInfo = new UnitUserInfo();
        // Both tables are written back after the change, the unit table first.
        unitUserInfo.SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
        EquipUserInfo equipUserInfo = new EquipUserInfo();
        equipUserInfo.SaveEquipUserInfo(CSBaseParam.mEquipUserInfo, "DataFile/User/EquipUserInfo_txt.bytes");

        // Max HP is refreshed after moving back to the unit detail screen.
        CSTransit.ViewUnitDetailModalScreen(TransitionID.unitEquipmentDetail);
        cSUnitDetailModalScreen.mUnitObject.UpdateMaxHPValue();
	}

	/// <summary>
	/// Calls RemoveEquip for each negative-side pick with mEUID + 1000 and no Abs, so -1002 passes
	/// -2. It then saves and returns in the same order as exchange.
	/// </summary>
	public void UnitEquipmentDetailRemoveTapAction(GameObject gameObject){
		CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

		foreach(EquipUserInfo equipingObject in CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Values){
			equipingObject.RemoveEquip(CSBaseParam.mEquipBaseInfo, CSBaseParam.mEquipUserInfo, cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo, equipingObject.mEUID + 1000);
		}
		UnitUserInfo unitUserInfo = new UnitUserInfo();
		unitUserInfo.SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
		EquipUserInfo equipUserInfo = new EquipUserInfo();
		equipUserInfo.SaveEquipUserInfo(CSBaseParam.mEquipUserInfo, "DataFile/User/EquipUserInfo_txt.bytes");

		CSTransit.ViewUnitDetailModalScreen(TransitionID.unitEquipmentDetail);
		cSUnitDetailModalScreen.mUnitObject.UpdateMaxHPValue();
	}

    /// <summary>
    /// The page count is mMainInfoList.Count / 6 + 1 with integer division, and Mathf.Repeat wraps
    /// the index. With 13 entries there are 3 pages, and next from page 2 goes to 0.
    /// </summary>
    public void UnitEquipmentDetailNextButtonTapAction(GameObject gameObject){
        CSUnitEquipmentDetailModalScreen cSUnitEquipmentDetailModalScreen = (CSUnitEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitEquipmentDetail];

        cSUnitEquipmentDetailModalScreen.mUnitEquipmentDetailSet.mPageIndex = (int)Mathf.Repeat(cSUnitEquipmentDetailModalScreen.mUnitEquipmentDetailSet.mPageIndex + 1, cSUnitEquipmentDetailModalScreen.mUnitEquipmentDetailSet.mMainInfoList.Count/6 + 1);
        cSUnitEquipmentDetailModalScreen.mUnitEquipmentDetailSet.UpdateEquipmentParameter();
    }

    /// <summary>
    /// Going back wraps the same way: from page 0 with 3 pages, -1 becomes 2.
    /// </summary>
    public void UnitEquipmentDetailPrevButtonTapAction(GameObject gameObject){
        CSUnitEquipmentDetailModalScreen cSUnitEquipmentDetailModalScreen = (CSUnitEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitEquipmentDetail];

        cSUnitEquipmentDetailModalScreen.mUnitEquipmentDetailSet.mPageIndex = (int)Mathf.Repeat(cSUnitEquipmentDetailModalScreen.mUnitEquipmentDetailSet.mPageIndex - 1, cSUnitEquipmentDetailModalScreen.mUnitEquipmentDetailSet.mMainInfoList.Count/6 + 1);
        cSUnitEquipmentDetailModalScreen.mUnitEquipmentDetailSet.UpdateEquipmentParameter();
    }
}
