/*
 * Shows the user's equipment as a scrolling list of slots. The constructor builds a
 * CSEquipmentSet, routes flicks on every equipment piece to VerticalScroll, and parents the set
 * under the screen. It then starts hidden. On View(true), UpdateParameter sorts the equipment by
 * the sort menu's current setting and clears the shared selection. It fills one slot per allowed
 * item up to USR_EQUIP_MAX, using placeholders for unused slots, and recomputes the scroll end
 * from the item count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVerticalEquipmentListScreen : CSListView {
    public const int MAX_SELECT_COUNT = 5;

    public CSEquipmentSet mEquipmentSet { get; set; }

    /// <summary>
    /// This field is static, so one selection map is shared by all instances. UpdateParameter
    /// clears it on every refresh.
    /// </summary>
    public static Dictionary<int, EquipUserInfo> mSelectingObjercts = new Dictionary<int, EquipUserInfo>();
    public List<EquipUserInfo> mEquipUserInfoSortList;

    public CSVerticalEquipmentListScreen(Vector3 position) :
        base(position, mVerticalScrollGameObjectIDList, "VerticalEquipmentListScreen", 0f, 
        new CSScrollBar(CSScrollBarSet.mScrollBarSet01GameObjectIDList, CSScrollBarContainer.mScrollBar01ContainerGameObjectIDList, CSScrollBarObject.mScrollBarObject01GameObjectIDList)) {
        mEquipmentSet = new CSEquipmentSet(CSEquipmentSet.mEquipmentSetGameObjectIDList, CSEquipmentContainer.mEquipmentContainerGameObjectIDList);

        mSubCameraStartPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        // End equals start, so the list cannot scroll until UpdateParameter computes a real end
        // position.
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        mScrollCamera.transform.position = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        // フリックアクションをセットする
        foreach (CSEquipmentContainer equipmentContainer in mEquipmentSet.mEquipmentContainer) {
            foreach (int baseId in equipmentContainer.mEquipmentObject.mGameObjectInfoDic.Keys) {
                // Every child of each equipment object forwards flicks to VerticalScroll, so
                // dragging on an item scrolls the list.
                equipmentContainer.mEquipmentObject.mGameObjectInfoDic[baseId].mFlickAction = VerticalScroll;
            }
        }

        mEquipmentSet.CreateParentChildRelationship(mGameObjectInfo);

        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // Children are activated first and the root is hidden after, so the screen starts
        // invisible while its children are already active for View(true).
        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag) {
        SetActive(viewFlag);
        // Hiding skips the refresh, so data is only rebuilt when the screen is shown.
        if (!viewFlag) {
            return;
        }
        UpdateParameter();
    }

    /// <summary>
    /// パラメータを更新する。
    /// </summary>
    public void UpdateParameter() {
        CSSort sort = new CSSort();
        // The sort order is taken from the sort entry of the system menu, which this cast requires
        // to be a CSSystemSort.
        mEquipUserInfoSortList = sort.SortEquipment(CSBaseParam.mEquipUserInfo, ((CSSystemSort)CSSystemMenu.mSystemMenuDic[SystemMenuID.sort]).mSortTypeEquipment);
        mSelectingObjercts.Clear();

        int i, j;

        // 所持数分を更新する
        for (i = 0, j = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]); i < j; i++) {
            // Indexes past the sorted list, or entries with an mEquipID of 0 or less, receive the
            // placeholder at the same index.
            if ( i < mEquipUserInfoSortList.Count && 0 < mEquipUserInfoSortList[i].mEquipID) {
                mEquipmentSet.mEquipmentContainer[i].mEquipmentObject.UpdateEquipmentUserInfo(mEquipUserInfoSortList[i]);
            }
            else {
                mEquipmentSet.mEquipmentContainer[i].mEquipmentObject.UpdateEquipmentUserInfo(((CSVerticalEquipmentListScreen)mScrollListDic[ListViewID.verticalEquipmentListScreen]).mEquipmentSet.mEmptyEquipUserInfoList[i]);
            }
            // Every slot's check box is hidden, which matches the selection map cleared above.
            CSGameObject.SetActive(mEquipmentSet.mEquipmentContainer[i].mEquipmentObject.mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.setEquipCheckBox_1].mGameObject, false);
        }

        // Example: 30 items gives ceil(30/4) = 8, and 8 - 5.1 = 2.9. With a USR_EQUIP_MAX of 100,
        // the upper bound is ceil(25) - 5.1 = 19.9, so the end is 2.9 container heights below the
        // start. With 20 or fewer items, the value is negative and clamps to 0, so there is no
        // scroll.
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y - Mathf.Clamp((float)Math.Ceiling(mEquipUserInfoSortList.Count / 4f) - 5.1f, 0f, (float)Math.Ceiling(int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]) / 4f) - 5.1f) * mEquipmentSet.mEquipmentContainer[0].mGameObjectInfoList[0].mHeight, mSubCameraStartPosition.z);

        mScrollBarObject.UpdateBar(this);
    }
}
