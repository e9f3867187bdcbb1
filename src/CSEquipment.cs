/*
 * Drives one equipment tile whose parts are found by the IDs in mEquipmentGameObjectIDList.
 * UpdateEquipmentUserInfo is the entry point. It stores the info, then either reveals the tile and
 * runs the Update methods for weapon texture, rarity background, lock icon, name and level, or
 * falls back to SetEmptyFrame. Every instance shares the static weapon-to-file table that
 * UpdateEquipment reads. Taps go to whichever equipment screen is active, and long taps open the
 * detail modal for this tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSEquipment : CSObject {
	/// <summary>
	/// The Update methods index mGameObjectInfoDic by 102013, 102014, 102015, 102017 and 102019, so
	/// all of these must stay in this list.
	/// </summary>
	public static List<int> mEquipmentGameObjectIDList;
    /// <summary>
    /// Maps each WeaponType to the file name that UpdateEquipment applies to part 102013. Thirteen
    /// types have entries.
    /// </summary>
    public static Dictionary<WeaponType, string> mWeaponGameObjectFileNameList;

	static CSEquipment()
	{
		List<int> gameObjectIDList = new List<int>();
		gameObjectIDList.Add(102014);
		gameObjectIDList.Add(102013);
		gameObjectIDList.Add(102017);
		gameObjectIDList.Add(102015);
		gameObjectIDList.Add(102016);
		gameObjectIDList.Add(102018);
		gameObjectIDList.Add(102019);
		mEquipmentGameObjectIDList = gameObjectIDList;

        // This runs on first use of the type, so the game object table must already be loaded for
        // GetGameObjectInfo to answer.
        Dictionary<WeaponType, string> weaponGameObjectFileNameList = new Dictionary<WeaponType, string>();
        weaponGameObjectFileNameList.Add(WeaponType.archery, GameObjectInfo.GetGameObjectInfo(507001).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.book, GameObjectInfo.GetGameObjectInfo(507002).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.grapple, GameObjectInfo.GetGameObjectInfo(507003).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.greatsword, GameObjectInfo.GetGameObjectInfo(507004).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.guitar, GameObjectInfo.GetGameObjectInfo(507005).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.gun, GameObjectInfo.GetGameObjectInfo(507006).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.keyboard, GameObjectInfo.GetGameObjectInfo(507007).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.lance, GameObjectInfo.GetGameObjectInfo(507008).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.microphone, GameObjectInfo.GetGameObjectInfo(507009).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.scythes, GameObjectInfo.GetGameObjectInfo(507010).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.staff, GameObjectInfo.GetGameObjectInfo(507011).mFileName);
        weaponGameObjectFileNameList.Add(WeaponType.sword, GameObjectInfo.GetGameObjectInfo(507012).mFileName);
        // Accessories reuse the file name of part 102013, the same part whose texture
        // UpdateEquipment replaces.
        weaponGameObjectFileNameList.Add(WeaponType.accessories, GameObjectInfo.GetGameObjectInfo(102013).mFileName);
        mWeaponGameObjectFileNameList = weaponGameObjectFileNameList;
	}

	#region パブリックメソッド

	public CSEquipment(List<int> gameObjectIDList) : base(gameObjectIDList)
	{
        // Every part answers taps and long taps, not only the icon.
        foreach (int gameObjectID in mGameObjectInfoDic.Keys)
        {
            mGameObjectInfoDic[gameObjectID].mTapAction = TapAction;
            mGameObjectInfoDic[gameObjectID].mLongTapAction = LongTapAction;
        }
	}

	#endregion

	#region プロパティ

	public EquipUserInfo mEquipmentUserInfo{ get; set; }

	#endregion

	#region パブリックメソッド

	public void UpdateEquipmentUserInfo(EquipUserInfo equipmentUserInfo)
	{
		mEquipmentUserInfo = equipmentUserInfo;

		// An mEquipID of zero or below marks a placeholder slot, and containers built by
		// CSEquipmentSet start this way.
		if (mEquipmentUserInfo.mEquipID > 0)
		{
            // This re-shows the whole subtree, undoing an earlier SetEmptyFrame. A tile with no
            // parent skips this step.
            if (mGameObjectInfoList[0].mGameObject.transform.parent != null)
            {
                CSGameObject.SetActiveAll(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);
            }
            UpdateEquipment();
            UpdateEquipmentBackground();
            UpdateLockIcon();
            UpdateCharNameShort();
            UpdateLevel();
            DeleteAllEmptyFrame();
		}
		else
		{
			SetEmptyFrame();
		}
	}

    public void UpdateEquipment()
    {
        // A weapon type with no entry in the table throws KeyNotFoundException.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[102013], mWeaponGameObjectFileNameList[mEquipmentUserInfo.mWeapon]);
    }

    public void UpdateEquipmentBackground()
    {
        // The last character of the base name is dropped and the rank is appended, so a name like
        // bg1 with rank 4 becomes bg4.
        string prefix = CSBaseParam.mGameObjectInfoBase[102014].mFileName.Substring(0, CSBaseParam.mGameObjectInfoBase[102014].mFileName.Length - 1);

        CSAtlas.UpdateTexture(mGameObjectInfoDic[102014], prefix + mEquipmentUserInfo.mRareRank);
    }

    public void UpdateLockIcon()
    {
        bool lockFlag;

        // Any nonzero flag shows the lock icon.
        if (mEquipmentUserInfo.mLockFlag == 0)
        {
            lockFlag = false;
        }
        else
        {
            lockFlag = true;
        }

        CSGameObject.SetActive(mGameObjectInfoDic[102017].mGameObject, lockFlag);
    }

    public void UpdateCharNameShort()
    {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[102015], mEquipmentUserInfo.mName.ToString());
    }

    public void UpdateLevel()
    {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[102019], mEquipmentUserInfo.mLv.ToString());
    }

    public void SetEmptyFrame()
    {
        if (mGameObjectInfoList[0].mGameObject.transform.parent == null)
        {
            return;
        }

        // Everything under the parent is hidden, then the parent is shown again. The base
        // background then replaces any rarity texture and is made visible.
        CSGameObject.SetActiveAll(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, false);

        CSGameObject.SetActive(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);
        
        CSAtlas.UpdateTexture(mGameObjectInfoDic[102014], CSBaseParam.mGameObjectInfoBase[102014].mFileName);
        CSGameObject.SetActive(mGameObjectInfoDic[102014].mGameObject, true);
    }

    public void DeleteAllEmptyFrame()
    {
    }

    public void TapAction(GameObject gameObject)
    {
        // The map is rebuilt on every tap, and both lookups and casts run each time. Both screens
        // must therefore be registered with these types.
        Dictionary<TransitionID, System.Action<CSEquipment>> tapActionDic = new Dictionary<TransitionID, System.Action<CSEquipment>>();

        tapActionDic.Add(TransitionID.equipmentList, ((CSEquipmentListScreen)CSCommonScreen.mCommonScreenDic[TransitionID.equipmentList]).EquipmentTapAction);
        tapActionDic.Add(TransitionID.unitEquipmentDetail, ((CSUnitEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitEquipmentDetail]).EquipmentTapAction);

        // The modal transition wins over the screen transition. If neither matches, the tap does
        // nothing.
        if (tapActionDic.ContainsKey(CSTransit.mModalTransitionID))
        {
            tapActionDic[CSTransit.mModalTransitionID](this);
        }
        else if (tapActionDic.ContainsKey(CSTransit.mTransitionID))
        {
            tapActionDic[CSTransit.mTransitionID](this);
        }
    }

    public void LongTapAction(GameObject gameObject)
    {
        // Empty slots ignore long taps.
        if (mEquipmentUserInfo.mEquipID <= 0)
        {
            return;
        }

        ((CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail]).mEquipment = this; 

        // The modal already holds this tile when it is opened.
        CSTransit.ViewModalScreen(TransitionID.equipmentDetail);
    }

    #endregion
}
