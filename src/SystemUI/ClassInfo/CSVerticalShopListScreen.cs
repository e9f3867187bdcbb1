/*
 * Builds a vertically scrolling shop list with two pages, a coin page and a regular item page, and
 * refreshes whichever page mPageIndex selects. The constructor splits every shop item ID in
 * CSBaseParam.mShopItemBaseInfo between the two pages, builds one CSShopItemSet per page, points
 * every item object's flick at VerticalScroll, and parents both sets under this view before hiding
 * it. View(true) shows the view and calls UpdateParameter. UpdateParameter shows the selected page
 * and hides the other, toggles each item's add-button pair, and recomputes the scroll end position
 * before updating the scroll bar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSVerticalShopListScreen : CSListView
{
    public CSShopItemSet mShopItemSet { get; set; }
    public CSShopItemSet mShopItemCoinSet { get; set; }
    List<int> mShopItemIDList;
    List<int> mShopItemIDCoinList;

    public int mPageIndex { get; set; }
    public int mLastPageIndex { get; set; }

    public CSVerticalShopListScreen(Vector3 position)
        : base(position, mVerticalScrollGameObjectIDList, "VerticalShopListScreen",
            0,
            new CSScrollBar(CSScrollBarSet.mScrollBarSet01GameObjectIDList,
            CSScrollBarContainer.mScrollBar01ContainerGameObjectIDList,
            CSScrollBarObject.mScrollBarObject01GameObjectIDList))
    {
        mShopItemIDList = new List<int>();
        mShopItemIDCoinList = new List<int>();

        mPageIndex = 0;
        mLastPageIndex = 0;

        foreach (ShopItemBaseInfo info in CSBaseParam.mShopItemBaseInfo.Values)
        {
            // IDs above 50 go to the regular item list and IDs of 50 or below go to the coin list,
            // which UpdateParameter treats as page 0.
            if (info.mShopItemID > 50)
            {
                mShopItemIDList.Add(info.mShopItemID);
            }
            else
            {
                mShopItemIDCoinList.Add(info.mShopItemID);
            }
        }

        // ショップアイテム
        mShopItemSet = new CSShopItemSet(CSShopItemSet.mShopItemSetGameObjectIDList, CSShopItemContainer.mShopItemContainerGameObjectIDList, CSShopItem.mShopItemGameObjectIDList, mShopItemIDList);

        // ショップコインアイテム
        mShopItemCoinSet = new CSShopItemSet(CSShopItemSet.mShopItemSetGameObjectIDList, CSShopItemContainer.mShopItemContainerGameObjectIDList, CSShopItem.mShopCoinGameObjectIDList, mShopItemIDCoinList);

        // スクロールカメラ開始位置
        mSubCameraStartPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // スクロールカメラ終了位置
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // スクロールカメラ位置更新
        mScrollCamera.transform.position = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // ショップアイテムセットのフリックアクション更新
        foreach (CSShopItemContainer shopItemSet in mShopItemSet.mShopItemContainer)
        {
            foreach (int gameobjectID in shopItemSet.mShopItemObject.mGameObjectInfoDic.Keys)
            {
                // Every object of every item gets VerticalScroll as its flick action, so a flick
                // that starts on any part of an item scrolls the list.
                shopItemSet.mShopItemObject.mGameObjectInfoDic[gameobjectID].mFlickAction = VerticalScroll;
            }
        }

        // The coin page is wired the same way, so both pages scroll whichever one is showing.
        foreach (CSShopItemContainer shopItemSet in mShopItemCoinSet.mShopItemContainer)
        {
            foreach (int gameobjectID in shopItemSet.mShopItemObject.mGameObjectInfoDic.Keys)
            {
                shopItemSet.mShopItemObject.mGameObjectInfoDic[gameobjectID].mFlickAction = VerticalScroll;
            }
        }

        // 親子関係構築
        mShopItemSet.CreateParentChildRelationship(mGameObjectInfo);
        // Both sets hang under the same root, so moving or hiding mGameObjectInfo moves or hides
        // both pages together.
        mShopItemCoinSet.CreateParentChildRelationship(mGameObjectInfo);

        // 位置更新
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // Every child is activated first and then the root is hidden, which is the same state
        // View(false) produces, until View(true) is called.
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

        // Contents are refreshed only when the view is shown, and hiding skips the refresh.
        UpdateParameter();
    }

    public void UpdateParameter()
    {
        // Order matters here: index 0 is the coin page and index 1 the regular page. mPageIndex
        // must therefore be 0 or 1, or the lookups below throw ArgumentOutOfRangeException.
        List<CSShopItemSet> shopItemSetList = new List<CSShopItemSet>() { mShopItemCoinSet, mShopItemSet };
        List<int> shopItemSetShopItemIDCountList = new List<int>() { mShopItemIDCoinList.Count, mShopItemIDList.Count };
        // itemCount sets the scroll range computed after the loop. The end y is the start y minus
        // clamp(itemCount - 5.3, 0, 44.7) heights of the page's first container, and Ceiling of an
        // integer divided by 1 leaves it unchanged. For example, 12 items scroll 6.7 heights, 4
        // items give -1.3, which clamps to 0 so there is no scroll, and 60 items stop at 44.7.
        int itemCount = shopItemSetShopItemIDCountList[mPageIndex];

        int shopItemSetListCount = shopItemSetList.Count;
        for (int shopItemSetIndex = 0; shopItemSetIndex < shopItemSetListCount; ++shopItemSetIndex)
        {
            if (shopItemSetIndex == mPageIndex)
            {
                CSGameObject.SetActiveAll(shopItemSetList[shopItemSetIndex].mGameObjectInfoList[0].mGameObject, true);

                foreach (CSShopItemContainer shopItem in shopItemSetList[shopItemSetIndex].mShopItemContainer)
                {
                    // ChackAddButton's result picks one object of a pair: 110019 or 110013 is
                    // shown when it is true, and its partner 110021 or 110020 when it is false. An
                    // item whose objects contain neither 110019 nor 110013 is left as it was.
                    bool checkAddFlag = CSStoreItemInfo.ChackAddButton(shopItem.mShopItemObject.mShopItemBaseInfo);
                    if (shopItem.mShopItemObject.mGameObjectInfoDic.ContainsKey(110019))
                    {
                        CSGameObject.SetActive(shopItem.mShopItemObject.mGameObjectInfoDic[110019].mGameObject, checkAddFlag);
                        CSGameObject.SetActive(shopItem.mShopItemObject.mGameObjectInfoDic[110021].mGameObject, !checkAddFlag);
                    }
                    else if (shopItem.mShopItemObject.mGameObjectInfoDic.ContainsKey(110013))
                    {
                        CSGameObject.SetActive(shopItem.mShopItemObject.mGameObjectInfoDic[110013].mGameObject, checkAddFlag);
                        CSGameObject.SetActive(shopItem.mShopItemObject.mGameObjectInfoDic[110020].mGameObject, !checkAddFlag);
                    }
                }
            }
            else
            {
                CSGameObject.SetActiveAll(shopItemSetList[shopItemSetIndex].mGameObjectInfoList[0].mGameObject, false);
            }
        }

        // The camera returns to the start position only when the page differs from mLastPageIndex,
        // which this method reads but never sets. Refreshing the same page keeps the current
        // scroll offset.
        if (mLastPageIndex != mPageIndex)
        {
            // ビューポジション
            mScrollCamera.transform.localPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        }

        // ビューポジションの移動位置を算出
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y - Mathf.Clamp((float)Math.Ceiling(itemCount / 1.0f) - 5.3f, 0, (float)Math.Ceiling(50.0) - 5.3f) * shopItemSetList[mPageIndex].mShopItemContainer[0].mGameObjectInfoList[0].mHeight, mSubCameraStartPosition.z);

        // スクロールバーオブジェクトの位置変更
        mScrollBarObject.UpdateBar(this);
    }
}
