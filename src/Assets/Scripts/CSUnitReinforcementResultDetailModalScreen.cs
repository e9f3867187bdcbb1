/*
 * Modal screen that shows a unit after reinforcement. It fills a header for the unit in the unit
 * detail screen and holds a CSUnitReinforcementResultDetailSet whose object renders the stat
 * comparison. View(true) shows the sort system menu and refreshes both parts. The close button and
 * the set's enter button both lead to CloseButonTapActiton, which sets the BGM volume and transits
 * back to the unit detail screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitReinforcementResultDetailModalScreen : CSModalScreen
{
	/// <summary>
	/// SetActiveAll(true) runs before SetActive(false), so the screen starts hidden and View
	/// decides when it appears.
	/// </summary>
	public CSUnitReinforcementResultDetailModalScreen(Vector3 position)  : base(CSBaseParam.mGameObjectIDDic[TransitionID.detail], "UnitReinforcementResultDetailModalScreen")
	{
		mUnitReinforcementResultDetailSet = new CSUnitReinforcementResultDetailSet(CSUnitReinforcementResultDetailSet.mUnitReinforcementResultDetailSetGameObjectIDList);
		mGameObjectInfoDic[10199003].mTapAction = CloseButonTapActiton;

		mUnitReinforcementResultDetailSet.CreateParentChildRelationship(mGameObjectInfo);
		mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);
		SetActiveAll(true);
		SetActive(false);
	}
	
	public CSUnitReinforcementResultDetailSet mUnitReinforcementResultDetailSet { get; set; }
	
	public override void View(bool viewFlag)
	{
		SetActive(viewFlag);
		// Hiding skips the menu and the refresh, so data is only read when the screen opens.
		if(viewFlag == false)
		{
			return;
		}
		
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(viewFlag);
		UpdateParameter();
	}
	
	public void UpdateParameter()
	{
		// The unit header is filled first, then the stat comparison, which also sets mSuccessFlag
		// for the close sound.
		UpdateUnitParameter();
		mUnitReinforcementResultDetailSet.mUnitReinforcementResultDetailObject.UpdateStatusParameter();
	}
	public void UpdateUnitParameter()
	{
		CSUnitDetailModalScreen unitDetail = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		
		// Maps each attribute to a texture file name; an attribute missing from the map throws
		// KeyNotFoundException at the lookup below.
		Dictionary<AttributeType, string> attributeType = new Dictionary<AttributeType, string>()
		{
			{AttributeType.fi, GameObjectInfo.GetGameObjectInfo(12002).mFileName},
			{AttributeType.wi, GameObjectInfo.GetGameObjectInfo(12005).mFileName},
			{AttributeType.ea, GameObjectInfo.GetGameObjectInfo(12004).mFileName},
			{AttributeType.wa, GameObjectInfo.GetGameObjectInfo(12003).mFileName},
			{AttributeType.li, GameObjectInfo.GetGameObjectInfo(12006).mFileName},
			{AttributeType.da, GameObjectInfo.GetGameObjectInfo(12007).mFileName},
		};
		
		CSAtlas.UpdateTexture(mGameObjectInfoDic[10199005], attributeType[unitDetail.mUnitObject.mUnitUserInfo.mAttribute]);
		

		Dictionary<WeaponType, string> weaponType = new Dictionary<WeaponType, string>()
		{
			{WeaponType.archery, GameObjectInfo.GetGameObjectInfo(507001).mFileName},
			{WeaponType.book, GameObjectInfo.GetGameObjectInfo(507002).mFileName},
			{WeaponType.grapple, GameObjectInfo.GetGameObjectInfo(507003).mFileName},
			{WeaponType.greatsword, GameObjectInfo.GetGameObjectInfo(507004).mFileName},
			{WeaponType.guitar, GameObjectInfo.GetGameObjectInfo(507005).mFileName},
			{WeaponType.gun, GameObjectInfo.GetGameObjectInfo(507006).mFileName},
			{WeaponType.keyboard, GameObjectInfo.GetGameObjectInfo(507007).mFileName},
			{WeaponType.lance, GameObjectInfo.GetGameObjectInfo(507008).mFileName},
			{WeaponType.microphone, GameObjectInfo.GetGameObjectInfo(507009).mFileName},
			{WeaponType.scythes, GameObjectInfo.GetGameObjectInfo(507010).mFileName},
			{WeaponType.staff, GameObjectInfo.GetGameObjectInfo(507011).mFileName},
			{WeaponType.sword, GameObjectInfo.GetGameObjectInfo(507012).mFileName},
			{WeaponType.accessories, GameObjectInfo.GetGameObjectInfo(102013).mFileName},
		};
		// Same lookup pattern for the weapon icon, so every WeaponType in use needs an entry.
		CSAtlas.UpdateTexture(mGameObjectInfoDic[10199013], weaponType[unitDetail.mUnitObject.mUnitUserInfo.mWeapon]);
		
		ImageCorrection(mGameObjectInfoDic[10199012], unitDetail.mUnitObject.mUnitUserInfo.mUID);
		// The corrected unit image is shifted 100 units along x.
		TranslatePosition(mGameObjectInfoDic[10199012], new Vector3(100f, 0f, 0f));
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10199010], unitDetail.mUnitObject.mUnitUserInfo.mLv.ToString());
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10199006], unitDetail.mUnitObject.mUnitUserInfo.mCharName);
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10199008], unitDetail.mUnitObject.mUnitUserInfo.mUnitName);
		
		bool lockIconFlag = false;
		// Only a lock flag of exactly 1 shows the lock icon.
		if(unitDetail.mUnitObject.mUnitUserInfo.mLockFlag == 1)
		{
			lockIconFlag = true;
		}
		CSGameObject.SetActive(mGameObjectInfoDic[10199011].mGameObject, lockIconFlag);
		unitDetail.UpdateMaxStatusIcon(this, unitDetail.mUnitObject);
	}
	
	public void CloseButonTapActiton(GameObject gameObject)
	{
		// A sound setting of "0.00" leaves the volume untouched. Any other value is parsed and
		// scales the default, so "0.50" gives half of DEFAULT_BGM_VOLUME.
		if(CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND] != "0.00")
		{
			CSSound.mBGMObject.GetComponent<AudioSource>().volume = CSBaseParam.DEFAULT_BGM_VOLUME * float.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND]);
		}

		CSTransit.ViewUnitDetailModalScreen(TransitionID.unitReinforcementDetail);
	}
}
