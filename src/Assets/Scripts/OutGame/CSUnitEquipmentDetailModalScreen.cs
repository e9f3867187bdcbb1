/*
 * Runs the unit equipment detail modal. It builds the equipment set under its root and fills a
 * header from the unit chosen on the unit detail screen. Taps on equipment become selections kept
 * in two static dictionaries: one for items with a negative mEUID and one for the rest. Each
 * dictionary holds at most one entry, because a new pick clears it first.
 * CSUnitEquipmentDetailObject reads these dictionaries to pick its buttons and preview values, so
 * refresh calls follow every change.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitEquipmentDetailModalScreen : CSModalScreen {
	/// <summary>
	/// Holds the selected item that has a non-negative mEUID and an mEquipID above zero. It is
	/// static, so it lasts across View calls and is shared with the detail object.
	/// </summary>
	public static			Dictionary<int, EquipUserInfo> mSelectingEquipmentObjercts			= new Dictionary<int, EquipUserInfo>();
	/// <summary>
	/// Holds the selected item that has a negative mEUID; the detail object's remove and exchange
	/// actions read from it.
	/// </summary>
	public static			Dictionary<int, EquipUserInfo> mSelectingEquipmentingObjercts			= new Dictionary<int, EquipUserInfo>();

    public CSUnitEquipmentDetailSet mUnitEquipmentDetailSet { get; set; }

    /// <summary>
    /// The set is created and put under this screen's root before the root is moved to the given
    /// position.
    /// </summary>
    public CSUnitEquipmentDetailModalScreen(Vector3 position):base(CSBaseParam.mGameObjectIDDic[TransitionID.detail], "UnitEquipmentDetailModalScreen"){
        mUnitEquipmentDetailSet = new CSUnitEquipmentDetailSet(CSUnitEquipmentDetailSet.mUnitEquipmentDetailSetGameObjectIDList);

		mGameObjectInfoDic[10199003].mTapAction = CloseButonTapActiton;

        mUnitEquipmentDetailSet.CreateParentChildRelationship(mGameObjectInfo);

        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // Turns every part on, then hides the screen itself, so it starts hidden until View(true)
        // shows it.
        SetActiveAll(true);
        SetActive(false);
	}

    /// <summary>
    /// Hiding only deactivates. Showing also refreshes, so values are read again each time the
    /// screen opens.
    /// </summary>
    public override void View(bool viewFlag){
        SetActive(viewFlag);
        if (viewFlag == false){
            return;
        }

        UpdateParameter();
    }

    /// <summary>
    /// Refreshes the header first, then the set, then the detail object's buttons, status values
    /// and skill labels.
    /// </summary>
    public void UpdateParameter(){
        UpdateUnitParameter();

        mUnitEquipmentDetailSet.UpdateParameter();

        mUnitEquipmentDetailSet.mUnitEquipmentDetailObject.UpdateParameter();
        mUnitEquipmentDetailSet.mUnitEquipmentDetailObject.UpdateStatusParameter();
    }

    public void UpdateUnitParameter(){
        // The unit shown is the one held by the unit detail screen; the cast throws if that entry
        // is another screen type.
        CSUnitDetailModalScreen cSUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        // Maps the unit's attribute to a sprite file name taken from a GameObjectInfo entry; an
        // attribute missing from these keys makes the indexer throw KeyNotFoundException.
        Dictionary<AttributeType, string> attributeDic = new Dictionary<AttributeType, string>(){
            {AttributeType.fi, GameObjectInfo.GetGameObjectInfo(12002).mFileName}, 
            {AttributeType.wi, GameObjectInfo.GetGameObjectInfo(12005).mFileName}, 
            {AttributeType.ea, GameObjectInfo.GetGameObjectInfo(12004).mFileName}, 
            {AttributeType.wa, GameObjectInfo.GetGameObjectInfo(12003).mFileName}, 
            {AttributeType.li, GameObjectInfo.GetGameObjectInfo(12006).mFileName}, 
            {AttributeType.da, GameObjectInfo.GetGameObjectInfo(12007).mFileName}, 
        };
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199005], attributeDic[cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mAttribute]);

        // Works the same way for the weapon type; each key maps to the file name of one
        // GameObjectInfo entry.
        Dictionary<WeaponType, string> weaponDic = new Dictionary<WeaponType, string>(){
            {WeaponType.archery		, GameObjectInfo.GetGameObjectInfo(507001).mFileName}, 
            {WeaponType.book		, GameObjectInfo.GetGameObjectInfo(507002).mFileName}, 
            {WeaponType.grapple		, GameObjectInfo.GetGameObjectInfo(507003).mFileName}, 
            {WeaponType.greatsword	, GameObjectInfo.GetGameObjectInfo(507004).mFileName}, 
            {WeaponType.guitar		, GameObjectInfo.GetGameObjectInfo(507005).mFileName}, 
            {WeaponType.gun			, GameObjectInfo.GetGameObjectInfo(507006).mFileName}, 
            {WeaponType.keyboard	, GameObjectInfo.GetGameObjectInfo(507007).mFileName}, 
            {WeaponType.lance		, GameObjectInfo.GetGameObjectInfo(507008).mFileName}, 
            {WeaponType.microphone	, GameObjectInfo.GetGameObjectInfo(507009).mFileName}, 
            {WeaponType.scythes		, GameObjectInfo.GetGameObjectInfo(507010).mFileName}, 
            {WeaponType.staff		, GameObjectInfo.GetGameObjectInfo(507011).mFileName}, 
            {WeaponType.sword		, GameObjectInfo.GetGameObjectInfo(507012).mFileName}, 
			{WeaponType.accessories	, GameObjectInfo.GetGameObjectInfo(102013).mFileName}, 
        };
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199013], weaponDic[cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mWeapon]);


        ImageCorrection(mGameObjectInfoDic[10199012], cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mUID);
        TranslatePosition(mGameObjectInfoDic[10199012], new Vector3(100.0f , 0.0f, 0.0f));


        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199010], cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mLv.ToString());
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199006], cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mCharName);
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199008], cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mUnitName);


        // The lock icon is shown only when mLockFlag is exactly 1; any other value hides it.
        bool flag = false;
        if (cSUnitDetailModalScreen.mUnitObject.mUnitUserInfo.mLockFlag == 1) {
            flag = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[10199011].mGameObject, flag);

        cSUnitDetailModalScreen.UpdateMaxStatusIcon(this, cSUnitDetailModalScreen.mUnitObject);
    }

    /// <summary>
    /// A close tap hands control back to the unit detail screen.
    /// </summary>
    private void CloseButonTapActiton(GameObject gameObject){
        CSTransit.ViewUnitDetailModalScreen(TransitionID.unitDetail);
    }

	/// <summary>
	/// Toggles the tapped item's selection. An active 102016 child marks the item as selected, and
	/// that child is flipped at the end of each branch to match the new state.
	/// </summary>
	public void EquipmentTapAction(CSEquipment equipmentObject){
		bool flag = CSGameObject.ActiveSelf(equipmentObject.mGameObjectInfoDic[102016].mGameObject);

        // Items with a negative mEUID go into mSelectingEquipmentingObjercts. A new pick empties
        // that dictionary and redraws before storing, and it resets the page to 0.
        if (equipmentObject.mEquipmentUserInfo.mEUID < 0) {
            if (flag) {
                mSelectingEquipmentingObjercts.Remove(equipmentObject.mEquipmentUserInfo.mEUID);
            } else {
                if (mSelectingEquipmentingObjercts.Count >= 1){
					mSelectingEquipmentingObjercts.Clear();

                    mUnitEquipmentDetailSet.UpdateEquipmentingParameter();
                    mUnitEquipmentDetailSet.UpdateEquipmentParameter();
                    mUnitEquipmentDetailSet.mUnitEquipmentDetailObject.UpdateStatusParameter();
                }

				mSelectingEquipmentingObjercts[equipmentObject.mEquipmentUserInfo.mEUID] = equipmentObject.mEquipmentUserInfo;
                mUnitEquipmentDetailSet.mPageIndex = 0;
			}
            mUnitEquipmentDetailSet.UpdateEquipmentParameter();
            mUnitEquipmentDetailSet.mUnitEquipmentDetailObject.UpdateStatusValue();
			CSGameObject.SetActive(equipmentObject.mGameObjectInfoDic[102016].mGameObject, !flag);
        } else {
            // Items with an mEquipID of zero or less return at once, leaving the marker, the
            // selections and the buttons unchanged.
            if (equipmentObject.mEquipmentUserInfo.mEquipID <= 0) {
                return;
            }

            if (flag) {
                mSelectingEquipmentObjercts.Remove(equipmentObject.mEquipmentUserInfo.mEUID);
            } else {
                if (mSelectingEquipmentObjercts.Count >= 1){
                    mSelectingEquipmentObjercts.Clear();

                    mUnitEquipmentDetailSet.UpdateEquipmentParameter();
                    mUnitEquipmentDetailSet.mUnitEquipmentDetailObject.UpdateStatusParameter();
                }

                mSelectingEquipmentObjercts[equipmentObject.mEquipmentUserInfo.mEUID] = equipmentObject.mEquipmentUserInfo;
            }

            mUnitEquipmentDetailSet.mUnitEquipmentDetailObject.UpdateStatusValue();
            CSGameObject.SetActive(equipmentObject.mGameObjectInfoDic[102016].mGameObject, !flag);
        }

		// This runs after both branches so the remove and exchange buttons follow the new
		// selections.
		mUnitEquipmentDetailSet.mUnitEquipmentDetailObject.UpdateButtonParameter();
	}
}
