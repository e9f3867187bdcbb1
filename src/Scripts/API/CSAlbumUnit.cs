/*
 * One album slot: it keeps the base info of the unit it shows and fills the number, image and
 * short names, or only the number for an entry not yet found. CSAlbumScreen calls
 * UpdateAlbumUnitBaseInfo for each slot when it draws a page. A long tap on any of the slot's
 * objects opens the unit detail modal with a level-1 copy, but only when the stored UID is
 * positive.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSAlbumUnit : CSObject
{
    private const int UNIT_NO_TEXT_ID = 513004;
    private const int UNIT_IMAGE_ID = 513006;
    private const int UNIT_MASK_ID = 513007;
    private const int CHAR_NAME_TEXT_ID = 513008;
    private const int UNIT_NAME_TEXT_ID = 513009;

    /// <summary>
    /// Object IDs the slot is built from, passed to the base constructor.
    /// </summary>
    public static List<int> mAlbumUnitGameObjectIDList = new List<int>
    {
        513002,
        513003,
        UNIT_NO_TEXT_ID,
        513005,
        UNIT_IMAGE_ID,
        UNIT_MASK_ID,
        CHAR_NAME_TEXT_ID,
        UNIT_NAME_TEXT_ID,
    };

    public CSAlbumUnit(List<int> gameObjectIDList)
        : base(gameObjectIDList)
    {
        // Every object of the slot gets the same long-tap handler, so pressing anywhere on the
        // slot works.
        foreach (int gameObjectID in mGameObjectInfoDic.Keys)
        {
            mGameObjectInfoDic[gameObjectID].mLongTapAction = LongTapAction;
        }
    }

    public UnitBaseInfo mAlbumUnitBaseInfo
    {
        get;
        set;
    }

    /// <summary>
    /// アルバムユニットのベース情報を更新する関数
    /// </summary>
    /// <param name="albumUnitBaseInfo"></param>
    public void UpdateAlbumUnitBaseInfo(UnitBaseInfo albumUnitBaseInfo, bool viewFlag)
    {
        // The reference is kept, not copied, so the change below reaches the caller's object.
        mAlbumUnitBaseInfo = albumUnitBaseInfo;

        if (viewFlag)
        {
            UpdateUnit();
            UpdateUnitNo();
            UpdateCharNameShort();
            UpdateUnitNameShort();
        }
        else
        {
            // Zeroing the UID on the shared object marks the slot as not found, and LongTapAction
            // then ignores it.
            mAlbumUnitBaseInfo.mUID = 0;
			UpdateUnitNo();
        }


        // ユニット水増し回避
        CSGameObject.SetActive(mGameObjectInfoDic[UNIT_IMAGE_ID].mGameObject, viewFlag);

        // The image, mask and both names follow viewFlag, while the number text stays visible in
        // both cases.
        CSGameObject.SetActive(mGameObjectInfoDic[UNIT_MASK_ID].mGameObject, viewFlag);
        CSGameObject.SetActive(mGameObjectInfoDic[CHAR_NAME_TEXT_ID].mGameObject, viewFlag);
        CSGameObject.SetActive(mGameObjectInfoDic[UNIT_NAME_TEXT_ID].mGameObject, viewFlag);
    }

    public void UpdateUnit()
    {
        // The UID is padded to 5 digits, so 12 gives "unit/00012/00012_2_1".
        string uid = mAlbumUnitBaseInfo.mUID.ToString("D5");
        CSAtlas.UpdateUnitPackTexture(mGameObjectInfoDic[UNIT_IMAGE_ID], "unit/" + uid + "/" + uid + "_2_1");
    }

    public void UpdateUnitNo()
    {
        // The sort number is padded to 4 digits, so 7 shows as "0007".
        CSTextGameObject.UpdateText(mGameObjectInfoDic[UNIT_NO_TEXT_ID], mAlbumUnitBaseInfo.mSort.ToString("D4"));
    }

    public void UpdateCharNameShort()
    {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[CHAR_NAME_TEXT_ID], mAlbumUnitBaseInfo.mCharNameShort.ToString());
    }

    public void UpdateUnitNameShort()
    {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[UNIT_NAME_TEXT_ID], mAlbumUnitBaseInfo.mUnitName.ToString());
    }

    public void LongTapAction(GameObject gameObject)
    {
        // Slots not yet found have UID 0.
        if (mAlbumUnitBaseInfo.mUID <= 0)
        {
            return;
        }
        
        CSUnit copyUnit = new CSUnit(CSUnit.mUnitGameObjectIDList);
        
        UnitUserInfo unitUserInfo = new UnitUserInfo();
        // A fresh UnitUserInfo is filled from the base info and set to level 1.
        unitUserInfo.CopyUnitBaseInfo(unitUserInfo, mAlbumUnitBaseInfo);
        unitUserInfo.mLv = 1;
        
        copyUnit.mUnitUserInfo = unitUserInfo;
        
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        // The unit is set on the modal first, and then the modal is opened.
        unitDetailModalScreen.mUnitReferenceObject = copyUnit;

        CSTransit.ViewUnitDetailModalScreen(TransitionID.unitDetail);
    }
}
