/*
 * Runs the adventure (scenario dialogue) screen. It hides the system menus and resets or resumes
 * the scenario message index, then advances one message per tap. The static UpdateViewingMessage
 * types out the current line one character at a time on repeated calls. Each message refreshes the
 * speaker name, the left and right character head and face images, and the background sprite.
 * mCharacterPosition, mCharacterUID, mCharacterExpression, mBaloonPosition and
 * mBackgroundImageName are public, and the per-message code reads them as it stands. When
 * ViewNextMessage leaves no message, the tap starts a transition to the investigate map.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

//ADV画面
public class CSADVScreen : CSCommonScreen
{
    /// <summary>
    /// Character slots to redraw on the next message: 1 is left and 2 is right. The tap handler
    /// clears this list after each message, so it must be filled again before the next tap.
    /// </summary>
    public List<int> mCharacterPosition;  //要表示するキャラクターの位置
    /// <summary>
    /// Keyed by slot (1 or 2). A value of -1 hides that slot's images. Any other value is
    /// zero-padded to five digits for the texture path.
    /// </summary>
    public Dictionary<int, int> mCharacterUID;  //キャラクターのUID       //外部参照用//staticにしてはダメ
    /// <summary>
    /// Keyed by slot. Its value is appended after "_3_" to build the face texture name and the
    /// image-info key.
    /// </summary>
    public Dictionary<int, int> mCharacterExpression;  //キャラクターのExpression  //外部参照用//staticにしてはダメ

    /// <summary>
    /// The typed-out prefix of the current message, which grows by one character at a time. Its
    /// length compared with the full message decides whether a tap finishes typing or moves on.
    /// </summary>
    private string mViewingMessage;
    /// <summary>
    /// Position of the last character appended to mViewingMessage. Each timed step first increments
    /// it and then takes the character at that position.
    /// </summary>
    private int mViewingMessageIndex;

    /// <summary>
    /// Object IDs of the right slot's images: index 0 is the head and index 1 is the face, matching
    /// how SetTalkCharacterView reads them.
    /// </summary>
    public List<int> mRightCharImageID;
    public List<int> mLeftCharImageID;
    
    //外部参照用//staticにしてはダメ
    public string mBackgroundImageName;

    //発言者吹き出し位置
    public int mBaloonPosition
    {
        // Used as the windowsPosition key into SetTalkCharacterView's frame table, so only 0 to 3
        // are valid.
        get;
        set;
    }
    
    /// <summary>
    /// Static, so all instances share one typing timer. It is set when the class is first
    /// initialised and reset after each character is added.
    /// </summary>
    static float lastTime = Time.timeSinceLevelLoad;

    /// <summary>
    /// Binds the screen to the adv object ID list. The tap handler must be wired to object 300001
    /// before parenting, and SetActiveAll(true) then SetActive(false) activates every child while
    /// leaving the screen itself hidden.
    /// </summary>
    public CSADVScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.adv], "ADVScreen")
    {
        mCharacterPosition = new List<int>();
        mCharacterUID = new Dictionary<int, int>();
        mCharacterExpression = new Dictionary<int, int>();
        //キャラクター画像(頭,表情)
        mLeftCharImageID = new List<int>() { 300008, 300009 };
        mRightCharImageID = new List<int>() { 300010, 300016 };
        mViewingMessage = string.Empty;
        //画面タップで次のメッセージ
        mGameObjectInfoDic[300001].mTapAction = ADVTapAction;

        CreateParentChildRelationship(mGameObjectInfo);
        SetActiveAll(true);
        SetActive(false);
    }

    //画面表示
    public override void View(bool viewFlag)
    {
        // Hiding only deactivates the screen. Header menus and message state are left untouched
        // until the next View(true).
        SetActive(viewFlag);

        if (viewFlag == false)
        {
            return;
        }
        CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);

        // Runs on every show, so the message index and character images are reset or resumed each
        // time the screen opens.
        UpdateParameter();
    }

    //パラメータ更新
    public void UpdateParameter()
    {
        // A value other than -1 marks a return from battle. Playback resumes at that message, and
        // the marker is reset to -1 so the next plain entry starts at message 0.
        if (CSMessage.mBattleExitIndex != -1)
        {
            CSBaseParam.mScenarioMessage.mMessageIndex = CSMessage.mBattleExitIndex;
            CSMessage.mBattleExitIndex = -1;
        }
        else
        {
            CSBaseParam.mScenarioMessage.mMessageIndex = 0;
        }
        
        CSMessage.mCharacterUID.Clear();
        
        // Integer division groups map areas by tens, e.g. a mMapAreaID of 123 gives areaId 12, so
        // areas 120 to 129 share one texture list.
        int areaId = CSBaseParam.mMapAreaID / 10;
        if (CSBaseParam.mScenarioTextureInfo.ContainsKey(areaId))
        {
            // The UID list is rebuilt from scratch for this area group. If the area group has no
            // entry, the list stays empty.
            foreach (ScenarioTextureInfo scenarioTextureInfo in CSBaseParam.mScenarioTextureInfo[areaId])
            {
                CSMessage.mCharacterUID.Add(scenarioTextureInfo.mUID);
            }
        }
                
        // Both character slots start hidden. The loop count comes from the right list and also
        // indexes the left list, so both lists must keep the same length (two here).
        for (int i = 0, c = mRightCharImageID.Count; i < c; i++)
        {
            CSGameObject.SetActive(mGameObjectInfoDic[mRightCharImageID[i]].mGameObject, false);
            CSGameObject.SetActive(mGameObjectInfoDic[mLeftCharImageID[i]].mGameObject, false);
        }
    }

    //Tap時アクション
    public void ADVTapAction(GameObject gameObject)
    {
        // While the ADVDetail modal is shown and its turn-down flag is still false, taps are
        // ignored so that the modal's animation is not interrupted.
        if (CSGameObject.ActiveSelf(CSGeneralEffects.mGeneralEffectGameObjectList["ADVDetail"]))
        {
            if (CSGeneralEffects.mGeneralEffectGameObjectList["ADVDetail"].transform.GetChild(0).GetComponent<CSADVDetailModalScreen>().mTurnDownFlag == false)
            {
                return;
            }
        }
        //セリフ文を全て表示するまで
        if (CSBaseParam.mScenarioMessage.mViewMessage != null && mViewingMessage.Length < CSBaseParam.mScenarioMessage.mViewMessage.Length)
        {
            // With skipping off, a tap during typing does nothing and the timed typing continues.
            // With skipping on, the whole line is shown at once and the blink marker appears.
            if (CSBaseParam.ADVMessageSkipFlag == true)
            {
                mViewingMessage = CSBaseParam.mScenarioMessage.mViewMessage;
                mViewingMessageIndex = CSBaseParam.mScenarioMessage.mViewMessage.Length;
                //表示するメッセージを更新
                CSTextGameObject.UpdateText(mGameObjectInfoDic[300007], 
                                            mViewingMessage,
                                            new Vector3(
                                                mGameObjectInfoDic[300007].mGameObject.transform.position.x, 
                                                mGameObjectInfoDic[300007].mGameObject.transform.position.y, 
                                                mGameObjectInfoDic[300007].mGameObject.transform.position.z), 
                                            CSBaseParam.FONT_SIZE * mGameObjectInfoDic[300007].mWidth, 
                                            mGameObjectInfoDic[300007].mTextAnchor, 
                                            mGameObjectInfoDic[300007].mColor);
                //ブリンク信号の更新
                CSGameObject.SetActive(mGameObjectInfoDic[300004].mGameObject, true);
            }
            // Returning here keeps the current message. Only a tap after the line is fully shown
            // advances to the next one.
            return;
        }
        //表示していたメッセージをリセット
        CSTextGameObject.UpdateText(mGameObjectInfoDic[300006], string.Empty);
        // The speaker name and body text are cleared before advancing, so a stale line never stays
        // up while the screen transitions.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[300007], string.Empty);

        // This advances the shared scenario message. A null mViewMessage afterwards means the
        // scenario has ended.
        CSBaseParam.mScenarioMessage.ViewNextMessage();
        //メッセージがない場合は画面遷移を実行
        if (CSBaseParam.mScenarioMessage.mViewMessage == null)
        {
            //サイドバー遷移時にスキップ
            if (CSGameObject.ActiveSelf(mCommonScreenDic[TransitionID.home].mGameObjectInfo.mGameObject)) { return; }
            else if (CSGameObject.ActiveSelf(mCommonScreenDic[TransitionID.battle].mGameObjectInfo.mGameObject)) { return; }

            // If the home or battle screen is already active, or the transit animation is running,
            // the method returns early so that a second tap cannot start another transition.
            CSTransitAnimation transitAnimation = CSGeneralEffects.mGeneralEffectGameObjectList["Transit"].transform.GetChild(1).GetComponent <CSTransitAnimation>();
            if (transitAnimation.mTransitFlag) { return; }

            // These flags are set just before the transition, so the map screen sees the event as
            // complete and does not move to the next spot.
            CSInvestigateMapScreen.mEventCompleteFlag = true;
            CSVerticalMapSpotListScreen.mNextSpotFlag = false;

            CSTransit.Transition(TransitionID.investigateMap);
        }
        //メッセージがある場合
        else
        {
            // Typing restarts for each message. The first character is placed here at index 0, and
            // UpdateViewingMessage then adds the rest from index 1 onwards.
            mViewingMessage = string.Empty;
            mViewingMessageIndex = 0;

            if (CSBaseParam.mScenarioMessage.mViewMessage.Length > 0)
            {
                mViewingMessage += CSBaseParam.mScenarioMessage.mViewMessage.Substring(mViewingMessageIndex, 1);
                //ブリンク信号の更新
                CSGameObject.SetActive(mGameObjectInfoDic[300004].mGameObject, false);
            }
            //ブリンク信号の更新
            else
            {
                // An empty message has nothing to type, so the blink marker is shown at once.
                // UpdateViewingMessage also sees length 0 >= 0 and keeps it shown.
                mViewingMessage = string.Empty;
                CSGameObject.SetActive(mGameObjectInfoDic[300004].mGameObject, true);
            }

            //表示するメッセージ文を更新
            CSTextGameObject.UpdateText(mGameObjectInfoDic[300007],
                                        CSBaseParam.mScenarioMessage.mViewMessage,
                                        new Vector3(
                                            mGameObjectInfoDic[300007].mGameObject.transform.position.x, 
                                            mGameObjectInfoDic[300007].mGameObject.transform.position.y, 
                                            mGameObjectInfoDic[300007].mGameObject.transform.position.z),
                                        CSBaseParam.FONT_SIZE * mGameObjectInfoDic[300007].mWidth,
                                        mGameObjectInfoDic[300007].mTextAnchor,
                                        mGameObjectInfoDic[300007].mColor);
            //発言者名の更新
            CSTextGameObject.UpdateText(mGameObjectInfoDic[300006],
                                        CSBaseParam.mScenarioMessage.mSpeaker,
                                        new Vector3(
                                            mGameObjectInfoDic[300006].mGameObject.transform.position.x,
                                            mGameObjectInfoDic[300006].mGameObject.transform.position.y,
                                            mGameObjectInfoDic[300006].mGameObject.transform.position.z),
                                        CSBaseParam.FONT_SIZE * mGameObjectInfoDic[300006].mWidth,
                                        mGameObjectInfoDic[300006].mTextAnchor,
                                        mGameObjectInfoDic[300006].mColor);

            //表示キャラクターを更新
            if (mCharacterPosition.Count <= 0)
            {
                // Slot 0 only sets the message frame visibility from mBaloonPosition and leaves
                // both character images as they are.
                SetTalkCharacterView(mBaloonPosition, 0);
            }
            else
            {
                foreach (int characterPosition in mCharacterPosition)
                {
                    SetTalkCharacterView(mBaloonPosition, characterPosition);
                }
            }
            //表示キャラクターのクリア
            mCharacterPosition.Clear();

            // The background atlas entry is created lazily. Its stored name is then used to skip
            // rebuilding the sprite when the background has not changed.
            if (CSBaseParam.mAtlasList.ContainsKey(AtlasType.background) == false)
            {
                //背景アトラスがない場合は作成する
                CSBaseParam.mAtlasList[AtlasType.background] = new CSAtlas();
            }

            //背景更新
            if (CSBaseParam.mAtlasList[AtlasType.background].mBackgroundImageName != mBackgroundImageName)
            {
                CSBaseParam.mAtlasList[AtlasType.background].mBackgroundImageName = mBackgroundImageName;
                // The sprite is rebuilt only when the name differs from the last one loaded.
                Sprite backgroundSprite = CSSprite.CreateBackgroundSprite(mBackgroundImageName);
                GameObject backgroundQuad = CSGameObject.mBackgroundQuadCameraGameObject.transform.GetChild(0).gameObject;
                backgroundQuad.GetComponent<SpriteRenderer>().sprite = backgroundSprite;
                backgroundQuad.GetComponent<SpriteRenderer>().sprite.name = backgroundSprite.name;
                // Dividing by the texture size stretches any image to a fixed 1920-by-1080 scale.
                // For example, a 960-by-540 texture gets a scale of about (2, 2, 1).
                backgroundQuad.transform.localScale = new Vector3(1920.0001f / backgroundQuad.GetComponent<SpriteRenderer>().sprite.texture.width, 1080f / backgroundQuad.GetComponent<SpriteRenderer>().sprite.texture.height,
                                                       1f);
            }
        }
    }

    //発言者キャラクター表示設定
    public void SetTalkCharacterView(int windowsPosition, int characterPosition)
    {        
        // Maps a slot to its [head, face] object IDs. Slot 0 maps to null, and the code returns
        // before indexing it.
        Dictionary<int, List<int>> charGameObjectId = new Dictionary<int, List<int>>() 
        {
            { 0, null },
            { 1, mLeftCharImageID },
            { 2, mRightCharImageID },
        };
                
        // Slot 1 gets -1 and slot 2 gets +1. This value both flips the x scale, mirroring the left
        // character, and offsets the face by one unit to the left or right.
        Dictionary<int, float> dirPosition = new Dictionary<int, float>() 
        {
            { 0, 0.0f },
            { 1, -1.0f },
            { 2, 1.0f }
        };

        // Indexed by windowsPosition (mBaloonPosition). Only element [2] is read below, and it
        // toggles the message frame objects. It is false only for key 0, so position 0 hides the
        // message frame.
        Dictionary<int, bool[]> baseViewFlag  = new Dictionary<int, bool[]>() 
        {
            { 0, new bool[] { false, false, false, false } },                 //画面無し
            { 1, new bool[] { true,  false, true,  true  } },                 //画面左表示
            { 2, new bool[] { false, true,  true,  true  } },                 //画面右表示
            { 3, new bool[] { false, false, true,  false } }                  //メッセージのみ
        };

        CSGameObject.SetActive(mGameObjectInfoDic[300003].mGameObject, baseViewFlag[windowsPosition][2]);
        CSGameObject.SetActive(mGameObjectInfoDic[300011].mGameObject, baseViewFlag[windowsPosition][2]);
        CSGameObject.SetActive(mGameObjectInfoDic[300012].mGameObject, baseViewFlag[windowsPosition][2]);
        CSGameObject.SetActive(mGameObjectInfoDic[300013].mGameObject, baseViewFlag[windowsPosition][2]);
        CSGameObject.SetActive(mGameObjectInfoDic[300014].mGameObject, baseViewFlag[windowsPosition][2]);
        CSGameObject.SetActive(mGameObjectInfoDic[300015].mGameObject, baseViewFlag[windowsPosition][2]);

        // Slot 0 means "frame only", so character images stay as they were.
        if (characterPosition == 0)
        {
            return;
        }
        //平常系表情
        string headImage = "nullTexture";
        string faceImage = "nullTexture";
        int headImageId = charGameObjectId[characterPosition][0];
        int faceImageId = charGameObjectId[characterPosition][1];
                   
        // A UID of -1 hides both images for the slot and skips the texture and image-info lookups.
        if (mCharacterUID[characterPosition] == -1)
        {
            CSGameObject.SetActive(mGameObjectInfoDic[headImageId].mGameObject, false);
            CSGameObject.SetActive(mGameObjectInfoDic[faceImageId].mGameObject, false);
            return;
        }

        // For example, UID 42 with expression 2 gives "adv/00042_3_0" for the head and
        // "adv/00042_3_2" for the face. The image-info keys use the unpadded UID: "42_3_0" and
        // "42_3_2".
        string uid = mCharacterUID[characterPosition].ToString("D5");
        headImage = "adv/" + uid + "_3_0";
        faceImage = "adv/" + uid + "_3_" + mCharacterExpression[characterPosition].ToString();

        //表情の大きさと場所を更新
        UpdateLocalScale(mGameObjectInfoDic[faceImageId], new Vector3(CSBaseParam.mUnitADVImageInfo[mCharacterUID[characterPosition].ToString() + "_3_" + mCharacterExpression[characterPosition].ToString()].mWidth * 840f / 560f / 100f * (1f / mGameObjectInfoDic[faceImageId].mGameObject.transform.parent.transform.localScale.x) * dirPosition[characterPosition],
                                                                      CSBaseParam.mUnitADVImageInfo[mCharacterUID[characterPosition].ToString() + "_3_" + mCharacterExpression[characterPosition].ToString()].mHeight * 840f / 560f / 100f * (1f / mGameObjectInfoDic[faceImageId].mGameObject.transform.parent.transform.localScale.y),
                                                                      mGameObjectInfoDic[faceImageId].mGameObject.transform.localScale.z));
        // The face's world x is half its width plus the slot offset. Its y is 5.4 minus half its
        // height, which puts the face's top edge at y = 5.4.
        UpdatePosition(mGameObjectInfoDic[faceImageId], new Vector3(mGameObjectInfoDic[faceImageId].mGameObject.transform.lossyScale.x / 2 + (1f) * dirPosition[characterPosition], 
                                                                    -(mGameObjectInfoDic[faceImageId].mGameObject.transform.lossyScale.y / 2) + 5.4f,
                                                                    mGameObjectInfoDic[faceImageId].mGameObject.transform.position.z));

        CSAtlas.UpdateADVTexture(mGameObjectInfoDic[faceImageId], faceImage);
        CSGameObject.SetActive(mGameObjectInfoDic[faceImageId].mGameObject, true);

        // The image size times 840/560/100 (0.015) becomes the local scale, for example 400 pixels
        // becomes 6 units, divided by the parent's scale so that the world size stays fixed. Slot
        // 1 negates x to mirror the image.
        UpdateLocalScale(mGameObjectInfoDic[headImageId], new Vector3(CSBaseParam.mUnitADVImageInfo[mCharacterUID[characterPosition].ToString() + "_3_0"].mWidth * 840f / 560f / 100f * (1f / mGameObjectInfoDic[faceImageId].mGameObject.transform.parent.transform.localScale.x) * dirPosition[characterPosition],
                                                                      CSBaseParam.mUnitADVImageInfo[mCharacterUID[characterPosition].ToString() + "_3_0"].mHeight * 840f / 560f / 100f * (1f / mGameObjectInfoDic[faceImageId].mGameObject.transform.parent.transform.localScale.y),
                                                                      mGameObjectInfoDic[headImageId].mGameObject.transform.localScale.z));
        // The head keeps the face's x. Its y is the face's centre minus half of both heights, so
        // the two images touch edge to edge, with the head directly under the face.
        UpdatePosition(mGameObjectInfoDic[headImageId], new Vector3(mGameObjectInfoDic[faceImageId].mGameObject.transform.position.x, 
                                                                    mGameObjectInfoDic[faceImageId].mGameObject.transform.position.y - (mGameObjectInfoDic[faceImageId].mGameObject.transform.lossyScale.y + mGameObjectInfoDic[headImageId].mGameObject.transform.lossyScale.y) / 2,
                                                                    mGameObjectInfoDic[headImageId].mGameObject.transform.position.z));
        CSAtlas.UpdateADVTexture(mGameObjectInfoDic[headImageId], headImage);
        CSGameObject.SetActive(mGameObjectInfoDic[headImageId].mGameObject, true);
    }

    //表示するメッセージパラメータ更新
    public static void UpdateViewingMessage()
    {
        // The method returns at once unless the current transition is the adv screen and a message
        // exists, so it can be called on every update elsewhere without side effects.
        if (CSTransit.mTransitionID != TransitionID.adv) { return; }

        if (CSBaseParam.mScenarioMessage.mViewMessage == null) { return; }

        CSADVScreen advScreen = (CSADVScreen)mCommonScreenDic[TransitionID.adv];

        //メッセージ表示完了
        if (advScreen.mViewingMessage.Length >= CSBaseParam.mScenarioMessage.mViewMessage.Length)
        {
            // ブリンク信号の更新
            CSGameObject.SetActive(advScreen.mGameObjectInfoDic[300004].mGameObject, true);
            // When typing is done, the blink marker stays on and nothing else changes until the
            // next tap.
            return;
        }

        //一定間隔(0.05秒)でメッセージの表示を増やす
        if (Time.timeSinceLevelLoad - lastTime > 0.05f)
        {
            // At most one character is added per call, once more than 0.05 seconds have passed.
            // This gives about 20 characters per second at most, and fewer if calls come less
            // often.
            advScreen.mViewingMessageIndex++;
            advScreen.mViewingMessage += CSBaseParam.mScenarioMessage.mViewMessage.Substring(advScreen.mViewingMessageIndex, 1);

            //表示するメッセージを更新
            CSTextGameObject.UpdateText(advScreen.mGameObjectInfoDic[300007], 
                                        advScreen.mViewingMessage,
                                        new Vector3(
                                            advScreen.mGameObjectInfoDic[300007].mGameObject.transform.position.x,
                                            advScreen.mGameObjectInfoDic[300007].mGameObject.transform.position.y,
                                            advScreen.mGameObjectInfoDic[300007].mGameObject.transform.position.z), 
                                        CSBaseParam.FONT_SIZE * advScreen.mGameObjectInfoDic[300007].mWidth,
                                        advScreen.mGameObjectInfoDic[300007].mTextAnchor,
                                        advScreen.mGameObjectInfoDic[300007].mColor);
            lastTime = Time.timeSinceLevelLoad;
        }
    }
}
