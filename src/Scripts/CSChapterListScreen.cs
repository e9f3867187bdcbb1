/*
 * Shows the chapter list screen, whose four tabs each select a page of the vertical map chapter
 * list. View shows a tab only when CSBaseParam.mScenarioInfo contains the scenario key paired with
 * that tab, then selects the first tab. UpdateParameter stores the page index on the list view and
 * swaps tab textures, so the selected tab uses its "_a" image and the others their "_b" image.
 * Each tab handler calls it with its own index and then redraws the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSChapterListScreen : CSCommonScreen
{

    public CSChapterListScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.chapterList], "ChapterListScreen")
    {
        mGameObjectInfoDic[104002].mTapAction = Tab1TapAction;
        mGameObjectInfoDic[104003].mTapAction = Tab2TapAction;
        mGameObjectInfoDic[104014].mTapAction = Tab3TapAction;
        mGameObjectInfoDic[104015].mTapAction = Tab4TapAction;

        CreateParentChildRelationship(this.mGameObjectInfo);

        //表示状態初期化
        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);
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

        // Maps each tab object ID to the scenario key that must exist for the tab to appear. A tab
        // whose key is missing is deactivated.
        Dictionary<int, int> tempMasterDataParsedDic = new Dictionary<int, int>() { { 104015, 116 }, { 104014, 111 }, { 104003, 106 }, { 104002, 101 } };
        foreach (int tempID in tempMasterDataParsedDic.Keys)
        {
            bool tempEnableFlag = false;
            if (CSBaseParam.mScenarioInfo.ContainsKey(tempMasterDataParsedDic[tempID]))
            {
                tempEnableFlag = true;
            }

            CSGameObject.SetActive(mGameObjectInfoDic[tempID].mGameObject, tempEnableFlag);
        }

        // The screen always opens on the first tab. The handler does not read its argument, so
        // passing null is harmless.
        Tab1TapAction(null);
    }

    public void UpdateParameter(int pageIndex)
    {
        // Positions in this list are page indices; for example, pageIndex 2 highlights 104014.
        List<int> tapObjectIDList = new List<int>() { 104002, 104003, 104014, 104015 };

        ((CSVerticalMapChapterListScreen)CSListView.mScrollListDic[ListViewID.verticalMapChapterListScreen]).mPageIndex = pageIndex;

        for (int i = 0, iMax = tapObjectIDList.Count; i < iMax; i++)
        {
            if (i == pageIndex)
            {
                // Replace leaves a name unchanged when the suffix is absent, so repeated calls
                // keep each tab in the right state.
                CSAtlas.UpdateTexture(mGameObjectInfoDic[tapObjectIDList[i]]
                    , mGameObjectInfoDic[tapObjectIDList[i]].mFileName.Replace("_b", "_a"));
            }
            else
            {
                CSAtlas.UpdateTexture(mGameObjectInfoDic[tapObjectIDList[i]]
                    , mGameObjectInfoDic[tapObjectIDList[i]].mFileName.Replace("_a", "_b"));
            }
        }
    }

    private void Tab1TapAction(GameObject gameObject)
    {
        UpdateParameter(0);
        CSListView.mScrollListDic[ListViewID.verticalMapChapterListScreen].View(true);
    }

    private void Tab2TapAction(GameObject gameObject)
    {
        UpdateParameter(1);
        CSListView.mScrollListDic[ListViewID.verticalMapChapterListScreen].View(true);
    }

    private void Tab3TapAction(GameObject gameObject)
    {
        UpdateParameter(2);
        CSListView.mScrollListDic[ListViewID.verticalMapChapterListScreen].View(true);
    }

    private void Tab4TapAction(GameObject gameObject)
    {
        UpdateParameter(3);
        CSListView.mScrollListDic[ListViewID.verticalMapChapterListScreen].View(true);
    }
}
