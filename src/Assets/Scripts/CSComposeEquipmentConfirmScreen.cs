/*
 * Shows the confirmation step for equipment crafting and also runs the crafting itself.
 * UpdateParameter copies the six material totals from the compose screen into mAttributeCountDic.
 * It colors each total red when the player owns too few, and shows the make button only when every
 * total is covered. The make button only opens a message box.
 * ComposeEquipmentButtonTapActionCallback does the work: it consumes materials, attempts one item
 * per requested count, saves user data and stores each result in the compose screen's
 * mGetComposeEquipmentList. UpdateEquipmentParameter and TapActionCallback then walk that list
 * from the front, one result per tap, and return to the compose screen when it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSComposeEquipmentConfirmScreen : CSCommonScreen
{
    /// <summary>
    /// Maps each material item ID (111 to 116) to the text object that shows its required amount.
    /// The same keys index mAttributeCountDic and CSBaseParam.mItemUserInfo.
    /// </summary>
    public Dictionary<int, int> mCoinGameObjectIDDic;
    /// <summary>
    /// Reverse of the compose screen's button-to-weapon map. It looks up the selected weapon's
    /// button so that button's texture can be reused as the preview image.
    /// </summary>
    public Dictionary<WeaponType, int> mSelectWeaponTypeDic;
    /// <summary>
    /// Required batch total per material item ID, rebuilt on every UpdateParameter from the compose
    /// screen's list. InitComposeEquipmentConfirm reads it, so UpdateParameter must have run before
    /// that call.
    /// </summary>
    public Dictionary<int, int> mAttributeCountDic;

    public CSComposeEquipmentConfirmScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.composeEquipmentConfirm], "ComposeEquipmentConfirmScreen")
    {
        //コインのアイテムIDと必要数テキスト
        mCoinGameObjectIDDic = new Dictionary<int, int>() { { 111, 11201011 }, { 112, 11201012 }, { 113, 11201013 }, { 114, 11201014 }, { 115, 11201015 }, { 116, 11201016 } };
        //武器種と製作画面の武器ボタン
        mSelectWeaponTypeDic = new Dictionary<WeaponType, int>()
        {
            { WeaponType.sword, 112009 }, { WeaponType.greatsword, 112010 }, { WeaponType.archery, 112011 }, { WeaponType.scythes, 112012 },
            { WeaponType.lance, 112013 }, { WeaponType.staff, 112014 }, { WeaponType.grapple, 112015 }, { WeaponType.gun, 112016 },
            { WeaponType.book, 112017 }, { WeaponType.microphone, 112018 }, { WeaponType.keyboard, 112019 }, { WeaponType.guitar, 112020 },
            { WeaponType.accessories, 112021 },
        };
        // 11201031 is the make button and 11201032 the back button. 11201033 gets no action here
        // and is shown in place of the make button when materials run short.
        mGameObjectInfoDic[11201031].mTapAction = ComposeEquipmentButtonTapAction;
        mGameObjectInfoDic[11201032].mTapAction = ReturnButtonTapAction;

        // Builds the hierarchy and activates every object once, then hides the screen root until
        // View(true) shows it.
        CreateParentChildRelationship(mGameObjectInfo);
        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        // Hiding returns early, so headers and menus keep whatever state the next screen gives
        // them.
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

        // Amounts and button state are recomputed on every show, because the compose screen may
        // have changed the selection in between.
        UpdateParameter();
    }

    public void UpdateParameter()
    {
        // The compose screen owns the weapon type, batch size and material amounts; this method
        // only reads them.
        CSComposeEquipmentScreen commonScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];

        // Indices 0 to 5 of mAttributeCountList line up with item IDs 111 to 116, the same order
        // as the compose screen's mCoinGameObjectIDList.
        mAttributeCountDic = new Dictionary<int, int>
        {
			{111, commonScreen.mAttributeCountList[0]},
			{112, commonScreen.mAttributeCountList[1]},
			{113, commonScreen.mAttributeCountList[2]},
			{114, commonScreen.mAttributeCountList[3]},
			{115, commonScreen.mAttributeCountList[4]},
			{116, commonScreen.mAttributeCountList[5]},
		};

        // Stays true only if each of the six materials is covered by the player's possessions.
        bool yesEnableFlag = true;

        // The selected weapon type is mapped back to its compose-screen button, and that button's
        // file name is drawn as the preview. The next line shows the batch size.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[11201007], commonScreen.mGameObjectInfoDic[mSelectWeaponTypeDic[commonScreen.mSelectWeaponType]].mFileName);
        CSTextGameObject.UpdateText(mGameObjectInfoDic[11201008], "制作数" + commonScreen.mComposeEquipmentCount.ToString() + "個");

        foreach (int tempKey in mCoinGameObjectIDDic.Keys)
        {
            int tempAttributeID = tempKey;
            int tempGameObjectID = mCoinGameObjectIDDic[tempKey];

            Color tempColor = (Color)mGameObjectInfoDic[tempGameObjectID].mColor;

            // A material is short when the batch total exceeds what the player holds. For example,
            // 15 needed with 12 owned turns the number red and disables the make button, while
            // equal amounts count as enough.
            if (mAttributeCountDic[tempAttributeID] > CSBaseParam.mItemUserInfo[tempAttributeID].mPossessions)
            {
                tempColor = new Color(1f, 0f, 0f, 1f);
                yesEnableFlag = false;
            }
            else
            {
                tempColor = new Color(0f, 0f, 0f, 1f);
            }

            // Redraws the amount text at the object's current position, with a font size scaled by
            // the object's width and the chosen color.
            CSTextGameObject.UpdateText(mGameObjectInfoDic[tempGameObjectID], mAttributeCountDic[tempAttributeID].ToString()
                , new Vector3(mGameObjectInfoDic[tempGameObjectID].mGameObject.transform.position.x, mGameObjectInfoDic[tempGameObjectID].mGameObject.transform.position.y, mGameObjectInfoDic[tempGameObjectID].mGameObject.transform.position.z)
                , CSBaseParam.FONT_SIZE * mGameObjectInfoDic[tempGameObjectID].mWidth
                , mGameObjectInfoDic[tempGameObjectID].mTextAnchor
                , tempColor);
        }

        // Exactly one of the make button (11201031) and its replacement (11201033) is active at a
        // time.
        CSGameObject.SetActive(mGameObjectInfoDic[11201031].mGameObject, yesEnableFlag);
        CSGameObject.SetActive(mGameObjectInfoDic[11201033].mGameObject, !yesEnableFlag);
    }

    /// <summary>
    /// ｢もどるボタン「反応」関数
    /// </summary>
    /// <param name="gameObject"></param>
    private void ReturnButtonTapAction(GameObject gameObject)
    {
        // Returns to the compose screen without consuming anything.
        CSTransit.Transition(TransitionID.composeEquipment);
    }

    /// <summary>
    /// ｢つくるボタン」反応関数
    /// </summary>
    /// <param name="gameObject"></param>
    private void ComposeEquipmentButtonTapAction(GameObject gameObject)
    {
        ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 18);
    }

    /// <summary>
    /// ｢つくるボタン」反応関数
    /// </summary>
    /// <param name="gameObject"></param>
    public void ComposeEquipmentButtonTapActionCallback(GameObject gameObject)
    {
        // Reads the batch size and replaces the result list before any work, so results from an
        // earlier batch cannot mix into this one.
        CSComposeEquipmentScreen commonScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];
        int tempComposeEquipmentCount = commonScreen.mComposeEquipmentCount;
        commonScreen.mGetComposeEquipmentList = new List<int>();

        // Starts the sound, then activates the composition effect (InitComposeEquipmentConfirm
        // turns it on) before the loop runs.
        CSSound.MixStartSEPlay();
        InitComposeEquipmentConfirm();

        // Empties the shared DropItemInfo table before crafting.
        DropItemInfo.DropItemInfoDic.Clear();

        // One pass per requested item. Totals were multiplied by the batch size on the compose
        // screen, so dividing by it gives the exact per-item amount; for example, a total of 15
        // over 5 items gives 3.
        for (int i = 0; i < tempComposeEquipmentCount; i++)
        {
            // Process receives the weapon type and the per-item amounts of materials 4 and 5. A
            // positive result is the base ID of the new equipment; any other value is handled as a
            // failed attempt.
            int tempEquipmentBaseInfo = ComposeEquipInfo.Process(commonScreen.mSelectWeaponType
                , commonScreen.mAttributeCountList[4] / tempComposeEquipmentCount
                , commonScreen.mAttributeCountList[5] / tempComposeEquipmentCount
                );

            //マテリアル消費
            ItemUserInfo tempItemUserInfo = new ItemUserInfo();
            // Each material is deducted by its per-item amount whether or not the attempt
            // succeeded. MissionEventAction00008 is called per material only when the attempt
            // succeeded.
            for (int j = 0, jMax = commonScreen.mCoinGameObjectIDList.Count; j < jMax; j++)
            {
                tempItemUserInfo.GetNewItem(CSBaseParam.mItemUserInfo, commonScreen.mCoinGameObjectIDList[j], -(commonScreen.mAttributeCountList[j] / tempComposeEquipmentCount));
                if (tempEquipmentBaseInfo > 0)
                {
                    MissionEvent.MissionEventAction00008(commonScreen.mCoinGameObjectIDList[j], -commonScreen.mAttributeCountList[j] / tempComposeEquipmentCount);
                }
            }
            // Refreshes the coin header so the deductions show right away.
            CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(true);

            //装備製作
            if (tempEquipmentBaseInfo>0)
            {
                // When GetNewEquipment returns null, the result is recorded as -1 and the loop
                // stops. The remaining items of the batch are then neither attempted nor charged.
                EquipUserInfo tempEquipUserInfo = new EquipUserInfo();
                EquipUserInfo tempGetEquipmentUserInfo = tempEquipUserInfo.GetNewEquipment(CSBaseParam.mEquipBaseInfo, CSBaseParam.mEquipUserInfo, tempEquipmentBaseInfo);
                if (tempGetEquipmentUserInfo == null)
                {
                    commonScreen.mGetComposeEquipmentList.Add(-1);
                    break;
                }

                // Looks up the base record for MissionEventAction00006, then stores the new EUID.
                // Later code treats entries above zero as successes.
                EquipBaseInfo tempEquipmentBaseInfoClass = new EquipBaseInfo();
                tempEquipmentBaseInfoClass = tempEquipmentBaseInfoClass.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, tempEquipmentBaseInfo);
                MissionEvent.MissionEventAction00006(tempEquipmentBaseInfoClass);

                commonScreen.mGetComposeEquipmentList.Add(tempGetEquipmentUserInfo.mEUID);
            }
            else
            {
                // -1 marks a failed attempt, so the list holds one entry per attempt made.
                commonScreen.mGetComposeEquipmentList.Add(-1);
            }
        }
        
        //装備ユーザー情報保存
        EquipUserInfo tempEquipUserInfo2 = new EquipUserInfo();
        // Both user data files are written once, after the loop, covering every deduction and
        // every new equipment.
        tempEquipUserInfo2.SaveEquipUserInfo(CSBaseParam.mEquipUserInfo, "DataFile/User/EquipUserInfo_txt.bytes");

        //アイテムユーザー情報保存
        ItemUserInfo tempItemUserInfo2 = new ItemUserInfo();
        tempItemUserInfo2.SaveItemUserInfo(CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");

        ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(false);
        // Closes the message box and starts showing the first result.
        UpdateEquipmentParameter();
    }

    /// <summary>
    /// 制作した装備パラメーター更新
    /// </summary>
    public void UpdateEquipmentParameter()
    {
        CSComposeEquipmentScreen commonScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];

        // Only the front entry is shown. TapActionCallback removes it and calls this method again
        // for the next entry.
        if (commonScreen.mGetComposeEquipmentList[0] > 0)
        {
            EquipUserInfo tempGetEquipmentUserInfo = new EquipUserInfo();
            // Stores the created equipment on the compose screen and hands a new CSEquipment built
            // from it to the detail modal before opening the modal.
            tempGetEquipmentUserInfo = tempGetEquipmentUserInfo.GetEquipUserInfo(CSBaseParam.mEquipUserInfo, commonScreen.mGetComposeEquipmentList[0]);

            commonScreen.mEquipmentUserInfo = tempGetEquipmentUserInfo;
            CSEquipment tempCSEquipment = new CSEquipment(CSEquipment.mEquipmentGameObjectIDList);
            tempCSEquipment.UpdateEquipmentUserInfo(tempGetEquipmentUserInfo);
            ((CSEquipmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.equipmentDetail]).mEquipment = tempCSEquipment;

            CSTransit.ViewModalScreen(TransitionID.equipmentDetail);
        }
        else
        {
            // Failure box with a single OK button in the middle slot. Its tap goes to TapAction,
            // which advances to the next result.
            CSGeneralMessageBox tempMessageBox = ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]);
            string tempMessage = "失敗";
            List<string> tempButtonTextList = new List<string>() { string.Empty, "system/b_ok", string.Empty, };
            List<System.Action<GameObject>> tempTapActionList = new List<System.Action<GameObject>>() { null, TapAction, null };
            tempMessageBox.View(tempMessage, tempButtonTextList, tempTapActionList);
        }
    }

    /// <summary>
    /// ｢詳細ボタン」反応関数
    /// </summary>
    /// <param name="gameObject">｢詳細ボタン」GameObject情報</param>
    public void TapAction(GameObject gameObject)
    {
        TapActionCallback(gameObject);
    }

    private void TapActionCallback(GameObject gameObject)
    {
        CSComposeEquipmentScreen commonScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];

        // Only failure results were shown in the message box, so only then is the box closed
        // before advancing.
        if (commonScreen.mGetComposeEquipmentList[0] <= 0)
        {
            ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(false);
        }

        // Consumes the front result, so each tap shortens the list by one.
        commonScreen.mGetComposeEquipmentList.RemoveAt(0);

        // With entries left, the effect is re-initialized and the next result shown. For example,
        // a batch of 5 takes five taps to get back to the compose screen.
        if (commonScreen.mGetComposeEquipmentList.Count > 0)
        {
            InitComposeEquipmentConfirm();
            UpdateEquipmentParameter();
        }
        else
        {
            // Once the list is empty, BGM volume becomes the default times the stored sound
            // setting; for example, "0.50" gives half the default. A setting of exactly "0.00"
            // leaves the volume untouched.
            if (CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND] != "0.00")
            {
                CSSound.mBGMObject.GetComponent<AudioSource>().volume
                = CSBaseParam.DEFAULT_BGM_VOLUME * float.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND]);
            }

            CSTransit.Transition(TransitionID.composeEquipment);
        }
    }

    public void InitComposeEquipmentConfirmCamera()
    {
        // Matches the effect camera's orthographic size to the main camera's, so the effect
        // appears at the same scale as the screen.
        GameObject tempGameObject = CSGeneralEffects.mGeneralEffectGameObjectList["composition"];
        Camera tempCamera = tempGameObject.transform.FindChild("compositionCamera").GetComponent<Camera>();
        tempCamera.GetComponent<Camera>().orthographic = true;
        tempCamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;

        // Depth 2 with a depth-only clear makes this camera render after lower-depth cameras and
        // draw over their image instead of clearing it.
        tempCamera.depth = 2;

        tempCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
    }

    public void InitComposeEquipmentConfirmButton()
    {
        // Tapping this object calls CloseComposeEquipmentConfirm. The other three actions are
        // no-ops, and the remaining arguments are zeros, empty strings, null and the null texture
        // name.
        GameObjectInfo tempTapButtonGameObjectInfo = new GameObjectInfo(
            CloseComposeEquipmentConfirm, GameObjectInfo.NullAction, GameObjectInfo.NullAction, GameObjectInfo.NullAction
            , "nullTexture"
            , GT.button
            , 0, 0, 0
            , 1.0f, 1.0f, 1.0f
            , 0f, 0f, 0f
            , 0, 0, 0, 0, 0
            , "", "", "", ""
            , null
            , TextAnchor.UpperLeft);
        tempTapButtonGameObjectInfo.mExpandedAnimationInfo = null;


        // Binds the info to an existing object inside the effect instead of creating a new one. It
        // then adds CSButton and AudioSource and links the button back to the info, so taps reach
        // the action.
        tempTapButtonGameObjectInfo.mGameObject
            = CSGeneralEffects.mGeneralEffectGameObjectList["composition"].transform.FindChild("composition_update")
            .FindChild("b_ok2").FindChild("b_ok2_Res").gameObject;//ParentObject/composition/composition_update/b_ok2/b_ok2_Res
        tempTapButtonGameObjectInfo.mGameObject.AddComponent<CSButton>();
        tempTapButtonGameObjectInfo.mGameObject.AddComponent<AudioSource>();
        tempTapButtonGameObjectInfo.mGameObject.GetComponent<CSButton>().mGameObjectInfo = tempTapButtonGameObjectInfo;
    }

    /// <summary>
    /// 制作した装備確認：初期化
    /// </summary>
    public void InitComposeEquipmentConfirm()
    {
        CSUnitDetailModalScreen tempUnitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        // Sprite names per material item ID, matching the child names under
        // composition_update/ParentObject.
        Dictionary<int, string> tempFileNameDic = new Dictionary<int, string>();
        tempFileNameDic.Add(111, "coin_fire");
        tempFileNameDic.Add(112, "coin_wind");
        tempFileNameDic.Add(113, "coin_soil");
        tempFileNameDic.Add(114, "coin_water");
        tempFileNameDic.Add(115, "coin_light");
        tempFileNameDic.Add(116, "coin_dark");

        GameObject tempGameObject = CSGeneralEffects.mGeneralEffectGameObjectList["composition"].transform.FindChild("composition_update").gameObject;//ParentObject/composition/composition_update

        foreach (int tempAttributeID in tempFileNameDic.Keys)
        {
            string tempFileName = tempFileNameDic[tempAttributeID];
            // Materials used in this batch get their coin sprite plus a white_c sprite on the
            // first child. Unused materials have both sprites cleared, so nothing from an earlier
            // batch stays visible.
            if (mAttributeCountDic[tempAttributeID] > 0)
            {
                Vector2 tempVector2 = new Vector2(0.5f, 0.5f);
                Texture2D tempTexture2D = Resources.Load("composition/" + tempFileName) as Texture2D;
                // Each sprite covers the whole texture and has a centered pivot.
                Sprite tempSprite = Sprite.Create(tempTexture2D, new Rect(0f, 0f, tempTexture2D.width, tempTexture2D.height), tempVector2);
                tempSprite.name = tempSprite.texture.name;

                Texture2D tempTexture2D2 = Resources.Load("composition/" + "white_c") as Texture2D;
                Sprite tempSprite2 = Sprite.Create(tempTexture2D2, new Rect(0f, 0f, tempTexture2D2.width, tempTexture2D2.height), tempVector2);
                tempSprite2.name = tempSprite.texture.name;

                tempGameObject.transform.FindChild("ParentObject").FindChild(tempFileName).GetComponent<SpriteRenderer>().sprite = tempSprite;
                tempGameObject.transform.FindChild("ParentObject").FindChild(tempFileName).GetChild(0).GetComponent<SpriteRenderer>().sprite = tempSprite2;
            }
            else
            {
                tempGameObject.transform.FindChild("ParentObject").FindChild(tempFileName).GetComponent<SpriteRenderer>().sprite = null;
                tempGameObject.transform.FindChild("ParentObject").FindChild(tempFileName).GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            }
        }

        // The effect object is activated only after every sprite is set.
        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["composition"], true);
    }

    /// <summary>
    /// 制作した装備確認：終了関数
    /// </summary>
    /// <param name="gameObject"></param>
    public void CloseComposeEquipmentConfirm(GameObject gameObject)
    {
        // Only hides the effect; the result list and the screen state are left as they are.
        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["composition"], false);
    }
}
