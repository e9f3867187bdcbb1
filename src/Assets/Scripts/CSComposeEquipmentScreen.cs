/*
 * Lets the player pick a weapon type, set the amounts of the last two materials and choose a batch
 * size of 1, 5 or 10, then hands over to the confirm screen. mAttributeCountList holds six
 * material amounts in the order of mCoinGameObjectIDList. The player sets only indices 4 and 5;
 * ComposeEquipmentButtonTapAction fills 0 to 3 from the recipe and multiplies all six by the batch
 * size. The per-item amounts are saved before scaling, so UpdateParameter can restore them on any
 * visit that does not come from home. The confirm screen reads the batch size and weapon type and
 * writes mGetComposeEquipmentList and mEquipmentUserInfo on this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CSComposeEquipmentScreen : CSCommonScreen
{
    //１：素材
    public List<int> mCoinGameObjectIDList;
    /// <summary>
    /// Material amounts by index: per item while the player edits them, per batch after
    /// ComposeEquipmentButtonTapAction scales them.
    /// </summary>
    public List<int> mAttributeCountList;
    /// <summary>
    /// Per-item amounts saved just before scaling and restored on the next visit that does not come
    /// from home.
    /// </summary>
    public List<int> mAttributeCountLastSettingList;

    /// <summary>
    /// Up and down buttons for the last two materials. Position 0 belongs to index 4 and position 1
    /// to index 5.
    /// </summary>
    private List<int> mUpButtonObjectID = new List<int>()
    {
        112026, 112027
    };

    private List<int> mDownButtonObjectID = new List<int>()
    {
        112032, 112033
    };

    /// <summary>
    /// Batch size set by the last make button tapped; mComposeEquipmentCountDic maps each make
    /// button to 1, 5 or 10.
    /// </summary>
    public int mComposeEquipmentCount;
    public Dictionary<int, int> mComposeEquipmentCountDic;
    /// <summary>
    /// 制作した装備のユーザー情報保持用
    /// </summary>
    public EquipUserInfo mEquipmentUserInfo { get; set; }

    /// <summary>
    /// One entry per attempted item, filled by the confirm screen: the created equipment's EUID for
    /// a success, -1 otherwise. Entries are consumed from the front while results are shown.
    /// </summary>
    public List<int> mGetComposeEquipmentList { get; set; }

    /// <summary>
    /// Current weapon type, also used as the recipe key in CSBaseParam.mComposeEquipInfo.
    /// </summary>
    public WeaponType mSelectWeaponType;
    public Dictionary<int, WeaponType> mSelectWeaponTypeDic;

    public CSComposeEquipmentScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.composeEquipment], "ComposeEquipmentScreen")
    {
        //素材コイン(火,風,土,水,光,闇)のアイテムID
        mCoinGameObjectIDList = new List<int>() { 111, 112, 113, 114, 115, 116 };
        mAttributeCountList = new List<int>() { 0, 0, 0, 0, 0, 0 };
        mAttributeCountLastSettingList = new List<int>() { 0, 0, 0, 0, 0, 0 };
        mComposeEquipmentCountDic = new Dictionary<int, int>() { { 112039, 1 }, { 112040, 5 }, { 112041, 10 } };
        mSelectWeaponTypeDic = new Dictionary<int, WeaponType>()
        {
            { 112009, WeaponType.sword }, { 112010, WeaponType.greatsword }, { 112011, WeaponType.archery }, { 112012, WeaponType.scythes },
            { 112013, WeaponType.lance }, { 112014, WeaponType.staff }, { 112015, WeaponType.grapple }, { 112016, WeaponType.gun },
            { 112017, WeaponType.book }, { 112018, WeaponType.microphone }, { 112019, WeaponType.keyboard }, { 112020, WeaponType.guitar },
            { 112021, WeaponType.accessories },
        };
        // All weapon buttons share SelectWeaponType and all batch buttons share one handler; each
        // handler tells the buttons apart by object ID.
        foreach (int id in mSelectWeaponTypeDic.Keys) { mGameObjectInfoDic[id].mTapAction = SelectWeaponType; }
        foreach (int id in mComposeEquipmentCountDic.Keys) { mGameObjectInfoDic[id].mTapAction = ComposeEquipmentButtonTapAction; }
        foreach (int id in mUpButtonObjectID) { mGameObjectInfoDic[id].mTapAction = UpDownButtonTapAction; }
        foreach (int id in mDownButtonObjectID) { mGameObjectInfoDic[id].mTapAction = UpDownButtonTapAction; }

        CreateParentChildRelationship(mGameObjectInfo);
        //武器ボタンの子に非選択時の覆い(112050～)を置く
        foreach (int id in mSelectWeaponTypeDic.Keys) { mGameObjectInfoDic[id + 41].mGameObject.transform.parent = mGameObjectInfoDic[id].mGameObject.transform; }
        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        if (viewFlag == false)
        {
            return;
        }

        //ヘッダー情報表示
        CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);

        //左メニュー情報表示
        CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);

        //使用しないメニューバーは非表示
        CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);

        UpdateParameter();
    }

    public void UpdateParameter()
    {
        // The cap at 100 affects only the displayed limit; UpdateComposeEquipmentButton compares
        // against the uncapped setting.
        int tempEquipMax = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]);
        if (tempEquipMax > 100)
        {
            tempEquipMax = 100;
        }
        CSTextGameObject.UpdateText(mGameObjectInfoDic[112045], CSBaseParam.mEquipUserInfo.Count.ToString() + " / " + tempEquipMax);

        // Clears the previously shown equipment on every visit.
        mEquipmentUserInfo = null;

        // Arriving from home starts fresh, with all amounts at zero and the sword button selected.
        if (CSTransit.mLastTransitionID == TransitionID.home)
        {
            mAttributeCountList[0] = 0;
            mAttributeCountList[1] = 0;
            mAttributeCountList[2] = 0;
            mAttributeCountList[3] = 0;
            mAttributeCountList[4] = 0;
            mAttributeCountList[5] = 0;

            SelectWeaponType(mGameObjectInfoDic[112009].mGameObject);
        }
        else
        {
            // Otherwise each saved amount is restored but limited to what the player now owns; for
            // example, a saved 5 with 3 owned becomes 3.
            for (int i = 0, iMax = mAttributeCountList.Count; i < iMax; i++)
            {
                if (CSBaseParam.mItemUserInfo[mCoinGameObjectIDList[i]].mPossessions <= mAttributeCountLastSettingList[i])
                {
                    mAttributeCountList[i] = CSBaseParam.mItemUserInfo[mCoinGameObjectIDList[i]].mPossessions;
                }
                else
                {
                    mAttributeCountList[i] = mAttributeCountLastSettingList[i];
                }
            }
        }

        // Only indices 4 and 5 have counter texts to refresh.
        UpdateCounterParameter(4);
        UpdateCounterParameter(5);
        UpdateComposeEquipmentButton();
    }

    private void UpdateComposeEquipmentButton()
    {
        int tempUserEquipmentCount = CSBaseParam.mEquipUserInfo.Count;
        int tempEquipmentCountMax = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]);

        bool tempEnableFlag = false;

        //MAX
        tempEnableFlag = false;
        // Free slots are the configured maximum minus the equipment the player owns. With no free
        // slots, only the MAX indicator (112043) shows.
        if (tempEquipmentCountMax - tempUserEquipmentCount <= 0)
        {
            tempEnableFlag = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[112043].mGameObject, tempEnableFlag);

        //１作る
        tempEnableFlag = false;
        // Each batch button appears only when its whole batch fits. For example, 7 free slots show
        // the 1 and 5 buttons but not the 10 button.
        if (tempEquipmentCountMax - tempUserEquipmentCount >= 1)
        {
            tempEnableFlag = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[112039].mGameObject, tempEnableFlag);

        //５作る
        tempEnableFlag = false;
        if (tempEquipmentCountMax - tempUserEquipmentCount >= 5)
        {
            tempEnableFlag = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[112040].mGameObject, tempEnableFlag);

        //１０作る
        tempEnableFlag = false;
        if (tempEquipmentCountMax - tempUserEquipmentCount >= 10)
        {
            tempEnableFlag = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[112041].mGameObject, tempEnableFlag);
    }

    /// <summary>
    /// 装備する武器変更
    /// </summary>
    /// <param name="gameObject"></param>
    private void SelectWeaponType(GameObject gameObject)
    {
        // Taps from objects that are not weapon buttons are ignored.
        int tempGameObjectID = GameObjectInfo.GetGameObjectInfo(gameObject).mGameObjectID;

        if (mSelectWeaponTypeDic.ContainsKey(tempGameObjectID) == false)
        {
            return;
        }

        mSelectWeaponType = mSelectWeaponTypeDic[tempGameObjectID];

        // Hides the selected button's first child and shows the first child of every other button,
        // so exactly one weapon button appears uncovered.
        foreach (int tempGameObjectID2 in mSelectWeaponTypeDic.Keys)
        {
            bool tempEnableFlag = true;
            if (tempGameObjectID2 == tempGameObjectID)
            {
                tempEnableFlag = false;
            }

            GameObject tempGameObject = mGameObjectInfoDic[tempGameObjectID2].mGameObject.transform.GetChild(0).gameObject;
            CSGameObject.SetActive(tempGameObject, tempEnableFlag);
        }
    }

    /// <summary>
    /// 増減ボタンタップ処理関数
    /// </summary>
    /// <param name="gameObject"></param>
    private void UpDownButtonTapAction(GameObject gameObject)
    {
        int tempGameObejctID = GameObjectInfo.GetGameObjectInfo(gameObject).mGameObjectID;

        int tempItemID = 0;
        int i, iMax;
        // Only indices 4 and 5 are searched. i - (iMax - 2) turns the material index into a
        // position in the button lists.
        for (i = mCoinGameObjectIDList.Count - 2, iMax = mCoinGameObjectIDList.Count; i < iMax; i++)
        {
            if (mUpButtonObjectID[i - (iMax - 2)] == tempGameObejctID)
            {
                tempItemID = mCoinGameObjectIDList[i];
                // Both directions step by one and wrap, bounded by the player's possessions of
                // that item.
                mAttributeCountList[i] = RepeatCount(1, 1, mAttributeCountList[i], CSBaseParam.mItemUserInfo[tempItemID].mPossessions, true, 0);
                break;
            }
            else if (mDownButtonObjectID[i - (iMax - 2)] == tempGameObejctID)
            {
                tempItemID = mCoinGameObjectIDList[i];
                mAttributeCountList[i] = RepeatCount(1, 1, mAttributeCountList[i], CSBaseParam.mItemUserInfo[tempItemID].mPossessions, false, 0);
                break;
            }
        }

        // After break, i still holds the matched index, so the tapped material's counter is
        // redrawn.
        UpdateCounterParameter(i);
    }

    /// <summary>
    /// リピート数判定
    /// </summary>
    /// <param name="digits">桁数</param>
    /// <param name="fluctuationDigit">変動桁数</param>
    /// <param name="possessions">所持数</param>
    /// <param name="increase">INCREASE：真ならインクリーズ、False ならディクリーズ</param>
    /// <returns></returns>
    private int RepeatCount(int digits, int fluctuationDigit, int setCount, int possessions, bool increase, int minimumValue)
    {
        // Owning none of the material always yields zero.
        if (possessions <= 0)
        {
            return 0;
        }

        int tempMaxCount;
        // With digits and fluctuationDigit both 1, as every caller here passes, the step is 1 and
        // the wrap length is possessions + 1, capped at 10.
        int tempMaxCountSub = (int)System.Math.Pow(10, digits - 1);
        int tempFluctuationValue = (int)System.Math.Pow(10, fluctuationDigit - 1);
        if (possessions >= tempMaxCountSub * 10)
        {
            tempMaxCount = tempMaxCountSub * 10;
        }
        else
        {
            // For example, possessions of 3 give a wrap length of 4, so values cycle through 0 to
            // 3; possessions of 25 give 10, so values cycle through 0 to 9.
            tempMaxCount = possessions / tempFluctuationValue * tempFluctuationValue + tempFluctuationValue;
        }

        int tempRepeatCount;
        if (increase)
        {
            // Increasing past the top wraps to zero: with length 4, setCount 3 gives Repeat(4, 4)
            // = 0.
            tempRepeatCount = (int)Mathf.Repeat(setCount / tempFluctuationValue * tempFluctuationValue + tempFluctuationValue, tempMaxCount);

            if (tempRepeatCount < minimumValue)
            {
                tempRepeatCount = minimumValue;
            }
        }
        else
        {
            // Mathf.Repeat maps negative values into range, so decreasing from zero wraps to the
            // top: Repeat(-1, 4) = 3.
            tempRepeatCount = (int)Mathf.Repeat(setCount / tempFluctuationValue * tempFluctuationValue - tempFluctuationValue, tempMaxCount);

            if (tempRepeatCount < minimumValue)
            {
                // If the wrapped value is below minimumValue, it is set to the wrap length minus
                // 10^(digits-1).
                tempRepeatCount = tempMaxCount - tempMaxCountSub;
            }
        }

        return tempRepeatCount;
    }

    /// <summary>
    /// カウンターパラメータ更新
    /// </summary>
    /// <param name="itemIndex">1,2,3,4,5</param>
    private void UpdateCounterParameter(int itemIndex)
    {
        // Only entries 4 and 5 map a text object to a value, which is the last decimal digit of
        // the amount. Indices 0 to 3 have empty maps, so calls with them change nothing.
        List<Dictionary<int, int>> objectIDDicList = new List<Dictionary<int, int>>()
        {
            new Dictionary<int, int>(),
            new Dictionary<int, int>(),
            new Dictionary<int, int>(),
            new Dictionary<int, int>(),
            new Dictionary<int, int>() {{112028, mAttributeCountList[4] % 10}},
            new Dictionary<int, int>() {{112036, mAttributeCountList[5] % 10}},
        };

        foreach (int tempObjectID in objectIDDicList[itemIndex].Keys)
        {
            int tempNumber = objectIDDicList[itemIndex][tempObjectID];

            CSTextGameObject.UpdateText(mGameObjectInfoDic[tempObjectID], tempNumber.ToString());
        }

    }

    private void ComposeEquipmentButtonTapAction(GameObject gameObject)
    {
        // The batch size comes from which make button was tapped.
        int tempGameObejctID = GameObjectInfo.GetGameObjectInfo(gameObject).mGameObjectID;

        if (mComposeEquipmentCountDic.ContainsKey(tempGameObejctID) == false)
        {
            return;
        }

        mComposeEquipmentCount = mComposeEquipmentCountDic[tempGameObejctID];

        // Saves the per-item amounts before they are multiplied, so a later visit restores
        // per-item values.
        for (int i = 0, iMax = mAttributeCountList.Count; i < iMax; i++)
        {
            mAttributeCountLastSettingList[i] = mAttributeCountList[i];
        }

        //Info_Equip_Item
        mAttributeCountList[0] = CSBaseParam.mComposeEquipInfo[mSelectWeaponType].mCE1 * mComposeEquipmentCount;
        // Like index 0, indices 1 to 3 are the recipe amount for the selected weapon times the
        // batch size; for example, mCE2 of 2 with a batch of 5 gives 10.
        mAttributeCountList[1] = CSBaseParam.mComposeEquipInfo[mSelectWeaponType].mCE2 * mComposeEquipmentCount;
        mAttributeCountList[2] = CSBaseParam.mComposeEquipInfo[mSelectWeaponType].mCE3 * mComposeEquipmentCount;
        mAttributeCountList[3] = CSBaseParam.mComposeEquipInfo[mSelectWeaponType].mCE4 * mComposeEquipmentCount;

        // The player-set amounts are per item and are scaled too, so 3 becomes 15 for a batch of
        // 5. The confirm screen divides by the batch size again when crafting.
        mAttributeCountList[4] = mAttributeCountList[4] * mComposeEquipmentCount;
        mAttributeCountList[5] = mAttributeCountList[5] * mComposeEquipmentCount;

        CSTransit.Transition(TransitionID.composeEquipmentConfirm);
    }
}
