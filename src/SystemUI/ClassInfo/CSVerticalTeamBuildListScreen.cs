/*
 * Shows the four team frames of whichever shared team list mSelectedTeamInfoList refers to, the
 * investigate teams or the expedition teams, and handles taps on their units and buttons. That
 * static list is compared by reference against CSBaseParam.mInvestigateTeamInfo and
 * CSBaseParam.mExpeditionTeamInfo to choose config keys, names and button layout. View(true) moves
 * the camera to y 0 and calls UpdateParameter, which hides, locks or fills each frame, gives open
 * frames their mTeamIndex and sets the scroll range. The tap handlers use mTeamIndex to index the
 * same list, and SetInvestigateTeamButton reorders that list, saves it and redraws this view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSVerticalTeamBuildListScreen : CSListView
{
    public CSTeamFrameSet mTeamFrameSetList { get; set; }
    public static List<TeamInfo> mSelectedTeamInfoList { get; set; }

    public CSVerticalTeamBuildListScreen(Vector3 position)
        : base(position, mVerticalScrollGameObjectIDList, "VerticalTeamBuildListScreen",
            0,
            new CSScrollBar(CSScrollBarSet.mScrollBarSet01GameObjectIDList,
            CSScrollBarContainer.mScrollBar01ContainerGameObjectIDList,
            CSScrollBarObject.mScrollBarObject01GameObjectIDList))
    {
        // チームフレームセット
        mTeamFrameSetList = new CSTeamFrameSet(CSTeamFrameSet.mTeamFrameSetGameObjectIDList,
                                                   CSTeamContainerSet.mTeamContainerSetGameObjectIDList,
                                                   CSTeamSet.mTeamSetAGameObjectIDList,
                                                   CSUnitContainer.mUnitContainerGameObjectIDList);

        // スクロールカメラ開始位置
        mSubCameraStartPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // スクロールカメラ終了位置
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // スクロールカメラ位置更新
        mScrollCamera.transform.position = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // チームフレームセット
        foreach (CSTeamContainerSet teamFrameSet in mTeamFrameSetList.mTeamContainerSetList)
        {
            foreach (int gameObjectKey in teamFrameSet.mGameObjectInfoDic.Keys)
            {
                // Frame objects and the unit objects in each frame's first team set all get
                // VerticalScroll as their flick action, so a flick on any of them scrolls the
                // list.
                teamFrameSet.mGameObjectInfoDic[gameObjectKey].mFlickAction = VerticalScroll;
            }

            // ユニットコンテナセット
            foreach (CSUnitContainer unitContainerSet in teamFrameSet.mTeamSetList[0].mUnitContainerList)
            {
                foreach (int gameObjectKey in unitContainerSet.mUnitObject.mGameObjectInfoDic.Keys)
                {
                    unitContainerSet.mUnitObject.mGameObjectInfoDic[gameObjectKey].mFlickAction = VerticalScroll;
                }
            }
        }

        // 親子関係構築
        mTeamFrameSetList.CreateParentChildRelationship(mGameObjectInfo);

        // 位置更新
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // Every child is activated and then the root is hidden, the same state View(false) leaves,
        // until View(true) is called.
        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        if (!viewFlag)
        {
            return;
        }

        // Each time the view is shown, the camera's world y is reset to 0 while x and z are kept,
        // and then the frames are refreshed.
        mScrollCamera.transform.position = new Vector3(mScrollCamera.transform.position.x, 0, mScrollCamera.transform.position.z);

        // パラメータ更新
        UpdateParameter();
    }

    public void UpdateParameter()
    {
        // Each frame has four unit slots, so each frame's unit container list and placeholder list
        // need at least four entries.
        int maxUnitCount = 4;
        int openTeamCount;
        // viewTeamCount also sets the scroll range after the loop. The end y is the start y minus
        // clamp(viewTeamCount - 1.8, 0, viewTeamCount - 1.8) heights of the first frame, so four
        // visible teams scroll 2.2 heights and no visible teams scroll none.
        int viewTeamCount;
        if (mSelectedTeamInfoList == CSBaseParam.mInvestigateTeamInfo)
        {
            // This is the configured number of unlocked teams, and frames at or above it are drawn
            // locked. int.Parse throws FormatException if the stored value is not an integer.
            openTeamCount = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_TEAM1]);
            viewTeamCount = 4;
        }
        else if (mSelectedTeamInfoList == CSBaseParam.mExpeditionTeamInfo)
        {
            openTeamCount = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_TEAM2]);
            viewTeamCount = 4;
        }
        else
        {
            // Any list other than the two known ones shows no frames at all.
            openTeamCount = 0;
            viewTeamCount = 0;
        }

        for (int teamCount = 0; teamCount < 4; ++teamCount)
        {
            // Each frame is activated before it is possibly hidden, so every frame ends in a known
            // state whatever it showed before.
            CSGameObject.SetActive(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoList[0].mGameObject, true);
            if (teamCount >= viewTeamCount)
            {
                CSGameObject.SetActive(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoList[0].mGameObject, false);
            }
            else if (teamCount >= openTeamCount)
            {
                // 未開放のチーム
                UpdateTeamName(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[108010], mSelectedTeamInfoList, teamCount);
                // For a locked frame, the name uses the frame position, the selection widgets are
                // hidden, background 108009 is switched to its _b texture and lock marker 108017
                // is shown. UnitTapAction checks 108017 to ignore taps on locked frames.
                CSGameObject.SetActive(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[108011].mGameObject, false);
                CSGameObject.SetActive(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[108016].mGameObject, false);
                CSGameObject.SetActive(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[108012].mGameObject, false);
                CSAtlas.UpdateTexture(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[108009], mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[108009].mFileName.Replace("_a", "_b"));
                CSGameObject.SetActive(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[105035].mGameObject, false);
                CSGameObject.SetActive(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[108017].mGameObject, true);

                for (int unitCount = 0; unitCount < maxUnitCount; ++unitCount)
                {
                    // Locked slots get placeholders with UUID and UID set to 0, so no unit from an
                    // earlier refresh stays visible.
                    mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mEmptyUnitUserInfoList[unitCount].mUUID = 0;
                    mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mEmptyUnitUserInfoList[unitCount].mUID = 0;
                    mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mUnitContainerList[unitCount].mUnitObject.UpdateUnitUserInfo(mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mEmptyUnitUserInfoList[unitCount]);
                }
            }
            else
            {
                // Only open frames are given mTeamIndex. The tap handlers use it as the frame's
                // position in mSelectedTeamInfoList.
                mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamIndex = teamCount;

                // The name comes from mListID - 1 rather than the position. A team therefore keeps
                // its name after SetInvestigateTeamButton moves it to the front of the list.
                UpdateTeamName(mTeamFrameSetList.mTeamContainerSetList[teamCount].mGameObjectInfoDic[108010],
                               mSelectedTeamInfoList,
                               mSelectedTeamInfoList[teamCount].mListID - 1);

                SetSelectButton(mTeamFrameSetList.mTeamContainerSetList[teamCount],
                                mSelectedTeamInfoList,
                                teamCount);

                for (int unitCount = 0; unitCount < maxUnitCount; ++unitCount)
                {
                    // A slot is empty when the team has no UUID at that index or the UUID is 0 or
                    // negative. For example, mUUIDList [5, 0] fills slot 0 and empties slots 1 to
                    // 3.
                    if (unitCount >= mSelectedTeamInfoList[teamCount].mUUIDList.Count || mSelectedTeamInfoList[teamCount].mUUIDList[unitCount] <= 0)
                    {
                        mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mEmptyUnitUserInfoList[unitCount].mUUID = 0;
                        mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mEmptyUnitUserInfoList[unitCount].mUID = 0;
                        mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mUnitContainerList[unitCount].mUnitObject.UpdateUnitUserInfo(mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mEmptyUnitUserInfoList[unitCount]);
                    }
                    else
                    {
                        UnitUserInfo unitInfo = new UnitUserInfo();
                        // GetUnitInfo looks the UUID up in CSBaseParam.mUnitUserInfo, and its
                        // result replaces the UnitUserInfo created on the line before.
                        unitInfo = unitInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, mSelectedTeamInfoList[teamCount].mUUIDList[unitCount]);
                        mTeamFrameSetList.mTeamContainerSetList[teamCount].mTeamSetList[0].mUnitContainerList[unitCount].mUnitObject.UpdateUnitUserInfo(unitInfo);
                    }
                }
            }
        }

        // ビューポジションの移動位置を算出
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y - Mathf.Clamp((float)Math.Ceiling(viewTeamCount / 1.0f) - 1.8f, 0, (float)Math.Ceiling(viewTeamCount / 1.0f) - 1.8f) * mTeamFrameSetList.mTeamContainerSetList[0].mGameObjectInfoList[0].mHeight, mSubCameraStartPosition.z);

        // スクロールバーオブジェクトの位置変更
        mScrollBarObject.UpdateBar(this);
    }

    public void UnitTapAction(CSUnit unitObject)
    {
        // The frame is found by reference comparison of the tapped unit object. The unit must
        // belong to one of these frames, or selectedTeamContainerSet stays null and the first
        // check below throws NullReferenceException.
        CSTeamContainerSet selectedTeamContainerSet = null;
        foreach (CSTeamContainerSet teamContainerSet in mTeamFrameSetList.mTeamContainerSetList)
        {
            foreach (CSUnitContainer unitContainer in teamContainerSet.mTeamSetList[0].mUnitContainerList)
            {
                if (unitContainer.mUnitObject == unitObject)
                {
                    selectedTeamContainerSet = teamContainerSet;
                    break;
                }
            }
            if (selectedTeamContainerSet != null)
            {
                break;
            }
        }

        // 未開放のチームなら戻る
        if (CSGameObject.ActiveSelf(selectedTeamContainerSet.mGameObjectInfoDic[108017].mGameObject) == true)
        {
            // Lock marker 108017 is shown only on locked frames. Those frames never get
            // mTeamIndex, so this check has to come before mTeamIndex is used.
            return;
        }

        // 遠征中なら戻る
        if (CSExpedition.mLastSelectedExpeditionID != -1)
        {
            // An expedition ID other than -1 blocks every team edit from this screen.
            return;
        }

        // 遠征から呼ばれていて遠征中のチームなら戻る
        if ((mSelectedTeamInfoList == CSBaseParam.mExpeditionTeamInfo) && (mSelectedTeamInfoList[selectedTeamContainerSet.mTeamIndex].mSelectedFlag == true))
        {
            // On the expedition list, a team whose mSelectedFlag is set cannot be edited.
            return;
        }

        // 選択片チームを更新
        CSTeamUnitBuildListScreen.mTeamInfo = mSelectedTeamInfoList[selectedTeamContainerSet.mTeamIndex];
        // The static selections for the next screen are written only after every check has passed,
        // so a rejected tap leaves them unchanged.
        CSTeamBuildScreen.mSelectedTeamID = selectedTeamContainerSet.mTeamIndex;

        // 画面遷移
        CSTransit.Transition(TransitionID.teamUnitBuild);
    }

    public void SelectExpeditionTeamButtonTapAction(CSTeamContainerSet teamContainerSet)
    {
        // 先頭のユニットがいない場合はチーム編成に遷移
        if (teamContainerSet.mTeamSetList[0].mUnitContainerList[0].mUnitObject.mUnitUserInfo.mUUID <= 0)
        {
            // A frame whose first slot has a UUID of 0 or less counts as an empty team, so the
            // player is sent to team building instead.
            CSTransit.Transition(TransitionID.teamBuild);
        }
        // 出発できないならメッセージボックスを表示して戻る
        // 1.既に遠征しているチームならメッセージを表示、出発画面に戻る
        else if (CSBaseParam.mExpeditionTeamInfo[teamContainerSet.mTeamIndex].mSelectedFlag == true)
        {
            (CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox).View(CSBaseParam.mMessageBoxInfo, 1);
        }
        // 2.治療中が含まれているならメッセージを表示、出発画面に戻る
        else
        {
            foreach (CSUnitContainer unitContainer in teamContainerSet.mTeamSetList[0].mUnitContainerList)
            {
                // A unit in treatment status anywhere in the frame blocks departure, using the
                // same message as an already departed team.
                if (unitContainer.mUnitObject.mUnitUserInfo.mStatus == UnitUserStatusType.treatment)
                {
                    (CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox).View(CSBaseParam.mMessageBoxInfo, 1);
                    return;
                }
            }

            // This point is reached only when no unit is in treatment. The expedition screen gets
            // a one-based team number and the last chosen expedition ID, so frame 0 registers as
            // team 1.
            CSSound.MissionStartSEPlay();

            // 遠征画面にチームIDを渡す
            (CSCommonScreen.mCommonScreenDic[TransitionID.expedition] as CSExpeditionScreen).mSelectedTeamID = teamContainerSet.mTeamIndex + 1;

            // 遠征登録
            (CSCommonScreen.mCommonScreenDic[TransitionID.expedition] as CSExpeditionScreen).RegisterExpedition(CSBaseParam.mExpeditionUserInfo, CSExpedition.mLastSelectedExpeditionID);
        }
    }

    /// <summary>
    /// The four names are read from config according to which shared list is passed, compared by
    /// reference. teamIndex must be 0 to 3. Any other list leaves teamNameList empty, and the
    /// lookup then throws ArgumentOutOfRangeException.
    /// </summary>
    public static void UpdateTeamName(GameObjectInfo gameObjectInfo, List<TeamInfo> selectedTeamInfoList, int teamIndex)
    {
        List<string> teamNameList = new List<string>();
        if (selectedTeamInfoList == CSBaseParam.mInvestigateTeamInfo)
        {
            teamNameList = new List<string>() { CSBaseParam.mUserConfigInfo[UserConfigType.TEAM1_NAME1], CSBaseParam.mUserConfigInfo[UserConfigType.TEAM1_NAME2], CSBaseParam.mUserConfigInfo[UserConfigType.TEAM1_NAME3], CSBaseParam.mUserConfigInfo[UserConfigType.TEAM1_NAME4] };
        }
        else if (selectedTeamInfoList == CSBaseParam.mExpeditionTeamInfo)
        {
            teamNameList = new List<string>() { CSBaseParam.mUserConfigInfo[UserConfigType.TEAM2_NAME1], CSBaseParam.mUserConfigInfo[UserConfigType.TEAM2_NAME2], CSBaseParam.mUserConfigInfo[UserConfigType.TEAM2_NAME3], CSBaseParam.mUserConfigInfo[UserConfigType.TEAM2_NAME4] };
        }
        
        CSTextGameObject.UpdateText(gameObjectInfo, teamNameList[teamIndex]);
    }

    /// <summary>
    /// Sets an open frame's widgets from the team's mSelectedFlag. Replace swaps every occurrence
    /// of the marker in mFileName to toggle 108009 and 108016 between paired _a and _b textures,
    /// and a name already in the wanted form is left as it is.
    /// </summary>
    public void SetSelectButton(CSTeamContainerSet teamContainerSet, List<TeamInfo> selectedTeamInfoList, int teamIndex)
    {
        CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108017].mGameObject, false);

        if (selectedTeamInfoList == CSBaseParam.mInvestigateTeamInfo)
        {
            // On the investigate list, a selected team shows 108011 and uses the _a background,
            // and an unselected team uses _b.
            CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108011].mGameObject, selectedTeamInfoList[teamIndex].mSelectedFlag);

            if (selectedTeamInfoList[teamIndex].mSelectedFlag == true)
            {
                CSAtlas.UpdateTexture(teamContainerSet.mGameObjectInfoDic[108009], teamContainerSet.mGameObjectInfoDic[108009].mFileName.Replace("_b", "_a"));
            }
            else
            {
                CSAtlas.UpdateTexture(teamContainerSet.mGameObjectInfoDic[108009], teamContainerSet.mGameObjectInfoDic[108009].mFileName.Replace("_a", "_b"));
            }

            CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108009].mGameObject, true);

            // 108012 appears only for an unselected team with a unit in its first slot. mUUIDList
            // must have at least one entry.
            if (selectedTeamInfoList[teamIndex].mUUIDList[0] > 0)
            {
                CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108012].mGameObject, !selectedTeamInfoList[teamIndex].mSelectedFlag);
            }
            else
            {
                CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108012].mGameObject, false);
            }

            CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108016].mGameObject, false);
            CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[105035].mGameObject, false);
        }

        if (selectedTeamInfoList == CSBaseParam.mExpeditionTeamInfo)
        {
            // On the expedition list the background texture is the reverse of the investigate
            // list: a selected team gets _b and an unselected team gets _a.
            bool selectedFlag = selectedTeamInfoList[teamIndex].mSelectedFlag;

            // 常設
            if (selectedFlag == true)
            {
                CSAtlas.UpdateTexture(teamContainerSet.mGameObjectInfoDic[108009], teamContainerSet.mGameObjectInfoDic[108009].mFileName.Replace("_a", "_b"));
            }
            else
            {
                CSAtlas.UpdateTexture(teamContainerSet.mGameObjectInfoDic[108009], teamContainerSet.mGameObjectInfoDic[108009].mFileName.Replace("_b", "_a"));
            }

            // 選択可能
            if (CSExpedition.mLastSelectedExpeditionID != -1)
            {
                // With an expedition chosen, 108016 appears only on selected teams, and 105035
                // appears only on unselected teams that have a first unit. For example, a flag of
                // false with first UUID 12 shows 105035 and hides 108016.
                CSAtlas.UpdateTexture(teamContainerSet.mGameObjectInfoDic[108016], teamContainerSet.mGameObjectInfoDic[108016].mFileName.Replace("_b", "_a"));
                CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108016].mGameObject, selectedFlag);

                if (selectedTeamInfoList[teamIndex].mUUIDList[0] > 0)
                {
                    CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[105035].mGameObject, !selectedFlag);
                }
                else
                {
                    CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[105035].mGameObject, false);
                }
            }
            else
            {
                // Without a chosen expedition, 108016 is always shown, and only its texture
                // reflects the flag.
                if (selectedFlag == true)
                {
                    CSAtlas.UpdateTexture(teamContainerSet.mGameObjectInfoDic[108016], teamContainerSet.mGameObjectInfoDic[108016].mFileName.Replace("_b", "_a"));
                }
                else
                {
                    CSAtlas.UpdateTexture(teamContainerSet.mGameObjectInfoDic[108016], teamContainerSet.mGameObjectInfoDic[108016].mFileName.Replace("_a", "_b"));
                }

                CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108016].mGameObject, true);
                CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[105035].mGameObject, false);
            }

            // Expedition frames never show 108011 or 108012.
            CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108011].mGameObject, false);
            CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108012].mGameObject, false);
            CSGameObject.SetActive(teamContainerSet.mGameObjectInfoDic[108009].mGameObject, true);
        }
    }

    public void SetInvestigateTeamButton(CSTeamContainerSet teamContainerSet)
    {
        // チーム選択状態をアップデート
        foreach (TeamInfo teamInfo in CSBaseParam.mInvestigateTeamInfo)
        {
            // All flags are cleared first, so only the tapped team is selected after the next
            // line.
            teamInfo.mSelectedFlag = false;
        }

        CSBaseParam.mInvestigateTeamInfo[teamContainerSet.mTeamIndex].mSelectedFlag = true;
        // mTeamUserUUID now refers to the same List instance as the team's mUUIDList, not a copy,
        // so later changes to either list are seen through both.
        CSBaseParam.mTeamUserUUID = CSBaseParam.mInvestigateTeamInfo[teamContainerSet.mTeamIndex].mUUIDList;

        // チーム情報リストを選択中のチームを先頭にして並び替える
        int listSize = CSBaseParam.mInvestigateTeamInfo.Count;
        // mTeamIndex was read above, before the reorder, while it still matched list positions.
        // The copy lets the original list be cleared and refilled.
        List<TeamInfo> sortTeamInfo = new List<TeamInfo>(CSBaseParam.mInvestigateTeamInfo);
        CSBaseParam.mInvestigateTeamInfo.Clear();
        foreach (TeamInfo teamInfo in sortTeamInfo)
        {
            if (teamInfo.mSelectedFlag == true)
            {
                CSBaseParam.mInvestigateTeamInfo.Add(teamInfo);
                // Removing from sortTeamInfo inside its own foreach works only because break
                // follows at once. Continuing the loop would throw InvalidOperationException.
                sortTeamInfo.Remove(teamInfo);
                break;
            }
        }
        // The remaining teams keep their order, so [A, B, C, D] with C selected becomes [C, A, B,
        // D]. The list is then saved, and View(true) reruns UpdateParameter so each frame's
        // mTeamIndex matches the new positions.
        foreach (TeamInfo teamInfo in sortTeamInfo)
        {
            CSBaseParam.mInvestigateTeamInfo.Add(teamInfo);
        }

        // チーム情報を保存
        new TeamInfo().SaveInvestigateTeam(CSBaseParam.mInvestigateTeamInfo, "DataFile/User/InvestigateTeamInfo_txt.bytes");

        // チーム編成リストを更新
        CSListView.mScrollListDic[ListViewID.verticalTeamBuildListScreen].View(true);
    }

}
