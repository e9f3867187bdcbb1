/*
 * Lists the user's expeditions, one time band per page chosen by mPageIndex. UpdateParameter
 * snapshots the user expeditions and skips those without base data or in an unknown or ableStandby
 * state. It keeps those whose end time falls in the page's band (via TimeDivide) and fills
 * containers from the front. It then resets and hides up to five following containers and sets the
 * scroll end from the shown count. The static UpdateTimerTexts refreshes the countdowns of
 * expediting entries while the expedition transition is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVerticalExpeditionListScreen : CSListView {
    public CSExpeditionSet mExpeditionSet { get; set; }
    /// <summary>
    /// The band for TimeDivide: 0 to 3 select end times up to 1, 6, 12 and 24 hours from now, and 4
    /// selects anything beyond 24 hours. Other values index outside the band list.
    /// </summary>
    public int mPageIndex { get; set; }

    public CSVerticalExpeditionListScreen(Vector3 position) :
        base(position, mVerticalScrollGameObjectIDList, "VerticalExpeditionListScreen", 0f, 
        new CSScrollBar(CSScrollBarSet.mScrollBarSet01GameObjectIDList, CSScrollBarContainer.mScrollBar01ContainerGameObjectIDList, CSScrollBarObject.mScrollBarObject01GameObjectIDList)) {
        mExpeditionSet = new CSExpeditionSet(
            CSExpeditionSet.mExpeditionSetGameObjectIDList, CSExpeditionContainer.mExpeditionContainerGameObjectIDList);

        mSubCameraStartPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        mScrollCamera.transform.position = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // フリックアクションをセットする
        foreach (CSExpeditionContainer expeditionContainer in mExpeditionSet.mExpeditionContainer) {
            // Both the container root and every piece of its expedition object forward flicks to
            // VerticalScroll.
            expeditionContainer.mGameObjectInfoList[0].mFlickAction = VerticalScroll;
            foreach (int baseId in expeditionContainer.mExpeditionObject.mGameObjectInfoDic.Keys) {
                expeditionContainer.mExpeditionObject.mGameObjectInfoDic[baseId].mFlickAction = VerticalScroll;
            }
        }

        mExpeditionSet.CreateParentChildRelationship(mGameObjectInfo);

        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag) {
        SetActive(viewFlag);
        if (!viewFlag) {
            return;
        }
        UpdateParameter();
    }

    /// <summary>
    /// パラメータを更新する。
    /// </summary>
    public void UpdateParameter() {
        // Each refresh clears the remembered selection by setting it to -1.
        CSExpedition.mLastSelectedExpeditionID = -1;

        // Everything under the set is activated first; the loops below then set each container's
        // visibility.
        CSGameObject.SetActiveAll(mExpeditionSet.mGameObjectInfoList[0].mGameObject, true);

        int i = 0;
        int j = mExpeditionSet.mEmptyExpeditionUserInfoList.Count;

        // 作成された分
        Dictionary<int, ExpeditionUserInfo> expeditionUserInfoList = new Dictionary<int, ExpeditionUserInfo>(CSBaseParam.mExpeditionUserInfo);
        foreach (ExpeditionUserInfo emUserInfo in expeditionUserInfoList.Values) {
            if (!CSBaseParam.mExpeditionBaseInfo.ContainsKey(emUserInfo.mExpeditionID)) {
                continue;
            }
            if (emUserInfo.mExpeditionState == ExpeditionStateType.unknown
                || emUserInfo.mExpeditionState == ExpeditionStateType.unknown
                || emUserInfo.mExpeditionState == ExpeditionStateType.ableStandby) {
                continue;
            }
            // i advances only for shown entries, so matches fill containers contiguously from
            // index 0. The number of matches must not exceed the container count.
            if (!TimeDivide(emUserInfo, mPageIndex)) {
                continue;
            }
            mExpeditionSet.mExpeditionContainer[i].mExpeditionObject.UpdateExpeditionUserInfo(emUserInfo);
            CSGameObject.SetActive(mExpeditionSet.mExpeditionContainer[i].mGameObjectInfoList[0].mGameObject, true);
            i++;
        }
        // lastIndex is the number of shown expeditions and drives the scroll length.
        int lastIndex = i;

        // 容量分の空を更新する
        j = Mathf.Clamp(i + 5, 0, mExpeditionSet.mExpeditionContainer.Count);
        for (;i < j; i++) {
            // An ID of -1 marks the slot as a placeholder.
            mExpeditionSet.mEmptyExpeditionUserInfoList[i].mExpeditionID = -1;
            mExpeditionSet.mExpeditionContainer[i].mExpeditionObject.UpdateExpeditionUserInfo(mExpeditionSet.mEmptyExpeditionUserInfoList[i]);
            CSGameObject.SetActive(mExpeditionSet.mExpeditionContainer[i].mGameObjectInfoList[0].mGameObject, false);
        }

        // Example: 10 shown gives 10 - 2.5 = 7.5, within the clamp of 0 to 47.5, so the end is 7.5
        // × 3.2 = 24 units below the start. Dividing by 1 leaves the count unchanged, and 2 or
        // fewer entries clamp to 0.
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y - Mathf.Clamp((float)Math.Ceiling((double)lastIndex / 1) - 2.5f, 0f, (float)Math.Ceiling(50d) - 2.5f) * 3.2f, mSubCameraStartPosition.z);

        mScrollBarObject.UpdateBar(this);
    }

    /// <summary>
    /// First works out when the expedition ends: the completion time while expediting, now if
    /// complete, otherwise now plus mTimeSpan. It then checks that end against the band bounds.
    /// Example: an end 5 hours away fails page 0 (over 1h) and passes page 1 (over 1h, at most 6h).
    /// </summary>
    private bool TimeDivide(ExpeditionUserInfo euInfo, int page) {
        List<TimeSpan> expeditionTime = new List<TimeSpan>();
        expeditionTime.Add(new TimeSpan(0, 1, 0, 0));
        expeditionTime.Add(new TimeSpan(0, 6, 0, 0));
        expeditionTime.Add(new TimeSpan(0, 12, 0, 0));
        expeditionTime.Add(new TimeSpan(0, 24, 0, 0));

        //現在時刻を取得
        DateTime dtNow = CSTimer.GetCompensationNowTime();
        DateTime remaining;

        if (euInfo.mExpeditionState == ExpeditionStateType.expediting) {
            //帰還完了時間
            remaining = euInfo.mCompleteDateTime;
        }
        else if (euInfo.mExpeditionState == ExpeditionStateType.complete) {
            //現在時刻
            remaining = dtNow;
        }
        else {
            remaining = dtNow + euInfo.mTimeSpan;
        }

        // Page 4 is the open-ended band: anything ending more than 24 hours from now.
        if (page == expeditionTime.Count) {
            if (remaining > dtNow + expeditionTime[page - 1]) {
                return true;
            }
            else {
                return false;
            }
        }
        else {
            if (remaining <= dtNow + expeditionTime[page]) {
                // Page 0 has no lower bound, so complete expeditions (end = now) always land on
                // page 0.
                if (page == 0) {
                    return true;
                }
                else {
                    if (remaining > dtNow + expeditionTime[page - 1]) {
                        return true;
                    }
                    else {
                        return false;
                    }
                }
            }
            else {
                return false;
            }
        }
    }

    /// <summary>
    /// The method is static and does nothing unless the expedition transition is current and this
    /// screen is registered in mScrollListDic. Only expediting entries get their time text
    /// refreshed.
    /// </summary>
    public static void UpdateTimerTexts() {
        if (CSTransit.mTransitionID != TransitionID.expedition) {
            return;
        }
        if (mScrollListDic == null || !mScrollListDic.ContainsKey(ListViewID.verticalExpeditionListScreen)) {
            return;
        }
        foreach (CSExpeditionContainer expeditionContainer in ((CSVerticalExpeditionListScreen)mScrollListDic[ListViewID.verticalExpeditionListScreen]).mExpeditionSet.mExpeditionContainer) {
            if (expeditionContainer.mExpeditionObject.mExpeditionUserInfo.mExpeditionState == ExpeditionStateType.expediting) {
                expeditionContainer.mExpeditionObject.UpdateTime();
            }
        }
    }
}
