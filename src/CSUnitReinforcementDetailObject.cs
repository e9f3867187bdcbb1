/*
 * Drives the unit strengthening panel, where up to four material units are picked to be merged
 * into the unit shown on the unit detail screen. Each tap on a unit goes through UnitTapAction and
 * UpdateTeamList, which add or remove a UUID in mTeamInfo, pack the four slots and refresh the
 * preview through UpdateStatusValue and the button visibility updates. UpdateStatusValue totals
 * the stat gains in each material's compose string and shows the resulting value, gain and cap
 * state for every stat. EnterButtonTapAction only opens a message box, while
 * EnterButtonTapActionCallback rolls a random multiplier for each gain, caps the stats, deletes
 * the materials, saves the user data and opens the result screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class CSUnitReinforcementDetailObject : CSObject
{
    /// <summary>
    /// Four material slots read by index 0 to 3; a UUID of 0 or less means an empty slot, and
    /// NonSpace keeps the filled slots packed at the front.
    /// </summary>
    public TeamInfo mTeamInfo = new TeamInfo();
    /// <summary>
    /// 装備情報
    /// </summary>
    public UnitUserInfo mEquipInfo
    {
        // Equipment bonus for the unit on the unit detail screen, rebuilt from scratch by each
        // UpdateEquipmentInfo call.
        get;
        set;
    }
    /// <summary>
    /// 合算する情報
    /// </summary>
    public UnitUserInfo mReinforcementDiffInfo
    {
        // Holds the summed gains of the materials during the preview; EnterButtonTapActionCallback
        // replaces these with the rolled and capped gains that were actually applied.
        get;
        set;
    }
    /// <summary>
    /// ユニット強化前のUnitUserInfo
    /// </summary>
    public UnitUserInfo mOldUnitUserInfo
    {
        // Filled only by EnterButtonTapActionCallback, before the unit's stats are overwritten.
        get;
        set;
    }
    /// <summary>
    /// 選択中のチーム一覧のインデックス
    /// </summary>
    public int mSelectedTeamIndex
    {
        // Slot in mTeamInfo picked for removal, or -1 when none is picked.
        get;
        set;
    }
    /// <summary>
    /// 選択中のユニットのUUID
    /// </summary>
    public int mSelectedUUID
    {
        // UUID of a unit picked for adding, or -1 when none is picked.
        get;
        set;
    }

    public CSUnitReinforcementDetailObject(List<int> unitReinforcementDetailObjectID)
        : base(unitReinforcementDetailObjectID)
    {
        // These three IDs must match the keys set up by the base constructor, or the indexer
        // throws KeyNotFoundException.
        mGameObjectInfoDic[10103030].mTapAction = EnterButtonTapAction;
        mGameObjectInfoDic[10103028].mTapAction = UnitReinforcementDetailPrevButtonTapAction;
        mGameObjectInfoDic[10103029].mTapAction = UnitReinforcementDetailNextButtonTapAction;
        // Start with nothing picked so that the first tap is read as a fresh pick.
        mSelectedTeamIndex = -1;
        mSelectedUUID = -1;
        // Both set-up calls reach into the "strengthen4" general effect, so it must already be
        // loaded when this object is built.
        this.InitUnitReinforcementCamera();
        this.InitUnitReinforcementButton();
    }
    /// <summary>
    /// ステータス値の表示を更新する
    /// </summary>
    public void UpdateStatusParameter()
    {
        CSUnitReinforcementDetailModalScreen unitReinforcementDetailModalScreen = (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
        // Calls UpdateStatusValue on the detail object registered in the modal screen's detail
        // set, not on this instance directly.
        unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mUnitReinforcementDetailObject.UpdateStatusValue();
        this.UpdateEnterButton();
        this.UpdateArrowButton();
    }
    /// <summary>
    /// 装備の情報更新
    /// </summary>
    public void UpdateEquipmentInfo()
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        mEquipInfo = new UnitUserInfo();
        EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
        // Fills mEquipInfo, which UpdateStatusValue adds into the shown effective value of each
        // stat.
        equipBaseInfo.GetEquipInfo(CSBaseParam.mEquipBaseInfo, unitDetailModalScreen.mUnitObject.mUnitUserInfo, mEquipInfo);
    }
    /// <summary>
    /// 強化のEnterボタンの表示を更新する
    /// </summary>
    public void UpdateEnterButton()
    {
        CSUnitReinforcementDetailModalScreen unitReinforcementDetailModalScreen = (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
        bool bDisplayEnterButton = false;
        // The button shows as soon as one selecting entry has a UUID above 0, and stays hidden
        // when the list is empty.
        foreach (var selectingUnit in unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mSelectingUnitUserInfoList)
        {
            if (selectingUnit.mUUID > 0)
            {
                bDisplayEnterButton = true;
                break;
            }
        }
        CSGameObject.SetActive(mGameObjectInfoDic[10103030].mGameObject, bDisplayEnterButton);
    }
    /// <summary>
    /// 一覧送りのボタンの表示を更新する
    /// </summary>
    public void UpdateArrowButton()
    {
        CSUnitReinforcementDetailModalScreen unitReinforcementDetailModalScreen = (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
        bool bDisplayArrowButton = true;
        // One page shows four units, so four or fewer entries need no paging arrows.
        if (unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mMainInfoList.Count <= 4)
        {
            bDisplayArrowButton = false;
        }
        // While object 10199019 on the modal screen is active, both arrows stay hidden whatever
        // the list size.
        if (CSGameObject.ActiveSelf(unitReinforcementDetailModalScreen.mGameObjectInfoDic[10199019].mGameObject))
        {
            bDisplayArrowButton = false;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[10103028].mGameObject, bDisplayArrowButton);
        CSGameObject.SetActive(mGameObjectInfoDic[10103029].mGameObject, bDisplayArrowButton);
    }
    /// <summary>
    /// チーム一覧を更新する
    /// </summary>
    public void UpdateTeamList()
    {
        CSUnitReinforcementDetailModalScreen unitReinforcementDetailModalScreen = (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
        // Adding takes priority: a new pick goes into the last slot only while that slot is empty,
        // and NonSpace then moves it up behind the filled slots. When all four slots are full and
        // the tapped unit is not in the list, neither branch runs, so nothing changes and
        // mSelectedUUID stays set.
        if (mTeamInfo.mUUIDList[3] <= 0 && mSelectedUUID > 0)
        {
            mTeamInfo.mUUIDList[3] = mSelectedUUID;
            this.NonSpace();
            unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.UpdateSelectingUnitUserInfoParameter();
            unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.UpdateUnitUserInfoParameter();
            // Both picks are reset before the display refresh, so the next tap is read as a fresh
            // pick.
            mSelectedTeamIndex = -1;
            mSelectedUUID = -1;
            this.UpdateStatusParameter();
        }
        else if (mSelectedTeamIndex >= 0)
        {
            // Clearing the slot leaves a hole, which NonSpace closes, for example {5,7,9,0} with
            // index 1 cleared becomes {5,9,0,0}.
            mTeamInfo.mUUIDList[mSelectedTeamIndex] = 0;
            this.NonSpace();
            unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.UpdateSelectingUnitUserInfoParameter();
            unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.UpdateUnitUserInfoParameter();
            mSelectedTeamIndex = -1;
            mSelectedUUID = -1;
            this.UpdateStatusParameter();

        }
    }
    /// <summary>
    /// チーム一覧にスペースが空いていないようにする
    /// </summary>
    private void NonSpace()
    {
        // Works on a copy, because the slots are zeroed before the values are written back. Only
        // the first four entries are read and written, so mUUIDList must hold at least four.
        List<int> tmpUUIDList = new List<int>(mTeamInfo.mUUIDList);
        for (int i = 0, listCount = 4; i < listCount; i++)
        {
            mTeamInfo.mUUIDList[i] = 0;
        }
        // uuidIndex only moves on for filled slots, which keeps their order, for example {0,8,0,3}
        // becomes {8,3,0,0}.
        for (int i = 0, listCount = 4, uuidIndex = 0; i < listCount; i++)
        {
            if (tmpUUIDList[i] > 0)
            {
                mTeamInfo.mUUIDList[uuidIndex] = tmpUUIDList[i];
                uuidIndex++;
            }
        }
    }
    /// <summary>
    /// ステータス値の更新
    /// </summary>
    public void UpdateStatusValue()
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        this.UpdateEquipmentInfo();
        UnitReinforcementInfo unitReinforcementInfo = new UnitReinforcementInfo();
        // The index returned here selects the row of per-stat caps in
        // CSBaseParam.mUnitReinforcementInfo for this unit.
        int iIndex = unitReinforcementInfo.GetCorrespondenceID(unitDetailModalScreen.mUnitObject.mUnitUserInfo);
        Dictionary<int, int> MaxParamDic = new Dictionary<int, int>
        {
            {10103009, CSBaseParam.mUnitReinforcementInfo[iIndex].mMHp},
            {10103012, CSBaseParam.mUnitReinforcementInfo[iIndex].mDef},
            {10103015, CSBaseParam.mUnitReinforcementInfo[iIndex].mStr},
            {10103018, CSBaseParam.mUnitReinforcementInfo[iIndex].mDex},
            {10103021, CSBaseParam.mUnitReinforcementInfo[iIndex].mSpd},
            {10103024, CSBaseParam.mUnitReinforcementInfo[iIndex].mLuc}
        };
        // Effective value is base + current stat + equipment, for example 50 + 20 + 5 shows as
        // "75▶".
        Dictionary<int, int> effectiveParamDic = new Dictionary<int, int>
        {
            {10103008, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mHpBase+unitDetailModalScreen.mUnitObject.mUnitUserInfo.mMHp+mEquipInfo.mMHp},
            {10103011, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mDefBase+unitDetailModalScreen.mUnitObject.mUnitUserInfo.mDef+mEquipInfo.mDef},
            {10103014, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mStrBase+unitDetailModalScreen.mUnitObject.mUnitUserInfo.mStr+mEquipInfo.mStr},
            {10103017, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mDexBase+unitDetailModalScreen.mUnitObject.mUnitUserInfo.mDex+mEquipInfo.mDex},
            {10103020, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mSpdBase+unitDetailModalScreen.mUnitObject.mUnitUserInfo.mSpd+mEquipInfo.mSpd},
            {10103023, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mLucBase+unitDetailModalScreen.mUnitObject.mUnitUserInfo.mLuc+mEquipInfo.mLuc}
        };
        Dictionary<int, int> currentParamDic = new Dictionary<int, int>
        {
            {10103008, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mMHp},
            {10103011, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mDef},
            {10103014, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mStr},
            {10103017, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mDex},
            {10103020, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mSpd},
            {10103023, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mLuc}
        };
        foreach (KeyValuePair<int, int> pair in effectiveParamDic)
        {
            Color fontColor;
            // A stat already at or above its cap turns its effective value label blue, and any
            // other stat shows white.
            if (currentParamDic[pair.Key] >= MaxParamDic[pair.Key + 1])
            {
                fontColor = new Color(0, 0, 1, 1);
            }
            else
            {
                fontColor = new Color(1, 1, 1, 1);
            }
            CSTextGameObject.UpdateText(mGameObjectInfoDic[pair.Key],
                pair.Value.ToString() + "▶",
                new Vector3(mGameObjectInfoDic[pair.Key].mGameObject.transform.position.x,
                    mGameObjectInfoDic[pair.Key].mGameObject.transform.position.y,
                    mGameObjectInfoDic[pair.Key].mGameObject.transform.position.z),
                mGameObjectInfoDic[pair.Key].mGameObject.transform.lossyScale.x,
                mGameObjectInfoDic[pair.Key].mTextAnchor, fontColor);
        }
        // Started at zero so that an empty team, with every slot 0 or less, gives a zero gain for
        // every stat.
        mReinforcementDiffInfo = new UnitUserInfo();
        mReinforcementDiffInfo.mMHp = 0;
        mReinforcementDiffInfo.mDef = 0;
        mReinforcementDiffInfo.mStr = 0;
        mReinforcementDiffInfo.mDex = 0;
        mReinforcementDiffInfo.mSpd = 0;
        mReinforcementDiffInfo.mLuc = 0;
        foreach (int UUID in mTeamInfo.mUUIDList)
        {
            if (UUID <= 0)
            {
                continue;
            }
            var unit = new UnitUserInfo();
            unit = unit.GetUnitInfo(CSBaseParam.mUnitUserInfo, UUID);
            // A compose string is expected to hold six colon-separated integers in the order HP,
            // Def, Str, Dex, Spd and Luc, with spaces and carriage returns removed first. Fewer
            // than six parts throws IndexOutOfRangeException, and a part that is not a number
            // throws FormatException.
            string[] spliter = unit.mCompose.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
            mReinforcementDiffInfo.mMHp += int.Parse(spliter[0]);
            mReinforcementDiffInfo.mDef += int.Parse(spliter[1]);
            mReinforcementDiffInfo.mStr += int.Parse(spliter[2]);
            mReinforcementDiffInfo.mDex += int.Parse(spliter[3]);
            mReinforcementDiffInfo.mSpd += int.Parse(spliter[4]);
            mReinforcementDiffInfo.mLuc += int.Parse(spliter[5]);
        }
        Dictionary<int, int> reinforcementDic = new Dictionary<int, int>
        {
            {10103009, mReinforcementDiffInfo.mMHp},
            {10103012, mReinforcementDiffInfo.mDef},
            {10103015, mReinforcementDiffInfo.mStr},
            {10103018, mReinforcementDiffInfo.mDex},
            {10103021, mReinforcementDiffInfo.mSpd},
            {10103024, mReinforcementDiffInfo.mLuc}
        };
        // Preview value before any capping: effective value plus the summed gain, which the
        // branches below correct when the cap is reached.
        Dictionary<int, int> reinforcementedParamDic = new Dictionary<int, int>
        {
            {10103009, effectiveParamDic[10103008] + mReinforcementDiffInfo.mMHp},
            {10103012, effectiveParamDic[10103011] + mReinforcementDiffInfo.mDef},
            {10103015, effectiveParamDic[10103014] + mReinforcementDiffInfo.mStr},
            {10103018, effectiveParamDic[10103017] + mReinforcementDiffInfo.mDex},
            {10103021, effectiveParamDic[10103020] + mReinforcementDiffInfo.mSpd},
            {10103024, effectiveParamDic[10103023] + mReinforcementDiffInfo.mLuc}
        };
        Dictionary<int, int> realParamDic = new Dictionary<int, int>
        {
            {10103009, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mMHp},
            {10103012, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mDef},
            {10103015, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mStr},
            {10103018, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mDex},
            {10103021, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mSpd},
            {10103024, unitDetailModalScreen.mUnitObject.mUnitUserInfo.mLuc}
        };
        foreach (KeyValuePair<int, int> pair in reinforcementDic)
        {
            Color fontColor;
            string text;
            // Four display cases per stat: a positive gain that reaches the cap (blue), a positive
            // gain below the cap (green), a negative gain (red), and a zero gain, which is blue at
            // the cap and white below it.
            if (pair.Value > 0)
            {
                // For example, with current 90, cap 100 and gain 20, 110 reaches the cap, so only
                // the headroom counts.
                if (realParamDic[pair.Key] + pair.Value >= MaxParamDic[pair.Key])
                {
                    fontColor = new Color(0, 0, 1, 1);
                    int reinforcementedParam;
                    if (realParamDic[pair.Key] >= MaxParamDic[pair.Key])
                    {
                        reinforcementedParam = 0;
                    }
                    else
                    {
                        // Since current + gain is at least the cap here, the clamp always returns
                        // the headroom, cap − current: Clamp(110, 0, 10) gives 10.
                        reinforcementedParam = Mathf.Clamp(realParamDic[pair.Key] + pair.Value, 0, MaxParamDic[pair.Key] - realParamDic[pair.Key]);
                    }
                    // reinforcementedParamDic minus the gain gives back the effective value, so
                    // the text is effective + headroom; in the example it shows effective + 10 and
                    // "(+10)", while a stat already at the cap shows its effective value and "(
                    // 0)".
                    if (reinforcementedParam == 0)
                    {
                        text = (reinforcementedParamDic[pair.Key] - pair.Value + reinforcementedParam).ToString() + "( " + reinforcementedParam.ToString() + ")";
                    }
                    else
                    {
                        text = (reinforcementedParamDic[pair.Key] - pair.Value + reinforcementedParam).ToString() + "(+" + reinforcementedParam.ToString() + ")";
                    }
                }
                else
                {
                    fontColor = new Color(0, 1, 0, 1);
                    // Below the cap the whole gain is shown, for example effective 75 with gain 6
                    // gives "81(+6)".
                    text = reinforcementedParamDic[pair.Key] + "(+" + pair.Value.ToString() + ")";
                }
            }
            else if (pair.Value < 0)
            {
                fontColor = new Color(1, 0, 0, 1);
                // The gain's own minus sign appears in the brackets, for example "70(-5)".
                text = reinforcementedParamDic[pair.Key] + "(" + pair.Value.ToString() + ")";
            }
            else
            {
                if (realParamDic[pair.Key] + pair.Value >= MaxParamDic[pair.Key])
                {
                    fontColor = new Color(0, 0, 1, 1);
                    int reinforcementedParam = 0;
                    // With a zero gain the displayed number is just the effective value, marked
                    // blue when the stat is already at its cap.
                    text = (reinforcementedParamDic[pair.Key] - pair.Value + reinforcementedParam).ToString() + "( " + reinforcementedParam.ToString() + ")";
                }
                else
                {
                    fontColor = new Color(1, 1, 1, 1);
                    text = reinforcementedParamDic[pair.Key] + "( " + pair.Value.ToString() + ")";
                }
            }
            CSTextGameObject.UpdateText(mGameObjectInfoDic[pair.Key],
                text, new Vector3(mGameObjectInfoDic[pair.Key].mGameObject.transform.position.x,
                    mGameObjectInfoDic[pair.Key].mGameObject.transform.position.y,
                    mGameObjectInfoDic[pair.Key].mGameObject.transform.position.z),
                mGameObjectInfoDic[pair.Key].mGameObject.transform.lossyScale.x,
                mGameObjectInfoDic[pair.Key].mTextAnchor, fontColor);
        }
    }
    /// <summary>
    /// ユニットをタップした際の動作
    /// </summary>
    /// <param name="unitObject">ユニットオブジェクト</param>
    public void UnitTapAction(CSUnit unitObject)
    {
        int iCount = mTeamInfo.mUUIDList.Count;
        int i;
        // Searches for the tapped unit among the slots; a hit counts only while no slot is already
        // picked for removal.
        for (i = 0; i < iCount; i++)
        {
            if (mTeamInfo.mUUIDList[i] == unitObject.mUnitUserInfo.mUUID && mSelectedTeamIndex == -1)
            {
                mSelectedTeamIndex = i;
                break;
            }
        }
        // When the loop finds no match, i ends at iCount, so the tap is read as a pick for adding
        // rather than for removal.
        if (i >= iCount)
        {
            mSelectedUUID = unitObject.mUnitUserInfo.mUUID;
        }
        UpdateTeamList();
    }

    private void EnterButtonTapAction(GameObject gameObject)
    {
        CSGeneralMessageBox generalMessageBox = (CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox];
        // Only opens the confirmation message; the strengthening itself is in
        // EnterButtonTapActionCallback, which this method never calls.
        generalMessageBox.View(CSBaseParam.mMessageBoxInfo, 3);
    }

    /// <summary>
    /// ユニット強化を実施する
    /// </summary>
    public void EnterButtonTapActionCallback(GameObject gameObject)
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        CSSound.MixStartSEPlay();
        // Sets up the effect sprites from mTeamInfo here, before the materials are deleted further
        // down.
        InitUnitReinforcement();
        // Weights add up to 1000 and are matched against a roll in [0, 1000) in the order the
        // dictionary enumerates them; in the written order that is [0,200)→1, [200,600)→0.7,
        // [600,900)→0.5 and [900,1000)→0, so the chances are 20%, 40%, 30% and 10%.
        Dictionary<float, int> magnificationWeights = new Dictionary<float, int>{
      {1,200},{0.7f,400},{0.5f,300},{0f,100}
    };
        List<int> tmpReinforcementDiffParam = new List<int>
        {
            mReinforcementDiffInfo.mMHp,
            mReinforcementDiffInfo.mDef,
            mReinforcementDiffInfo.mStr,
            mReinforcementDiffInfo.mDex,
            mReinforcementDiffInfo.mSpd,
            mReinforcementDiffInfo.mLuc
        };
        for (int i = 0, listCount = tmpReinforcementDiffParam.Count; i < listCount; i++)
        {
            // Each of the six stats gets its own roll, so the stats can end up with different
            // multipliers.
            int rand = UnityEngine.Random.Range(0, 1000);
            int totalProb = 0;
            float reinforcementMagnification = 0;
            foreach (var item in magnificationWeights)
            {
                if (rand >= totalProb && rand < totalProb + item.Value)
                {
                    reinforcementMagnification = item.Key;
                    break;
                }
                totalProb += item.Value;
            }
            // The cast truncates toward zero, for example a gain of 7 × 0.7 gives 4 and -5 × 0.5
            // gives -2.
            tmpReinforcementDiffParam[i] = (int)(tmpReinforcementDiffParam[i] * reinforcementMagnification);
        }
        mReinforcementDiffInfo.mMHp = tmpReinforcementDiffParam[0];
        mReinforcementDiffInfo.mDef = tmpReinforcementDiffParam[1];
        mReinforcementDiffInfo.mStr = tmpReinforcementDiffParam[2];
        mReinforcementDiffInfo.mDex = tmpReinforcementDiffParam[3];
        mReinforcementDiffInfo.mSpd = tmpReinforcementDiffParam[4];
        mReinforcementDiffInfo.mLuc = tmpReinforcementDiffParam[5];
        UnitUserInfo unitUserInfo = unitDetailModalScreen.mUnitObject.mUnitUserInfo;
        mOldUnitUserInfo = new UnitUserInfo();
        // The comparisons below take the pre-change values from mOldUnitUserInfo, because
        // unitUserInfo is the unit's live object and gets overwritten stat by stat.
        mOldUnitUserInfo.CopyUnitUserInfo(mOldUnitUserInfo, unitUserInfo);
        UnitReinforcementInfo unitReinforcementInfo = new UnitReinforcementInfo();
        int iIndex = unitReinforcementInfo.GetCorrespondenceID(unitUserInfo);
        // The same pattern follows for all six stats. Below the cap, the stat becomes Clamp(old +
        // gain, 0, cap), and a gain that overshoots is cut back to the headroom, for example old
        // 95, cap 100, gain 12 gives a stat of 100 and a stored gain of 5. At or above the cap,
        // the stat is left alone and the stored gain becomes 0.
        if (mOldUnitUserInfo.mMHp < CSBaseParam.mUnitReinforcementInfo[iIndex].mMHp)
        {
            unitUserInfo.mMHp = Mathf.Clamp(mOldUnitUserInfo.mMHp + mReinforcementDiffInfo.mMHp, 0, CSBaseParam.mUnitReinforcementInfo[iIndex].mMHp);
            if (CSBaseParam.mUnitReinforcementInfo[iIndex].mMHp < mOldUnitUserInfo.mMHp + mReinforcementDiffInfo.mMHp)
            {
                mReinforcementDiffInfo.mMHp = CSBaseParam.mUnitReinforcementInfo[iIndex].mMHp - mOldUnitUserInfo.mMHp;
            }
        }
        else
        {
            mReinforcementDiffInfo.mMHp = 0;
        }
        if (mOldUnitUserInfo.mDef < CSBaseParam.mUnitReinforcementInfo[iIndex].mDef)
        {
            unitUserInfo.mDef = Mathf.Clamp(mOldUnitUserInfo.mDef + mReinforcementDiffInfo.mDef, 0, CSBaseParam.mUnitReinforcementInfo[iIndex].mDef);
            if (CSBaseParam.mUnitReinforcementInfo[iIndex].mDef < mOldUnitUserInfo.mDef + mReinforcementDiffInfo.mDef)
            {
                mReinforcementDiffInfo.mDef = CSBaseParam.mUnitReinforcementInfo[iIndex].mDef - mOldUnitUserInfo.mDef;
            }
        }
        else
        {
            mReinforcementDiffInfo.mDef = 0;
        }
        if (mOldUnitUserInfo.mStr < CSBaseParam.mUnitReinforcementInfo[iIndex].mStr)
        {
            unitUserInfo.mStr = Mathf.Clamp(mOldUnitUserInfo.mStr + mReinforcementDiffInfo.mStr, 0, CSBaseParam.mUnitReinforcementInfo[iIndex].mStr);
            if (CSBaseParam.mUnitReinforcementInfo[iIndex].mStr < mOldUnitUserInfo.mStr + mReinforcementDiffInfo.mStr)
            {
                mReinforcementDiffInfo.mStr = CSBaseParam.mUnitReinforcementInfo[iIndex].mStr - mOldUnitUserInfo.mStr;
            }
        }
        else
        {
            mReinforcementDiffInfo.mStr = 0;
        }
        if (mOldUnitUserInfo.mDex < CSBaseParam.mUnitReinforcementInfo[iIndex].mDex)
        {
            unitUserInfo.mDex = Mathf.Clamp(mOldUnitUserInfo.mDex + mReinforcementDiffInfo.mDex, 0, CSBaseParam.mUnitReinforcementInfo[iIndex].mDex);
            if (CSBaseParam.mUnitReinforcementInfo[iIndex].mDex < mOldUnitUserInfo.mDex + mReinforcementDiffInfo.mDex)
            {
                mReinforcementDiffInfo.mDex = CSBaseParam.mUnitReinforcementInfo[iIndex].mDex - mOldUnitUserInfo.mDex;
            }
        }
        else
        {
            mReinforcementDiffInfo.mDex = 0;
        }
        if (mOldUnitUserInfo.mSpd < CSBaseParam.mUnitReinforcementInfo[iIndex].mSpd)
        {
            unitUserInfo.mSpd = Mathf.Clamp(mOldUnitUserInfo.mSpd + mReinforcementDiffInfo.mSpd, 0, CSBaseParam.mUnitReinforcementInfo[iIndex].mSpd);
            if (CSBaseParam.mUnitReinforcementInfo[iIndex].mSpd < mOldUnitUserInfo.mSpd + mReinforcementDiffInfo.mSpd)
            {
                mReinforcementDiffInfo.mSpd = CSBaseParam.mUnitReinforcementInfo[iIndex].mSpd - mOldUnitUserInfo.mSpd;
            }
        }
        else
        {
            mReinforcementDiffInfo.mSpd = 0;
        }
        if (mOldUnitUserInfo.mLuc < CSBaseParam.mUnitReinforcementInfo[iIndex].mLuc)
        {
            unitUserInfo.mLuc = Mathf.Clamp(mOldUnitUserInfo.mLuc + mReinforcementDiffInfo.mLuc, 0, CSBaseParam.mUnitReinforcementInfo[iIndex].mLuc);
            if (CSBaseParam.mUnitReinforcementInfo[iIndex].mLuc < mOldUnitUserInfo.mLuc + mReinforcementDiffInfo.mLuc)
            {
                mReinforcementDiffInfo.mLuc = CSBaseParam.mUnitReinforcementInfo[iIndex].mLuc - mOldUnitUserInfo.mLuc;
            }
        }
        else
        {
            mReinforcementDiffInfo.mLuc = 0;
        }
        UnitUserInfo unitUserInfos = new UnitUserInfo();
        // Removes every slot value from the user's unit list, including empty slots, which hold 0.
        foreach (var delUUID in mTeamInfo.mUUIDList)
        {
            unitUserInfos.DeleteUnitUser(CSBaseParam.mUnitUserInfo, delUUID);
        }
        MissionEvent.MissionEventAction00016();
        // Both user data tables are written back right after the change, so the merge and the
        // removed materials are stored.
        unitUserInfos.SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
        ItemUserInfo itemUserInfo = new ItemUserInfo();
        itemUserInfo.SaveItemUserInfo(CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");
        CSCommonScreen commonScreen = CSCommonScreen.mCommonScreenDic[CSTransit.mTransitionID];
        commonScreen.View(true);

        CSVerticalUnitListScreen verticalUnitListScreen = (CSVerticalUnitListScreen)CSListView.mScrollListDic[ListViewID.verticalUnitListScreen];
        int unitListIndex = 0;
        // Points the detail screen at the unit object in the first container of the first team set
        // in the vertical unit list, and then loads the strengthened data into it.
        unitDetailModalScreen.mUnitObject = verticalUnitListScreen.mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[unitListIndex].mUnitObject;
        unitDetailModalScreen.mUnitObject.UpdateUnitUserInfo(unitUserInfo);
        // The result screen can read mOldUnitUserInfo and mReinforcementDiffInfo from this object,
        // since they still hold the pre-change stats and the applied gains.
        CSTransit.ViewUnitDetailModalScreen(TransitionID.unitReinforcementResultDetail);
    }

    public void UnitReinforcementDetailNextButtonTapAction(GameObject gameObject)
    {
        CSUnitReinforcementDetailModalScreen unitReinforcementDetailModalScreen = (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
        // Page count is the number of entries divided by 4, rounded up, and Mathf.Repeat wraps the
        // new index around. For example, 9 entries give 3 pages, so Next from page 2 goes to 0 and
        // Prev from page 0 goes to 2.
        unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mPageIndex =
            (int)Mathf.Repeat(unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mPageIndex + 1,
            (int)(unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mMainInfoList.Count / 4)
            + (unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mMainInfoList.Count % 4 == 0 ? 0 : 1));
        // The page index has to be set before this call, which refills the shown units from it.
        unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.UpdateUnitUserInfoParameter();
    }
    public void UnitReinforcementDetailPrevButtonTapAction(GameObject gameObject)
    {
        CSUnitReinforcementDetailModalScreen unitReinforcementDetailModalScreen = (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
        unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mPageIndex =
            (int)Mathf.Repeat(unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mPageIndex - 1,
            (int)(unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mMainInfoList.Count / 4)
            + (unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mMainInfoList.Count % 4 == 0 ? 0 : 1));
        unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.UpdateUnitUserInfoParameter();
    }

    /// <summary>
    /// ユニット強化画面のカメラの設定
    /// </summary>
    public void InitUnitReinforcementCamera()
    {
        Camera reinforcementCamera = CSGeneralEffects.mGeneralEffectGameObjectList["strengthen4"].transform.FindChild("strengthen4Camera").GetComponent<Camera>();
        reinforcementCamera.GetComponent<Camera>().orthographic = true;
        // Copying the main camera's orthographic size makes the effect line up with the rest of
        // the screen.
        reinforcementCamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
        reinforcementCamera.depth = 2;
        // Depth 2 with a depth-only clear draws the effect over what the other cameras have
        // already drawn, instead of wiping it.
        reinforcementCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
    }

    /// <summary>
    /// ユニット強化画面のボタンの設定
    /// </summary>
    public void InitUnitReinforcementButton()
    {
        // The only action set is the tap action, which hides the effect through
        // CloseUnitReinforcement.
        GameObjectInfo okButton = new GameObjectInfo(
               CloseUnitReinforcement,
               GameObjectInfo.NullAction,
               GameObjectInfo.NullAction,
               GameObjectInfo.NullAction,
               "nullTexture",
               GT.button, 0, 0, 0, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, null, TextAnchor.UpperLeft);
        okButton.mExpandedAnimationInfo = null;
        okButton.mGameObject = CSGeneralEffects.mGeneralEffectGameObjectList["strengthen4"].transform.FindChild("strengthen4_update").FindChild("b_ok2").FindChild("b_ok2_Res").gameObject;
        // AddComponent adds a new component on every call, so this setup is meant to run once, as
        // it does from the constructor.
        okButton.mGameObject.AddComponent<CSButton>();
        okButton.mGameObject.AddComponent<AudioSource>();
        // The CSButton reads its tap behaviour from this GameObjectInfo, so the two are linked
        // both ways.
        okButton.mGameObject.GetComponent<CSButton>().mGameObjectInfo = okButton;
    }

    /// <summary>
    /// ユニット強化の表示モード変更後の初期化
    /// </summary>
    public void InitUnitReinforcement()
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        UnitUserInfo unitUserInfo = new UnitUserInfo();
        UnitUserInfo baseUnitUserInfo = unitDetailModalScreen.mUnitObject.mUnitUserInfo;
        // Reloads the unit from the user table by UUID rather than using the detail screen's
        // object directly.
        unitUserInfo = unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, baseUnitUserInfo.mUUID);
        // The sprite path uses the UID padded to five digits, for example UID 42 gives
        // "unit/00042/00042_2_1".
        Sprite mainUnitSprite = CSSprite.CreateUnitSprite(@"unit/" + unitUserInfo.mUID.ToString("D5") + "/" + unitUserInfo.mUID.ToString("D5") + "_2_1");
        List<Sprite> teamUnitSpriteList = new List<Sprite>();
        int iFellows = 0;
        foreach (var UUID in mTeamInfo.mUUIDList)
        {
            // Stops at the first empty slot, which is correct only because NonSpace keeps the
            // filled slots packed at the front.
            if (UUID == 0)
            {
                break;
            }
            unitUserInfo = unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, UUID);
            teamUnitSpriteList.Add(CSSprite.CreateUnitSprite(@"unit/" + unitUserInfo.mUID.ToString("D5") + "/" + unitUserInfo.mUID.ToString("D5") + "_2_1"));
            iFellows++;
        }
        GameObject backGroundCard = CSGeneralEffects.mGeneralEffectGameObjectList["strengthen4"].transform.FindChild("strengthen4_update").FindChild("card").gameObject;
        backGroundCard.transform.FindChild("main_card").GetComponent<SpriteRenderer>().sprite = mainUnitSprite;
        backGroundCard.transform.FindChild("main_card").GetComponent<SpriteRenderer>().sprite.name = mainUnitSprite.name;
        for (int i = 0; i < 4; i++)
        {
            // Destroys the sprite left on each card from an earlier run before a new one is
            // assigned or the slot is cleared.
            if (backGroundCard.transform.FindChild("card" + (i + 1).ToString()).GetComponent<SpriteRenderer>().sprite != null)
            {
                UnityEngine.Object.DestroyImmediate(backGroundCard.transform.FindChild("card" + (i + 1).ToString()).GetComponent<SpriteRenderer>().sprite);
            }
            // Cards past the number of materials are cleared and their first child is hidden, so
            // only filled slots show a card.
            if (i < iFellows)
            {
                backGroundCard.transform.FindChild("card" + (i + 1).ToString()).GetComponent<SpriteRenderer>().sprite = teamUnitSpriteList[i];
                backGroundCard.transform.FindChild("card" + (i + 1).ToString()).GetComponent<SpriteRenderer>().sprite.name = teamUnitSpriteList[i].name;
                CSGameObject.SetActive(backGroundCard.transform.FindChild("card" + (i + 1).ToString()).GetChild(0).gameObject, true);
            }
            else
            {
                backGroundCard.transform.FindChild("card" + (i + 1).ToString()).GetComponent<SpriteRenderer>().sprite = null;
                CSGameObject.SetActive(backGroundCard.transform.FindChild("card" + (i + 1).ToString()).GetChild(0).gameObject, false);
            }
        }
        // The effect is shown only after all sprites are in place.
        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["strengthen4"], true);
    }

    /// <summary>
    /// ユニット強化画面を閉じる
    /// </summary>
    public void CloseUnitReinforcement(GameObject gameObject)
    {
        // Wired to the OK button through InitUnitReinforcementButton; it only hides the effect and
        // changes no data.
        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["strengthen4"], false);
    }
}
