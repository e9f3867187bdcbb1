/*
 * Shows the spots of area CSBaseParam.mMapAreaID on 140 containers, with the scroll camera jumping
 * to the start spot. UpdateParameter maps each container index to a spot code and fills it with
 * the user's spot info, or with the placeholder at that index when there is no spot or no event.
 * When a spot's event is start, UpdateCameraPosition moves the camera to that container's height
 * and pins the scroll range there.
 */
using UnityEngine;

public class CSVerticalMapSpotListScreen : CSListView {
    public CSMapSpotSet mMapSpotSet { get; set; }
    
    public static bool mNextSpotFlag { get; set; }

    public CSVerticalMapSpotListScreen(Vector3 position) :
        base(position, mVerticalMapSpotListScrollGameObjectIDList, "VerticalMapSpotListScreen", 0f, null) {
        mMapSpotSet = new CSMapSpotSet(CSMapSpotSet.mMapSpotSetGameObjectIDList, CSMapSpotContainer.mMapSpotContainerGameObjectIDList);
        
        mSubCameraStartPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        // Start and end are equal, so there is no scroll range.
        mScrollCamera.transform.position = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        mMapSpotSet.CreateParentChildRelationship(mGameObjectInfo);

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
        MapSpotUserInfo mapSpotUserInfo = new MapSpotUserInfo();

        // The camera keeps its current height unless a start spot is found.
        var nextTargetY = mScrollCamera.transform.position.y;

        for (int i = 0, j = 140; i < j; i++) {
            MapSpotUserInfo value;
            // The code's hundreds come from i % 7 (0 to 6) and its units from i / 7 (0 to 19). For
            // example, i = 1 gives 100, i = 7 gives 1 and i = 15 gives 102.
            int mapSpot = (i % 7) * 100 + i / 7;

            value = mapSpotUserInfo.GetMapSpotUserInfo(CSBaseParam.mMapSpotUserInfo, CSBaseParam.mMapAreaID, mapSpot);
            if (value == null || value.mEventType == EventType.none) {
                mMapSpotSet.mMapSpotContainer[i].mMapSpotObject.UpdateMapSpotUserInfo(((CSVerticalMapSpotListScreen)mScrollListDic[ListViewID.verticalMapSpotListScreen]).mMapSpotSet.mEmptyMapSpotUserInfoList[i]);
            }
            else {
                mMapSpotSet.mMapSpotContainer[i].mMapSpotObject.UpdateMapSpotUserInfo(value);

                // Spots are visited in index order, so when several start spots exist the camera
                // ends on the last one.
                if (value.mEventType == EventType.start) {
                    nextTargetY = mMapSpotSet.mMapSpotContainer[i].mMapSpotObject.mGameObjectInfoList[0].mGameObject.transform.position.y;
                    UpdateCameraPosition(nextTargetY);
                }
            }
        }
    }

    /// <summary>
    /// Start and end are both set to the new camera position, which leaves no scroll range beyond
    /// this point.
    /// </summary>
    public void UpdateCameraPosition(float positionY) {
        mScrollCamera.transform.position = new Vector3(mScrollCamera.transform.position.x, positionY, mScrollCamera.transform.position.z);

        mSubCameraStartPosition = new Vector3(mScrollCamera.transform.position.x, mScrollCamera.transform.position.y,mScrollCamera.transform.position.z);
        mSubCameraEndPosition = new Vector3(mScrollCamera.transform.position.x, mScrollCamera.transform.position.y, mScrollCamera.transform.position.z);
    }
}
