/*
 * Lists the user's missions that are open, leaving out unknown, completed and ableStandby ones and
 * those without base data. The constructor builds the mission set, routes flicks on every
 * container and mission piece to VerticalScroll, parents it and starts hidden. On View(true),
 * UpdateParameter fills containers from the front and resets up to five following containers as
 * hidden placeholders. It returns the camera to the start and sets the scroll end from the shown
 * count and the spacing between the first two containers.
 */
using System;
using UnityEngine;

public class CSVerticalMissionListScreen : CSListView {
    public CSMissionSet mMissionSet { get; set; }

    public CSVerticalMissionListScreen(Vector3 position) :
        base(position, mVerticalScrollGameObjectIDList, "VerticalMissionListScreen", 0f, new CSScrollBar(CSScrollBarSet.mScrollBarSet01GameObjectIDList, CSScrollBarContainer.mScrollBar01ContainerGameObjectIDList, CSScrollBarObject.mScrollBarObject01GameObjectIDList)) {
            mMissionSet = new CSMissionSet(CSMissionSet.mMissionSetGameObjectIDList, CSMissionContainer.mMissionContainerGameObjectIDList);

        mSubCameraStartPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        // Start and end are equal until UpdateParameter computes the end.
        mScrollCamera.transform.position = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // フリックアクションをセットする
        foreach (CSMissionContainer missionContainer in mMissionSet.mMissionContainer) {
            // Both the container root and each mission piece scroll the list on a flick.
            missionContainer.mGameObjectInfoList[0].mFlickAction = VerticalScroll;
            foreach (int baseId in missionContainer.mMissionObject.mGameObjectInfoDic.Keys) {
                missionContainer.mMissionObject.mGameObjectInfoDic[baseId].mFlickAction = VerticalScroll;
            }
        }

        mMissionSet.CreateParentChildRelationship(mGameObjectInfo);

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
        int i = 0;
        int j = mMissionSet.mEmptyMissionUserInfoList.Count;

        // No sorting is applied, so the display order is the dictionary's enumeration order.
        foreach (MissionUserInfo msUserInfo in CSBaseParam.mMissionUserInfo.Values) {
            if (!CSBaseParam.mMissionBaseInfo.ContainsKey(msUserInfo.mMissionID)) {
                continue;
            }
            if (msUserInfo.mMissionState == MissionStateType.unknown
                || msUserInfo.mMissionState == MissionStateType.unknown 
                || msUserInfo.mMissionState == MissionStateType.completed
                || msUserInfo.mMissionState == MissionStateType.ableStandby ) {
                continue;
            }
            mMissionSet.mMissionContainer[i].mMissionObject.UpdateMissionUserInfo(msUserInfo);
            CSGameObject.SetActive(mMissionSet.mMissionContainer[i].mGameObjectInfoList[0].mGameObject, true);
            // The number of shown missions must not exceed the container count.
            i++;
        }
        int lastIndex = i;

        // 容量分の空を更新する
        j = Mathf.Clamp(i + 5, 0, mMissionSet.mMissionContainer.Count);
        for (; i < j; i++) {
            // An ID of 0 marks the slot as a placeholder.
            mMissionSet.mEmptyMissionUserInfoList[i].mMissionID = 0;
            mMissionSet.mMissionContainer[i].mMissionObject.UpdateMissionUserInfo(((CSVerticalMissionListScreen)mScrollListDic[ListViewID.verticalMissionListScreen]).mMissionSet.mEmptyMissionUserInfoList[i]);
            CSGameObject.SetActive(mMissionSet.mMissionContainer[i].mGameObjectInfoList[0].mGameObject, false);
        }

        // Each refresh returns the camera to the scroll start.
        mScrollCamera.transform.localPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // Row height is the y distance from container 0 to container 1, so the set needs at least
        // two containers. Example: 10 shown gives 10 - 4 = 6 (clamped to 0 to 46); with a spacing
        // of 2 the end lies 12 units below the start. Four or fewer missions give no scroll.
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y - Mathf.Clamp((float)Math.Ceiling((double)lastIndex / 1) - 4f, 0f, (float)Math.Ceiling(50d) - 4f) * (mMissionSet.mMissionContainer[0].mGameObjectInfoList[0].mGameObject.transform.position.y - mMissionSet.mMissionContainer[1].mGameObjectInfoList[0].mGameObject.transform.position.y), mSubCameraStartPosition.z);

        mScrollBarObject.UpdateBar(this);
    }
}
