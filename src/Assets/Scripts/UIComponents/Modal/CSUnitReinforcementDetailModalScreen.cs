/*
 * Shows a unit's reinforcement detail as a modal screen. The constructor builds the detail set
 * from its static ID list, wires the close button, parents the set under this screen's object,
 * moves the screen to the given position, and leaves it hidden. View(true) also shows the sort
 * system menu and refreshes everything. UpdateParameter fills this screen's header from the unit
 * held by the unit detail modal screen, then has the detail set refresh itself and its status
 * object. Closing sets the BGM volume from the sound setting and transits back to the unit detail
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitReinforcementDetailModalScreen : CSModalScreen
{
    public CSUnitReinforcementDetailModalScreen(Vector3 position) : base(CSBaseParam.mGameObjectIDDic[TransitionID.detail], "UnitReinforcementDetailModalScreen")
    {
        mUnitReinforcementDetailSet = new CSUnitReinforcementDetailSet(CSUnitReinforcementDetailSet.mUnitReinforcementDetailSetGameObjectIDList);

        // The dictionary must already contain 10199003, or the indexer throws
        // KeyNotFoundException.
        mGameObjectInfoDic[10199003].mTapAction = CloseButonTapActiton;

        mUnitReinforcementDetailSet.CreateParentChildRelationship(mGameObjectInfo);


        // All children are activated first and the root is deactivated afterwards, so the screen
        // stays hidden until View is called.
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        //アクティブ化
        SetActiveAll(true);

        //自身を非表示化
        SetActive(false);
    }


    public CSUnitReinforcementDetailSet mUnitReinforcementDetailSet { get; set; }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        // Hiding only deactivates this screen; the sort menu is not hidden here and nothing is
        // refreshed.
        if (!viewFlag)
        {
            return;
        }

        CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(viewFlag);
        
        UpdateParameter();
    }

    public void UpdateParameter()
    {
        UpdateUnitParameter();
        mUnitReinforcementDetailSet.UpdateParameter();

        mUnitReinforcementDetailSet.mUnitReinforcementDetailObject.UpdateStatusParameter();
    }

    public void UpdateUnitParameter()
    {
        // The cast throws if the entry under unitDetail is not a CSUnitDetailModalScreen. Every
        // value below comes from whichever unit that screen currently holds, so that screen must
        // hold one before this screen is shown.
        var UnitDetailModalScreen = (CSUnitDetailModalScreen)mModalScreenDic[TransitionID.unitDetail];

        // These lookup tables are rebuilt on every call. An attribute or weapon with no entry
        // makes the indexer below throw KeyNotFoundException.
        Dictionary<AttributeType, string> attributeImageNameDic = new Dictionary<AttributeType, string>
        {
            {AttributeType.fi, GameObjectInfo.GetGameObjectInfo(12002).mFileName}, 
            {AttributeType.wi, GameObjectInfo.GetGameObjectInfo(12005).mFileName}, 
            {AttributeType.ea, GameObjectInfo.GetGameObjectInfo(12004).mFileName}, 
            {AttributeType.wa, GameObjectInfo.GetGameObjectInfo(12003).mFileName}, 
            {AttributeType.li, GameObjectInfo.GetGameObjectInfo(12006).mFileName}, 
            {AttributeType.da, GameObjectInfo.GetGameObjectInfo(12007).mFileName}, 
        };

        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199005], attributeImageNameDic[UnitDetailModalScreen.mUnitObject.mUnitUserInfo.mAttribute]);
        
        Dictionary<WeaponType, string> weaponImageNameDic = new Dictionary<WeaponType, string>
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

        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199013], weaponImageNameDic[UnitDetailModalScreen.mUnitObject.mUnitUserInfo.mWeapon]);

        //キャラクター画像修正
        ImageCorrection(mGameObjectInfoDic[10199012], UnitDetailModalScreen.mUnitObject.mUnitUserInfo.mUID);
        // The image is moved by 100 on x only after ImageCorrection has run for this unit's ID.
        TranslatePosition(mGameObjectInfoDic[10199012], new Vector3(100, 0, 0));

        //レベル
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199010], UnitDetailModalScreen.mUnitObject.mUnitUserInfo.mLv.ToString());

        //キャラ名
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199006], UnitDetailModalScreen.mUnitObject.mUnitUserInfo.mCharName);

        //英雄名(上段固定)
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199008], UnitDetailModalScreen.mUnitObject.mUnitUserInfo.mUnitName);

        //ロックマーク
        bool flag = false;
        // Only the exact value 1 shows the lock mark; any other value hides it.
        if (UnitDetailModalScreen.mUnitObject.mUnitUserInfo.mLockFlag == 1) flag = true;
        CSGameObject.SetActive(mGameObjectInfoDic[10199011].mGameObject, flag);

        //パラメーターアイコン
        UnitDetailModalScreen.UpdateMaxStatusIcon(this, UnitDetailModalScreen.mUnitObject);
    }

    private void CloseButonTapActiton(GameObject gameObject)
    {
        // This is a string comparison, so only the exact text "0.00" skips the volume update. Any
        // other text is parsed, for example "0.50" gives DEFAULT_BGM_VOLUME * 0.5. float.Parse
        // throws on text that is not a number.
        if (CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND] != "0.00")
        {
            CSSound.mBGMObject.GetComponent<AudioSource>().volume = CSBaseParam.DEFAULT_BGM_VOLUME * float.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND]);
        }

        CSTransit.ViewUnitDetailModalScreen(TransitionID.unitDetail);
    }
}
