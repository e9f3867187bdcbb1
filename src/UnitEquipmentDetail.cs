/*
 * Drives a unit's equipment panel. The constructor builds one equipment set with six slots for
 * owned items the unit may wear and another with four slots for its equipped items. It places
 * both, with the detail object, under the set's root. UpdateParameter resets to page 0 and
 * rebuilds both lists from the unit shown in the unit detail modal. Owned items are filtered by
 * level, attribute and weapon type, and the static selection in CSUnitEquipmentDetailModalScreen
 * decides which filtered list is shown. Slots with no item get placeholders and are hidden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//装備状態
public class CSUnitEquipmentDetailSet:CSObject
{
    //ページ番号
    public int mPageIndex;

    public static List<int> mUnitEquipmentDetailSetGameObjectIDList = new List<int>(){
            10199099
        };

    /// <summary>
    /// Same layout as the evolution set: the empty list for 10199099 gives a zero origin.
    /// </summary>
    private static Dictionary<int, List<int>> mUnitEquipmentDetailSetGameObjectPosList = new Dictionary<int, List<int>>() {
            {10199099,new List<int>(){ }}
        };

    public CSUnitEquipmentDetailSet(List<int> unitEquipmentDetailSetGameObjectIDList)
        : base(unitEquipmentDetailSetGameObjectIDList)
    {
        //装備詳細表示作成
        mUnitEquipmentDetailObject = new CSUnitEquipmentDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.unitEquipmentDetail]);
        mUnitEquipmentDetailObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //回転で使用するセットの原点
        Vector3 position;
        // Only the first passed set ID is looked up; a missing ID throws KeyNotFoundException.
        if (mUnitEquipmentDetailSetGameObjectPosList[unitEquipmentDetailSetGameObjectIDList[0]].Count > 0)
        {
            GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mUnitEquipmentDetailSetGameObjectPosList[unitEquipmentDetailSetGameObjectIDList[0]][0]);
            position = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
        }
        else
        {
            position = new Vector3(0, 0, 0);
        }

        //ゲームオブジェクトの位置変更
        foreach (KeyValuePair<int, GameObjectInfo> goi in mUnitEquipmentDetailObject.mGameObjectInfoDic)
        {
            // Each detail object part gets the origin plus the root's world position.
            TranslatePosition(goi.Value, new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x,
                                                     position.y + mGameObjectInfoList[0].mGameObject.transform.position.y,
                                                     position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }

        //装備セット
        mEquipmentSet = new CSEquipmentSet(CSEquipmentSet.mEquipmentSetDetailGameObjectIDList, CSEquipmentContainer.mEquipmentContainerGameObjectIDList);
        // Both equipment sets share the container ID list and differ only in their set ID list.
        mEquipmentSet.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //ゲームオブジェクトの位置変更
        TranslatePosition(mEquipmentSet.mGameObjectInfoList[0], new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x, 
                                                                            position.y + mGameObjectInfoList[0].mGameObject.transform.position.y, 
                                                                            position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));

        //装備されている装備
        mEquipmentingSet = new CSEquipmentSet(CSEquipmentSet.mEquipmentingSetDetailGameObjectIDList, CSEquipmentContainer.mEquipmentContainerGameObjectIDList);
        mEquipmentingSet.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //ゲームオブジェクトの位置変更
        TranslatePosition(mEquipmentingSet.mGameObjectInfoList[0], new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x,
                                                                               position.y + mGameObjectInfoList[0].mGameObject.transform.position.y,
                                                                               position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));

        // Page index used by UpdateEquipmentParameter to choose a six-item window of
        // mMainInfoList.
        mPageIndex = 0;
    }

    /// <summary>
    /// 装備詳細リストプレハブを利用するプロパティ
    /// </summary>
    public CSUnitEquipmentDetailObject mUnitEquipmentDetailObject { get; set; }

    /// <summary>
    /// 選択中装備詳細リストプレハブを利用するプロパティ
    /// </summary>
    private CSEquipmentSet mEquipmentSet { get; set; }

    //選択中装備情報リスト(表示数:6)
    private List<EquipUserInfo> mSelectingEquipmentInfoList = new List<EquipUserInfo>(6);

    /// <summary>
    /// 選択中装備装備プレハブを利用するプロパティ
    /// </summary>
    private CSEquipmentSet mEquipmentingSet { get; set; }

    //選択中装備情報リスト(表示数:4)
    private List<EquipUserInfo> mSelectingEquipmentingInfoList = new List<EquipUserInfo>(4);

    //礼装所持画面情報リスト
    public List<EquipUserInfo> mMainInfoList = new List<EquipUserInfo>();

    /// <summary>
    /// パラメーター更新
    /// </summary>
    public void UpdateParameter()
    {
        // Resetting the page first means every full refresh starts at the first window.
        mPageIndex = 0;
        // Owned items are rebuilt first because they read mSelectingEquipmentingObjercts, which
        // UpdateEquipmentingParameter clears afterwards.
        UpdateEquipmentParameter();
        UpdateEquipmentingParameter();
    }
    
    /// <summary>
    /// 装備情報更新
    /// </summary>
    public void UpdateEquipmentParameter()
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        int firstIndex;
        int lastIndex;

        int position = 0;
        // Three candidate lists. Mix holds items of weapon type 0, specific holds items for all
        // weapons or for the unit's weapon, and recommended is the union of the two.
        List<EquipUserInfo> recomendedInfoList = new List<EquipUserInfo>();
        List<EquipUserInfo> mixInfoList = new List<EquipUserInfo>();
        List<EquipUserInfo> specificInfoList = new List<EquipUserInfo>();

        //装備可能装備情報初期化
        mSelectingEquipmentInfoList.Clear();
        recomendedInfoList.Clear();
        mixInfoList.Clear();
        specificInfoList.Clear();

        //ユニットの属性、武器タイプを取得
        UnitUserInfo unitUserInfo = unitDetailModalScreen.mUnitObject.mUnitUserInfo;
        // The attribute enum name is matched as a colon-delimited token. For unit attribute fi, an
        // item attribute ":fi:wa:" contains ":fi:" and qualifies, while "fi:wa" without the
        // leading colon does not.
        string unitAttribute = unitUserInfo.mAttribute.ToString();

        //装備可能リスト作成
        foreach (EquipUserInfo euis in CSBaseParam.mEquipUserInfo.Values)
        {
            string euisAttribute = euis.mAttribute;
            // An item qualifies only if the unit's level is at least the item's level and the
            // item's attribute string names the unit's attribute.
            if ((unitUserInfo.mLv >= euis.mLv) && (euisAttribute.IndexOf(":" + unitAttribute + ":") >= 0))
            {
                if(euis.mWeapon == (WeaponType)0 || euis.mWeapon == WeaponType.all || euis.mWeapon == unitUserInfo.mWeapon)
                {
                    recomendedInfoList.Add(euis);
                }
                if(euis.mWeapon == (WeaponType)0)
                {
                    mixInfoList.Add(euis);
                }
                if(euis.mWeapon == WeaponType.all || euis.mWeapon == unitUserInfo.mWeapon)
                {
                    specificInfoList.Add(euis);
                }
            }
        }

        //装備存在チェック有り
        if (CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Count>0)
        {
            //装備タイプごとにメイン装備リスト作成
            foreach (EquipUserInfo euois in CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Values)
            {
                if (euois.mEUID == -1001
                    || euois.mEUID == -1002
                    || euois.mEUID == -1003)
                {
                    // Each pass overwrites mMainInfoList, so only the last entry in the
                    // dictionary's enumeration decides. EUIDs -1001 to -1003 choose the mix list
                    // and anything else the specific list. The list is assigned by reference, not
                    // copied.
                    mMainInfoList = mixInfoList;
                }
                else
                {
                    mMainInfoList = specificInfoList;
                }
            }
        }
        else
        {
            // With no selection, every eligible item is offered.
            mMainInfoList = recomendedInfoList;
        }

        //装備可能装備情報作成
        firstIndex = mSelectingEquipmentInfoList.Capacity;
        // Capacity stays 6 because the list is cleared and never filled past six, so it serves as
        // the page size. Page p reads indices 6p to 6p+5: with 8 items, page 1 adds indices 6 and
        // 7 and then breaks.
        for (position = 0; position < firstIndex; position++)
        {
            if(position + firstIndex * mPageIndex >= mMainInfoList.Count)
            {
                break;
            }
            mSelectingEquipmentInfoList.Add(mMainInfoList[position + firstIndex * mPageIndex]);
        }

        //オブジェクト存在チェック初期化
        CSUnitEquipmentDetailModalScreen.mSelectingEquipmentObjercts.Clear();

        //礼装所持画面更新
        lastIndex = 6;
        for (position = 0; position < lastIndex; position++)
        {
            //インデックス(使用可能な装備数)が存在するリストのインデックスを超えて、出力されるアイテムが存在しない時
            if (position >= mSelectingEquipmentInfoList.Count || mSelectingEquipmentInfoList[position].mEquipID <= 0)
            {
                // A slot past the page's items, or one whose item has equip ID 0 or less, gets the
                // matching placeholder and is hidden. mEquipmentContainer and
                // mEmptyEquipUserDetailInfoList need at least six entries.
                mEquipmentSet.mEquipmentContainer[position].mEquipmentObject.UpdateEquipmentUserInfo(mEquipmentSet.mEmptyEquipUserDetailInfoList[position]);
                CSGameObject.SetActive(mEquipmentSet.mEquipmentContainer[position].mGameObjectInfoList[0].mGameObject,false);
            }
            else
            {
                mEquipmentSet.mEquipmentContainer[position].mEquipmentObject.UpdateEquipmentUserInfo(mSelectingEquipmentInfoList[position]);
                CSGameObject.SetActive(mEquipmentSet.mEquipmentContainer[position].mGameObjectInfoList[0].mGameObject, true);
            }
            // Object 102016 inside each slot is hidden whatever the slot holds.
            CSGameObject.SetActive(mEquipmentSet.mEquipmentContainer[position].mEquipmentObject.mGameObjectInfoDic[102016].mGameObject, false);
        }
    }
    
    /// <summary>
    /// 装備中装備情報更新
    /// </summary>
    public void UpdateEquipmentingParameter()
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        int position;
        int lastIndex;

        //装備中装備情報作成
        List<int> unitEquipList = new List<int>(){ unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip1,
                                                   unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip2,
                                                   unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip3,
                                                   unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip4 };
        
        //装備情報初期化
        mSelectingEquipmentingInfoList.Clear();
        // mEquip is the unit's usable slot count, capped at 4 to fit unitEquipList. A value of 0
        // or less builds no entries.
        int lastIndex2 = unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip;
        if (lastIndex2 > 4)
        {
            lastIndex2 = 4;
        }
        for (position = 0; position < lastIndex2; position++)
        {
            EquipUserInfo equipUserInfo = new EquipUserInfo();
            //CopyEquipBaseInfoに代入した場合、引数でわたしたequipUserInfoを対象にしている
            equipUserInfo.CopyEquipBaseInfo(equipUserInfo, equipUserInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, unitEquipList[position]));

            //有効な装備の場合(未登録の装備では0になっている)
            if (unitEquipList[position] > 0)
            {
                //空き枠扱いにしない
                equipUserInfo.mEUID = -1000 - position;
            }
            //空き枠
            else
            {
                //空き枠
                equipUserInfo.mEUID = -1;
            }
            // Filled slots get EUID -1000 minus the slot index (slot 0 gives -1000, slot 2 gives
            // -1002), and empty slots get -1. The lock flag is forced to 0 on these display
            // entries.
            equipUserInfo.mLockFlag = 0;
            mSelectingEquipmentingInfoList.Add(equipUserInfo);
        }

        //オブジェクト存在チェック初期化
        CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Clear();

        //礼装装備画面更新
        lastIndex = 4;
        // Four fixed display slots. An empty one shows its placeholder and stays visible only
        // below mEquip, so a unit with mEquip 2 shows slots 0 and 1 and hides slots 2 and 3.
        for (position = 0; position < lastIndex; position++)
        {
            //リストのインデックスを超えて、出力されるアイテムが存在しない時
            if (position >= mSelectingEquipmentingInfoList.Count || mSelectingEquipmentingInfoList[position].mEquipID <= 0)
            {
                //空き枠表示
                mEquipmentingSet.mEquipmentContainer[position].mEquipmentObject.UpdateEquipmentUserInfo(mEquipmentingSet.mEmptyEquipingUserDetailInfoList[position]);
                //装備数を超えているか
                bool slotFlag = true;
                if (position >= unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip)
                {
                    slotFlag = false;
                }
                CSGameObject.SetActive(mEquipmentingSet.mEquipmentContainer[position].mGameObjectInfoList[0].mGameObject, slotFlag);
            }
            else
            {
                mEquipmentingSet.mEquipmentContainer[position].mEquipmentObject.UpdateEquipmentUserInfo(mSelectingEquipmentingInfoList[position]);
                CSGameObject.SetActive(mEquipmentingSet.mEquipmentContainer[position].mGameObjectInfoList[0].mGameObject, true);
            }
            // Object 102016 is hidden in every equipped slot as well.
            CSGameObject.SetActive(mEquipmentingSet.mEquipmentContainer[position].mEquipmentObject.mGameObjectInfoDic[102016].mGameObject, false);
        }
    }
}
