/*
 * Shows the areas of the chapter in CSMapChapter.mLastSelectedMapChapterID as a fixed,
 * non-scrolling list. The constructor destroys the scroll camera that the base created.
 * UpdateParameter looks up area IDs chapter×10+1 to +9 in order. Areas that are locked or not
 * viewable are skipped without using a container. Missing areas, and any containers left after
 * skips, get a zeroed placeholder and are hidden.
 */
using UnityEngine;

public class CSVerticalMapAreaListScreen : CSListView {
    public CSMapAreaSet mMapAreaSet { get; set; }

    public CSVerticalMapAreaListScreen(Vector3 position) :
        base(position, mNonScrollGameObjectIDList, "VerticalMapAreaListScreen", 0f, null) {
        mMapAreaSet = new CSMapAreaSet(CSMapAreaSet.mMapAreaSetGameObjectIDList, CSMapAreaContainer.mMapAreaContainerGameObjectIDList);

        // シーンカメラを削除する
        UnityEngine.Object.Destroy(mScrollCamera);
        // After this, mScrollCamera is null, so no code here may use it.
        mScrollCamera = null;

        mMapAreaSet.CreateParentChildRelationship(mGameObjectInfo);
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
        // エリアの表示可能数分を更新する。
        MapAreaUserInfo mapAreaUserInfo = new MapAreaUserInfo();
        int emptyIndex = 0;
        // Each skip raises j, so exactly nine containers are written per call. Example: in chapter
        // 3, if area 32 is locked, area 31 goes to container 0 and areas 33 to 39 to containers 1
        // to 7. Then i = 9 falls past the lookup range and container 8 gets a hidden placeholder.
        for (int i = 0, j = 9; i < j; i++) {
            MapAreaUserInfo value = null;
            if (i < 9) {
                // Example ID: chapter 2 with i = 0 looks up area 21.
                value = mapAreaUserInfo.GetMapAreaUserInfo(CSBaseParam.mMapAreaUserInfo,
                    CSMapChapter.mLastSelectedMapChapterID * 10 + i + 1);
            }
            if (value == null) {
                ((CSVerticalMapAreaListScreen)mScrollListDic[ListViewID.verticalMapAreaListScreen]).mMapAreaSet.mEmptyMapAreaUserInfoList[emptyIndex].mMapChapterID = 0;
                ((CSVerticalMapAreaListScreen)mScrollListDic[ListViewID.verticalMapAreaListScreen]).mMapAreaSet.mEmptyMapAreaUserInfoList[emptyIndex].mMapAreaID = 0;
                mMapAreaSet.mMapAreaContainer[emptyIndex].mMapAreaObject.UpdateMapAreaUserInfo(((CSVerticalMapAreaListScreen)mScrollListDic[ListViewID.verticalMapAreaListScreen]).mMapAreaSet.mEmptyMapAreaUserInfoList[emptyIndex]);
                CSGameObject.SetActive(mMapAreaSet.mMapAreaContainer[emptyIndex].mGameObjectInfoList[0].mGameObject, false);
            }
            else {
                // Skipped areas do not advance emptyIndex, so the next visible area moves up into
                // this container.
                if (!value.mAreaState || value.mMapAreaVIewFlag <= 0) {
                    j++;

                    continue;
                }
                mMapAreaSet.mMapAreaContainer[emptyIndex].mMapAreaObject.UpdateMapAreaUserInfo(value);
                CSGameObject.SetActive(mMapAreaSet.mMapAreaContainer[emptyIndex].mGameObjectInfoList[0].mGameObject, true);
            }
            emptyIndex++;
        }
    }
}
