/*
 * Fills a vertically scrolling grid of unit slots, four per row, with the player's units in the
 * order chosen by the sort menu. The constructor builds one CSTeamContainerSet of slots, points
 * every unit object's flick at VerticalScroll, parents the slots under this view and hides it.
 * View(true) calls UpdateParameter, which sorts CSBaseParam.mUnitUserInfo, fills USR_UNIT_MAX + 8
 * slots, empties those past the sorted units and recomputes the scroll end position before
 * updating the scroll bar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSVerticalUnitListScreen : CSListView
{
    public List<UnitUserInfo> mUnitUserInfoSortList;

    public CSVerticalUnitListScreen(Vector3 position)
        : base(position, mVerticalScrollGameObjectIDList, "VerticalUnitListScreen",
            0,
            new CSScrollBar(CSScrollBarSet.mScrollBarSet01GameObjectIDList,
            CSScrollBarContainer.mScrollBar01ContainerGameObjectIDList,
            CSScrollBarObject.mScrollBarObject01GameObjectIDList))
    {
        // チーム，ユニットフレームセット
        mTeamContainerSetUnitList = new CSTeamContainerSet(CSTeamContainerSet.mTeamContainerSetUnitListGameObjectIDList,
                                                           CSTeamSet.mTeamSetUnitListGameObjectIDList,
                                                           CSUnitContainer.mUnitContainerGameObjectIDList);
        // スクロールカメラ開始位置
        mSubCameraStartPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // スクロールカメラ終了位置
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // スクロールカメラ位置更新
        mScrollCamera.transform.position = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // フリックアクション更新
        foreach (CSUnitContainer unitContainerSet in mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList)
        {
            foreach (int gameObjectKey in unitContainerSet.mUnitObject.mGameObjectInfoDic.Keys)
            {
                // Every object of every slot gets VerticalScroll as its flick action, so a flick
                // on any unit scrolls the grid.
                unitContainerSet.mUnitObject.mGameObjectInfoDic[gameObjectKey].mFlickAction = VerticalScroll;
            }
        }

        // 親子関係構築
        mTeamContainerSetUnitList.CreateParentChildRelationship(mGameObjectInfo);

        // 位置更新
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // The view starts in the same hidden state View(false) leaves, until View(true) is called.
        SetActiveAll(true);
        SetActive(false);
    }

    public CSTeamContainerSet mTeamContainerSetUnitList { get; set; }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        if (!viewFlag)
        {
            return;
        }

        // Units are re-sorted and redrawn only when the view is shown.
        UpdateParameter();
    }

    public void UpdateParameter()
    {
        // ソートタイプ更新
        CSSort sort = new CSSort();
        // The sort order comes from the sort menu's mSortTypeUnitList, read on every refresh, so
        // changing the sort takes effect the next time the view is shown.
        mUnitUserInfoSortList = sort.SortUnitList(CSBaseParam.mUnitUserInfo, (CSSystemMenu.mSystemMenuDic[SystemMenuID.sort] as CSSystemSort).mSortTypeUnitList);

        // The slot count is the configured unit maximum plus 8; for example, 100 gives 108 slots.
        // The slot list and placeholder list need at least that many entries, and int.Parse throws
        // FormatException on a non-integer value.
        int maxUnitCount = (int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX]) + 8);
        for (int i = 0; i < maxUnitCount; ++i)
        {
            // ユニット情報を更新
            if (i >= mUnitUserInfoSortList.Count || mUnitUserInfoSortList[i].mUUID <= 0)
            {
                ((CSVerticalUnitListScreen)CSListView.mScrollListDic[ListViewID.verticalUnitListScreen]).mTeamContainerSetUnitList.mTeamSetList[0].mEmptyUnitUserInfoList[i].mUUID = 0;
                ((CSVerticalUnitListScreen)CSListView.mScrollListDic[ListViewID.verticalUnitListScreen]).mTeamContainerSetUnitList.mTeamSetList[0].mEmptyUnitUserInfoList[i].mUID = 0;
                // An empty slot is drawn from a placeholder with UUID and UID set to 0, taken from
                // the instance registered under ListViewID.verticalUnitListScreen, so no unit from
                // an earlier refresh stays visible.
                mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(((CSVerticalUnitListScreen)CSListView.mScrollListDic[ListViewID.verticalUnitListScreen]).mTeamContainerSetUnitList.mTeamSetList[0].mEmptyUnitUserInfoList[i]);
                continue;
            }
            else
            {
                // Slot i shows the i-th sorted unit, so grid order follows the sort order.
                mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(mUnitUserInfoSortList[i]);
            }
        }

        // ビューポジションの移動位置を算出
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y - Mathf.Clamp((float)Math.Ceiling(mUnitUserInfoSortList.Count / 4.0f) - 2.2f, 0, (float)Math.Ceiling(int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX]) / 4.0f) - 2.2f) * mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[0].mGameObjectInfoList[0].mHeight, mSubCameraStartPosition.z);

        // Before the bar is updated, the end y is set to the start y minus clamp(ceil(count / 4) -
        // 2.2, 0, ceil(USR_UNIT_MAX / 4) - 2.2) unit heights. For example, 30 sorted units with a
        // maximum of 100 scroll 8 - 2.2 = 5.8 heights, capped at 22.8, while 5 units give -0.2,
        // which clamps to 0.
        mScrollBarObject.UpdateBar(this);
    }
}
