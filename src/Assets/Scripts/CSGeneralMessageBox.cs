/*
 * Implements the general message box: a root from CSMessageBox holding a CSGeneralMessageBoxSet
 * whose text entry 30003 and button entries 30005, 30008 and 30006 are reconfigured every time the
 * box is shown. Callers either pass the text, three image names and three callbacks directly, or
 * pass a message table and an ID, in which case fixed per-ID tables choose each button's tap
 * action. An empty image name hides that button. Most tap handlers forward to another screen or
 * transition and then hide the box through CloseButtonTapAction.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSGeneralMessageBox : CSMessageBox
{
    public CSGeneralMessageBoxSet mGeneralMessageBoxSet { get; set; }
    public CSGeneralMessageBox(Vector3 position)
        : base(new List<int>(), "GeneralMessageBox")
    {
        mGeneralMessageBoxSet = new CSGeneralMessageBoxSet(CSGeneralMessageBoxSet.mGeneralMessageBoxSetGameObjectIDList);
        // Until a View overload reassigns them, these entries simply hide the box when tapped.
        // Entry 30008 gets no default here.
        mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[30005].mTapAction = CloseButtonTapAction;
        mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[30006].mTapAction = CloseButtonTapAction;
        mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[30007].mTapAction = CloseButtonTapAction;
        // This runs after the base constructor, so mGameObjectInfo already exists and the set's
        // objects end up under the box's root and overlay camera.
        mGeneralMessageBoxSet.CreateParentChildRelationship(mGameObjectInfo);
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);
        // Activating the tree and then hiding only the root leaves the children active, so
        // View(bool) can toggle visibility through the root alone.
        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        // On hide, the content is left untouched. The overloads below rewrite it before each show.
        if (viewFlag == false) {
            return;
        }

        UpdateParameter();
    }

    public void UpdateParameter()
    {
    }

    /// <summary>
    /// buttonFileNameLsit and buttonCallback need at least three items each, which are read by
    /// index 0 to 2 in the order 30005, 30008, 30006. A shorter list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void View(string message, List<string> buttonFileNameLsit, List<System.Action<GameObject>> buttonCallback)
    {
        // The text passes through ReplaceBreakCode before it is written into entry 30003.
        message = CSTextGameObject.ReplaceBreakCode(message, true, 26);
        CSTextGameObject.UpdateText(mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[30003], message);
        var buttonDefault = new Dictionary<int, string> {
            { 30005, buttonFileNameLsit[0] },
            { 30008, buttonFileNameLsit[1] },
            { 30006, buttonFileNameLsit[2] }
        };
        var buttonTapActionDefault = new Dictionary<int, System.Action<GameObject>> {
            { 30005, buttonCallback[0] },
            { 30008, buttonCallback[1] },
            { 30006, buttonCallback[2] }
        };

        foreach (KeyValuePair<int, string> buttonInfo in buttonDefault) {
            int buttonID = buttonInfo.Key;
            string buttonFileName = buttonInfo.Value;
            // An empty name hides the button but leaves its previous tap action in place. A hidden
            // button cannot be tapped, so the leftover action does no harm.
            if (buttonFileName == string.Empty) {
                CSGameObject.SetActive(mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID].mGameObject, false);
            } else {
                CSGameObject.SetActive(mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID].mGameObject, true);
                CSAtlas.UpdateTexture(mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID], buttonFileName);
                // A null callback falls back to CloseButtonTapAction, so a shown button always
                // does at least that.
                if (buttonTapActionDefault.ContainsKey(buttonID) && buttonTapActionDefault[buttonID] != null) {
                    mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID].mTapAction = buttonTapActionDefault[buttonID];
                } else {
                    mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID].mTapAction = CloseButtonTapAction;
                }
            }
        }

        // Calls the bool overload last, so the box only appears once the text, images and actions
        // are all set.
        View(true);
    }

    /// <summary>
    /// messageID must be a key of messageBoxInfo, or KeyNotFoundException is thrown. The entry's
    /// left, center and right image names map to 30005, 30008 and 30006.
    /// </summary>
    public void View(Dictionary<int, MessageBoxInfo> messageBoxInfo, int messageID)
    {
        var buttonFileNamePattern = new Dictionary<int, string> {
            { 30005, messageBoxInfo[messageID].mLeftButtonImageName },
            { 30008, messageBoxInfo[messageID].mCenterButtonImageName },
            { 30006, messageBoxInfo[messageID].mRightButtonImageName }
        };
        // This table supplies the action for 30005. IDs absent from it get
        // GameObjectInfo.NullAction on that button.
        var buttonTapActionPattern1 = new Dictionary<int, System.Action<GameObject>> {
            { 1, ButtonTapAction01 },
            { 2, ButtonTapAction02 },
            { 3, ButtonTapAction03 },
            { 6, ButtonTapAction06 },
            { 7, ButtonTapAction07 },
            { 8, ButtonTapAction08 },
            { 9, ButtonTapAction09 },
            { 15, ButtonTapAction15 },
            { 16, ButtonTapAction16 },
            { 18, ButtonTapAction18 },
            { 21, ButtonTapAction21 },
            { 23, ButtonTapAction23 },
            { 28, ButtonTapAction28 },
            { 29, ButtonTapAction29 },
            { 31, ButtonTapAction31 },
            { 37, ButtonTapAction37 }
        };
        // This table supplies the action for 30008. Only IDs 27 and 38 do more than close the box.
        var buttonTapActionPattern2 = new Dictionary<int, System.Action<GameObject>> {
            { 4, CloseButtonTapAction },
            { 5, CloseButtonTapAction },
            { 10, CloseButtonTapAction },
            { 11, CloseButtonTapAction },
            { 12, CloseButtonTapAction },
            { 13, CloseButtonTapAction },
            { 14, CloseButtonTapAction },
            { 17, CloseButtonTapAction },
            { 19, CloseButtonTapAction },
            { 20, CloseButtonTapAction },
            { 22, CloseButtonTapAction },
            { 24, CloseButtonTapAction },
            { 25, CloseButtonTapAction },
            { 26, CloseButtonTapAction },
            { 27, ButtonTapAction27 },
            { 30, CloseButtonTapAction },
            { 32, CloseButtonTapAction },
            { 33, CloseButtonTapAction },
            { 34, CloseButtonTapAction },
            { 35, CloseButtonTapAction },
            { 36, CloseButtonTapAction },
            { 38, ButtonTapAction38 }
        };
        // This table supplies the action for 30006. It covers the same IDs as the 30005 table,
        // with every value set to close.
        var buttonTapActionPattern3 = new Dictionary<int, System.Action<GameObject>> {
            { 1, CloseButtonTapAction },
            { 2, CloseButtonTapAction },
            { 3, CloseButtonTapAction },
            { 6, CloseButtonTapAction },
            { 7, CloseButtonTapAction },
            { 8, CloseButtonTapAction },
            { 9, CloseButtonTapAction },
            { 15, CloseButtonTapAction },
            { 16, CloseButtonTapAction },
            { 18, CloseButtonTapAction },
            { 21, CloseButtonTapAction },
            { 23, CloseButtonTapAction },
            { 28, CloseButtonTapAction },
            { 29, CloseButtonTapAction },
            { 31, CloseButtonTapAction },
            { 37, CloseButtonTapAction }
        };
        // Example: messageID 1 gives 30005 ButtonTapAction01 and 30006 CloseButtonTapAction, while
        // 30008 gets NullAction because ID 1 is not in the 30008 table. messageID 27 gives 30008
        // ButtonTapAction27, and both other buttons get NullAction. An ID in none of the tables
        // gets NullAction on all three buttons.
        var buttonTapActionPattern = new Dictionary<int, System.Action<GameObject>> {
            { 30008, buttonTapActionPattern2.ContainsKey(messageID) ? buttonTapActionPattern2[messageID] : GameObjectInfo.NullAction },
            { 30005, buttonTapActionPattern1.ContainsKey(messageID) ? buttonTapActionPattern1[messageID] : GameObjectInfo.NullAction },
            { 30006, buttonTapActionPattern3.ContainsKey(messageID) ? buttonTapActionPattern3[messageID] : GameObjectInfo.NullAction }
        };
        string message = CSTextGameObject.ReplaceBreakCode(messageBoxInfo[messageID].mMessage, true, 26);
        CSTextGameObject.UpdateText(mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[30003], message);
        foreach (KeyValuePair<int, string> buttonInfo in buttonFileNamePattern) {
            int buttonID = buttonInfo.Key;
            string buttonFileName = buttonInfo.Value;
            // Visibility is decided only by the image name. A button may be shown even though its
            // action is NullAction.
            if (buttonFileName == string.Empty) {
                CSGameObject.SetActive(mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID].mGameObject, false);
            } else {
                CSGameObject.SetActive(mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID].mGameObject, true);
                CSAtlas.UpdateTexture(mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID], buttonFileName);
                if (buttonTapActionPattern.ContainsKey(buttonID)) {
                    mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID].mTapAction = buttonTapActionPattern[buttonID];
                } else {
                    mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[buttonID].mTapAction = CloseButtonTapAction;
                }
            }
        }

        // As in the other overload, the box is shown only after every button has been configured.
        View(true);
    }

    /// <summary>
    /// This only hides the root. It leaves the box's content and registration in
    /// CSMessageBox.mMessageBoxDic intact for the next View call.
    /// </summary>
    private void CloseButtonTapAction(GameObject gameObject)
    {
        View(false);
    }

    /// <summary>
    /// Starts the transition first and then hides the box. Each handler below closes after its
    /// forwarded call, unless the handler says otherwise.
    /// </summary>
    private void ButtonTapAction01(GameObject gameObject)
    {
        CSTransit.Transition(TransitionID.teamBuild);
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// These handlers cast the screen registered under a TransitionID to a concrete type. They need
    /// that screen to exist in its dictionary, or the lookup throws.
    /// </summary>
    private void ButtonTapAction02(GameObject gameObject)
    {
        ((CSTreatmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.treatment]).StartUnitTreatment();
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction03(GameObject gameObject)
    {
        ((CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail]).mUnitReinforcementDetailSet.mUnitReinforcementDetailObject.EnterButtonTapActionCallback(gameObject);
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// Several handlers from here on only close the box. Which handlers run is decided solely by
    /// the tables in View.
    /// </summary>
    private void ButtonTapAction04(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// This delegates to ButtonTapAction04, so it ends up closing the box.
    /// </summary>
    private void ButtonTapAction05(GameObject gameObject)
    {
        ButtonTapAction04(gameObject);
    }
    private void ButtonTapAction06(GameObject gameObject)
    {
        ((CSUnitDeleteDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDeleteDetail]).mUnitDeleteDetailSet.mUnitDeleteDetailObject.EnterButtonTapActionCallback(gameObject);
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction07(GameObject gameObject)
    {
        ((CSUnitEvolutionDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitEvolutionDetail]).mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.EnterButtonTapActionCallback(gameObject);
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// Passes the tapped button's GameObject into the investigate map screen's callback and then
    /// hides the box.
    /// </summary>
    private void ButtonTapAction08(GameObject gameObject)
    {
        ((CSInvestigateMapScreen)CSCommonScreen.mCommonScreenDic[TransitionID.investigateMap]).ReturnTapActitonCallback(gameObject);
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction09(GameObject gameObject)
    {
        CSShopScreen.TransitionShop(gameObject);
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction10(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction11(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction12(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction13(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction14(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// Entries 15 and 16 both reach the unit treatment detail object, but they call its HP and ST
    /// callbacks respectively.
    /// </summary>
    private void ButtonTapAction15(GameObject gameObject)
    {
        ((CSUnitTreatmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitTreatmentDetail]).mUnitTreatmentDetailSet.mUnitTreatmentDetailObject.EnterHPButtonTapActionCallback(gameObject);
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction16(GameObject gameObject)
    {
        ((CSUnitTreatmentDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitTreatmentDetail]).mUnitTreatmentDetailSet.mUnitTreatmentDetailObject.EnterSTButtonTapActionCallback(gameObject);
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction17(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// Unlike most handlers, this one does not call CloseButtonTapAction. The box stays visible
    /// unless the compose callback hides it.
    /// </summary>
    private void ButtonTapAction18(GameObject gameObject)
    {
        ((CSComposeEquipmentConfirmScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipmentConfirm]).ComposeEquipmentButtonTapActionCallback(gameObject);
    }
    private void ButtonTapAction19(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction20(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// This handler does not close the box itself. It forwards the tap to one entry of the vertical
    /// map area list.
    /// </summary>
    private void ButtonTapAction21(GameObject gameObject)
    {
        // The index comes from mMapAreaID modulo ten times the last selected chapter ID, minus
        // one. For example, with map area 23 and chapter 2 this is 23 % 20 - 1 = 2. A result
        // outside the container throws.
        int selectedMapAreaID = CSBaseParam.mMapAreaID % (CSMapChapter.mLastSelectedMapChapterID * 10) - 1;
        ((CSVerticalMapAreaListScreen)CSListView.mScrollListDic[ListViewID.verticalMapAreaListScreen]).mMapAreaSet.mMapAreaContainer[selectedMapAreaID].mMapAreaObject.TapActionCallback(gameObject);
    }
    private void ButtonTapAction22(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// This reuses ButtonTapAction08, so the investigate map callback runs and then the box closes.
    /// </summary>
    private void ButtonTapAction23(GameObject gameObject)
    {
        ButtonTapAction08(gameObject);
    }
    private void ButtonTapAction24(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction25(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction26(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// This runs both mission event actions and then transitions home, without calling
    /// CloseButtonTapAction.
    /// </summary>
    private void ButtonTapAction27(GameObject gameObject)
    {
        MissionEvent.MissionEventAction00001();
        MissionEvent.MissionEventAction00003();

        CSTransit.Transition(TransitionID.home);
    }
    private void ButtonTapAction28(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// Always forwards the tap to the first entry of the vertical mission list, and leaves the box
    /// open.
    /// </summary>
    private void ButtonTapAction29(GameObject gameObject)
    {
        ((CSVerticalMissionListScreen)CSListView.mScrollListDic[ListViewID.verticalMissionListScreen]).mMissionSet.mMissionContainer[0].mMissionObject.TapActionCallback(gameObject);
    }
    private void ButtonTapAction30(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction31(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction32(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction33(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction34(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction35(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction36(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    private void ButtonTapAction37(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
    }
    /// <summary>
    /// The box is hidden before the transition starts.
    /// </summary>
    private void ButtonTapAction38(GameObject gameObject)
    {
        CloseButtonTapAction(gameObject);
        // Re-enters whatever transition CSTransit.mTransitionID currently holds.
        CSTransit.Transition(CSTransit.mTransitionID);
    }
}
