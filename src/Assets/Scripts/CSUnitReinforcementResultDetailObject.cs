/*
 * Result object of the reinforcement screen. For six stats it writes the value before
 * reinforcement and the value after with its change, colours each figure, and sets mSuccessFlag
 * from how many stats rose. Old values come from the reinforcement detail object's
 * mOldUnitUserInfo and its mReinforcementDiffInfo. New values and current bonuses come from the
 * unit in the unit detail screen, with equipment added from mEquipInfo. The enter button forwards
 * to the result screen's close action.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CSUnitReinforcementResultDetailObject : CSObject
{
	public CSUnitReinforcementResultDetailObject(List<int> unitReinforcementResultDetailObjectID) : base(unitReinforcementResultDetailObjectID)
	{
		// The enter button goes through the result screen, so both close paths share one action.
		mGameObjectInfoDic[10113025].mTapAction = EnterButtonTapAction;
    }

	/// <summary>
	/// Equipment contribution, rebuilt on each status refresh from the unit detail screen's unit.
	/// </summary>
	public UnitUserInfo mEquipInfo { get; set; }
	
	/// <summary>
	/// 2 when all six stats rose, 1 when some rose and 0 when none did; the screen's MonoBehaviour
	/// reads it to pick a sound.
	/// </summary>
	public int mSuccessFlag { get; set; }
	
	public void UpdateStatusParameter()
	{
		UpdateStatusValue();
	}
	
	public void UpdateEquipmentInfo()
	{
		CSUnitDetailModalScreen unitDetail = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		mEquipInfo = new UnitUserInfo();
		EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
		equipBaseInfo.GetEquipInfo(CSBaseParam.mEquipBaseInfo, unitDetail.mUnitObject.mUnitUserInfo, mEquipInfo);
	}
	
	public void UpdateStatusValue()
	{
		CSUnitDetailModalScreen unitDetail = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnitReinforcementDetailObject unitReinforcementDetailObject = ((CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail]).mUnitReinforcementDetailSet.mUnitReinforcementDetailObject;
		
        // Must run first, because every total below adds mEquipInfo.
        UpdateEquipmentInfo();

		UnitReinforcementInfo unitReinforcementInfo = new UnitReinforcementInfo();
		// The table row chosen by GetCorrespondenceID gives one threshold per stat, keyed by the
		// after-value text objects.
		int correspondenceID = unitReinforcementInfo.GetCorrespondenceID(unitDetail.mUnitObject.mUnitUserInfo);

		Dictionary<int, int> afterStatusIdxDic = new Dictionary<int, int>
		{
			{10113009, CSBaseParam.mUnitReinforcementInfo[correspondenceID].mMHp},
			{10113012, CSBaseParam.mUnitReinforcementInfo[correspondenceID].mDef},
			{10113015, CSBaseParam.mUnitReinforcementInfo[correspondenceID].mStr},
			{10113018, CSBaseParam.mUnitReinforcementInfo[correspondenceID].mDex},
			{10113021, CSBaseParam.mUnitReinforcementInfo[correspondenceID].mSpd},
			{10113024, CSBaseParam.mUnitReinforcementInfo[correspondenceID].mLuc}
		};
		
		// The displayed total is base + reinforcement bonus + equipment; for example, HP base 100
		// with bonus 20 and equipment 15 shows "135▶".
		Dictionary<int, int> startStatusIdx = new Dictionary<int, int>
		{
			{10113008, unitReinforcementDetailObject.mOldUnitUserInfo.mHpBase + unitReinforcementDetailObject.mOldUnitUserInfo.mMHp + mEquipInfo.mMHp},
			{10113011, unitReinforcementDetailObject.mOldUnitUserInfo.mDefBase + unitReinforcementDetailObject.mOldUnitUserInfo.mDef + mEquipInfo.mDef},
			{10113014, unitReinforcementDetailObject.mOldUnitUserInfo.mStrBase + unitReinforcementDetailObject.mOldUnitUserInfo.mStr + mEquipInfo.mStr},
			{10113017, unitReinforcementDetailObject.mOldUnitUserInfo.mDexBase + unitReinforcementDetailObject.mOldUnitUserInfo.mDex + mEquipInfo.mDex},
			{10113020, unitReinforcementDetailObject.mOldUnitUserInfo.mSpdBase + unitReinforcementDetailObject.mOldUnitUserInfo.mSpd + mEquipInfo.mSpd},
			{10113023, unitReinforcementDetailObject.mOldUnitUserInfo.mLucBase + unitReinforcementDetailObject.mOldUnitUserInfo.mLuc + mEquipInfo.mLuc}
		};

		Dictionary<int, int> startDiffIniStatus = new Dictionary<int, int>
		{
			{10113008, unitReinforcementDetailObject.mOldUnitUserInfo.mMHp},
			{10113011, unitReinforcementDetailObject.mOldUnitUserInfo.mDef},
			{10113014, unitReinforcementDetailObject.mOldUnitUserInfo.mStr},
			{10113017, unitReinforcementDetailObject.mOldUnitUserInfo.mDex},
			{10113020, unitReinforcementDetailObject.mOldUnitUserInfo.mSpd},
			{10113023, unitReinforcementDetailObject.mOldUnitUserInfo.mLuc}
		};
		
		foreach(var statusWithPosition in startStatusIdx)
		{
			// Before-text keys are one less than after-text keys, so key + 1 finds the stat's
			// threshold. An old bonus at or above it turns the text blue; otherwise it is white.
			var correctionTextColor = ((startDiffIniStatus[statusWithPosition.Key] >= afterStatusIdxDic[statusWithPosition.Key + 1]) ? new Color(0f, 0f, 1f, 1f) : new Color(1f, 1f, 1f, 1f));
			CSTextGameObject.UpdateText(mGameObjectInfoDic[statusWithPosition.Key], statusWithPosition.Value.ToString() + "▶", new Vector3(mGameObjectInfoDic[statusWithPosition.Key].mGameObject.transform.position.x, mGameObjectInfoDic[statusWithPosition.Key].mGameObject.transform.position.y, mGameObjectInfoDic[statusWithPosition.Key].mGameObject.transform.position.z), mGameObjectInfoDic[statusWithPosition.Key].mGameObject.transform.lossyScale.x, mGameObjectInfoDic[statusWithPosition.Key].mTextAnchor, correctionTextColor);
		}
		
		bool factor = false;

		// Keys are the after-value text objects and values are the stat changes in
		// mReinforcementDiffInfo.
		Dictionary<int, int> diffAfterStatus = new Dictionary<int, int>
		{
			{10113009, unitReinforcementDetailObject.mReinforcementDiffInfo.mMHp},
			{10113012, unitReinforcementDetailObject.mReinforcementDiffInfo.mDef},
			{10113015, unitReinforcementDetailObject.mReinforcementDiffInfo.mStr},
			{10113018, unitReinforcementDetailObject.mReinforcementDiffInfo.mDex},
			{10113021, unitReinforcementDetailObject.mReinforcementDiffInfo.mSpd},
			{10113024, unitReinforcementDetailObject.mReinforcementDiffInfo.mLuc}
		};
		
		// The printed after-total adds base, current bonus and equipment.
		Dictionary<int, int> afterStatus = new Dictionary<int, int>
		{
			{10113009, unitDetail.mUnitObject.mUnitUserInfo.mHpBase + unitDetail.mUnitObject.mUnitUserInfo.mMHp + mEquipInfo.mMHp},
			{10113012, unitDetail.mUnitObject.mUnitUserInfo.mDefBase + unitDetail.mUnitObject.mUnitUserInfo.mDef + mEquipInfo.mDef},
			{10113015, unitDetail.mUnitObject.mUnitUserInfo.mStrBase + unitDetail.mUnitObject.mUnitUserInfo.mStr + mEquipInfo.mStr},
			{10113018, unitDetail.mUnitObject.mUnitUserInfo.mDexBase + unitDetail.mUnitObject.mUnitUserInfo.mDex + mEquipInfo.mDex},
			{10113021, unitDetail.mUnitObject.mUnitUserInfo.mSpdBase + unitDetail.mUnitObject.mUnitUserInfo.mSpd + mEquipInfo.mSpd},
			{10113024, unitDetail.mUnitObject.mUnitUserInfo.mLucBase + unitDetail.mUnitObject.mUnitUserInfo.mLuc + mEquipInfo.mLuc}
		};
		
		// Holds the current unit's reinforcement bonus alone, without base or equipment, for
		// comparison with the threshold.
		Dictionary<int, int> beforeStatus = new Dictionary<int, int>
		{
			{10113009, unitDetail.mUnitObject.mUnitUserInfo.mMHp},
			{10113012, unitDetail.mUnitObject.mUnitUserInfo.mDef},
			{10113015, unitDetail.mUnitObject.mUnitUserInfo.mStr},
			{10113018, unitDetail.mUnitObject.mUnitUserInfo.mDex},
			{10113021, unitDetail.mUnitObject.mUnitUserInfo.mSpd},
			{10113024, unitDetail.mUnitObject.mUnitUserInfo.mLuc}
		};
		
		int count = 0;
		// Each stat's change picks the format. A positive change shows "total(+n)" in green, or in
		// blue once the current bonus reaches the threshold, and counts as a rise. A negative
		// change shows "total(n)" in red. Zero shows "total( 0)" in white or blue.
		foreach(var reinforcementInfo in diffAfterStatus)
		{
			Color textColor;
			String displayText;
			if(reinforcementInfo.Value > 0)
			{
				textColor = ((beforeStatus[reinforcementInfo.Key] >= afterStatusIdxDic[reinforcementInfo.Key]) ? new Color(0f, 0f, 1f, 1f) : new Color(0f, 1f, 0f, 1f));
				displayText = afterStatus[reinforcementInfo.Key].ToString() + "(+" + reinforcementInfo.Value.ToString() + ")";
				factor = true;
				count++;
			}
			else if(reinforcementInfo.Value < 0)
			{
				textColor = new Color(1f, 0f, 0f, 1f);
				displayText = afterStatus[reinforcementInfo.Key].ToString() + "(" + reinforcementInfo.Value.ToString() + ")";
			}
			else
			{
				textColor = ((beforeStatus[reinforcementInfo.Key] >= afterStatusIdxDic[reinforcementInfo.Key]) ? new Color(0f, 0f, 1f, 1f) : new Color(1f, 1f, 1f, 1f));
				displayText = afterStatus[reinforcementInfo.Key].ToString() + "( " + reinforcementInfo.Value.ToString() + ")";
			}
			CSTextGameObject.UpdateText(mGameObjectInfoDic[reinforcementInfo.Key], displayText, new Vector3(mGameObjectInfoDic[reinforcementInfo.Key].mGameObject.transform.position.x, mGameObjectInfoDic[reinforcementInfo.Key].mGameObject.transform.position.y, mGameObjectInfoDic[reinforcementInfo.Key].mGameObject.transform.position.z), mGameObjectInfoDic[reinforcementInfo.Key].mGameObject.transform.lossyScale.x, mGameObjectInfoDic[reinforcementInfo.Key].mTextAnchor, textColor);
		}

		// With six stats, six rises give 2, three rises give 1, and none gives 0.
		mSuccessFlag = 0;
		if(count >= diffAfterStatus.Count)
		{
			mSuccessFlag = 2;
		}
		else if(count > 0)
		{
			mSuccessFlag = 1;
		}
		else
		{
			mSuccessFlag = 0;
		}

		// Exactly one of the two objects shows: 10113026 if any stat rose, 10113027 otherwise.
		CSGameObject.SetActive(mGameObjectInfoDic[10113026].mGameObject, factor);
		CSGameObject.SetActive(mGameObjectInfoDic[10113027].mGameObject, !factor);
		
	}

	private void EnterButtonTapAction(GameObject gameObject)
	{
		CSUnitReinforcementResultDetailModalScreen unitReinforcementResultDetail = (CSUnitReinforcementResultDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementResultDetail];
		unitReinforcementResultDetail.CloseButonTapActiton(gameObject);
	}
}
