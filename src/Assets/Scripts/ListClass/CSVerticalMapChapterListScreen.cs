/*
 * Shows one page of five map chapters with no scrolling; the constructor destroys the base scroll
 * camera. UpdateParameter looks up chapter IDs 100 + mPageIndex×5 + 1 to 5. A chapter is shown
 * only if user info exists, scenario info exists for its ID and its state is above 0. Otherwise
 * its container gets a placeholder with ID 0 and is hidden.
 */
using UnityEngine;

public class CSVerticalMapChapterListScreen : CSListView {
    public CSMapChapterSet mMapChapterSet { get; set; }
    public int mPageIndex { get; set; }

    public CSVerticalMapChapterListScreen(Vector3 position) :
        base(position, mNonScrollGameObjectIDList, "VerticalMapChapterListScreen", 0f, null) {
        mPageIndex = 0;

        mMapChapterSet = new CSMapChapterSet(CSMapChapterSet.mMapChapterSetGameObjectIDList, CSMapChapterContainer.mMapChapterContainerGameObjectIDList);

        // シーンカメラを削除する
        UnityEngine.Object.Destroy(mScrollCamera);
        // mScrollCamera is null from here on.
        mScrollCamera = null;

        mMapChapterSet.CreateParentChildRelationship(mGameObjectInfo);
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
        // チャプターのリストに表示可能数分を更新する。
        MapChapterUserInfo mapChapterUserInfo = new MapChapterUserInfo();
        // The loop bound j also serves as the page size in the ID formula.
        for (int i = 0, j = 5; i < j; i++) {
            // Example: page 1, i = 2 gives 100 + 5 + 3 = 108.
            MapChapterUserInfo value = mapChapterUserInfo.GetMapChapterUserInfo(CSBaseParam.mMapChapterUserInfo, (int)(100 + mPageIndex * j + (i + 1)));
            bool scenarioFlag = false;
            if (value != null) {
                scenarioFlag = CSBaseParam.mScenarioInfo.ContainsKey(value.mMapChapterID);
            }
            // Slots are positional: a hidden chapter leaves a hidden gap at its own index rather
            // than shifting later chapters up.
            if (!scenarioFlag || value == null || value.mChapterState <= 0) {
                ((CSVerticalMapChapterListScreen)mScrollListDic[ListViewID.verticalMapChapterListScreen]).mMapChapterSet.mEmptyMapChapterUserInfoList[i].mMapChapterID = 0;
                mMapChapterSet.mMapChapterContainer[i].mMapChapterObject.UpdateMapChapterUserInfo(((CSVerticalMapChapterListScreen)mScrollListDic[ListViewID.verticalMapChapterListScreen]).mMapChapterSet.mEmptyMapChapterUserInfoList[i]);
                CSGameObject.SetActive(mMapChapterSet.mMapChapterContainer[i].mGameObjectInfoList[0].mGameObject, false);
            }
            else {
                mMapChapterSet.mMapChapterContainer[i].mMapChapterObject.UpdateMapChapterUserInfo(value);
                CSGameObject.SetActive(mMapChapterSet.mMapChapterContainer[i].mGameObjectInfoList[0].mGameObject, true);
            }
        }
    }
}
