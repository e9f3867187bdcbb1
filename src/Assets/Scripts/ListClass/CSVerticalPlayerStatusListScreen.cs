/*
 * Hosts the player status panel as a list screen with no scroll bar and no scroll range. The
 * constructor builds a CSPlayerStatusSet, which creates the status object. It pins the camera's
 * start and end to one point, parents the set and starts hidden. Each View(true) calls
 * UpdateParameter, which rewrites all eleven status labels from the current global state.
 */
using UnityEngine;

public class CSVerticalPlayerStatusListScreen : CSListView {
    public CSPlayerStatusSet mPlayerStatusSet { get; set; }

    public CSVerticalPlayerStatusListScreen(Vector3 position) :
        base(position, mVerticalScrollGameObjectIDList, "VerticalPlayerStatusListScreen", 0f, null) {
        mPlayerStatusSet = new CSPlayerStatusSet(CSPlayerStatusSet.mPlayerStatusSetGameObjectIDList);

        mSubCameraStartPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        mSubCameraEndPosition = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);
        // Start and end are equal, so this screen never scrolls.
        mScrollCamera.transform.position = new Vector3(mSubCameraStartPosition.x, mSubCameraStartPosition.y, mSubCameraStartPosition.z);

        mPlayerStatusSet.CreateParentChildRelationship(mGameObjectInfo);

        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // Children are activated before the root is hidden, so View(true) only has to show the
        // root.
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
        // Each call writes a different label from the current values, so their order does not
        // affect the result.
        mPlayerStatusSet.mPlayerStatusObject.UpdatePlayerLevel();
        mPlayerStatusSet.mPlayerStatusObject.UpdatePlayerExp();
        mPlayerStatusSet.mPlayerStatusObject.UpdateUnitUserCount();
        mPlayerStatusSet.mPlayerStatusObject.UpdateEquipUserCount();
        mPlayerStatusSet.mPlayerStatusObject.UpdateTreatmentHp();
        mPlayerStatusSet.mPlayerStatusObject.UpdateTreatmentST();
        mPlayerStatusSet.mPlayerStatusObject.UpdateBedCount();
        mPlayerStatusSet.mPlayerStatusObject.UpdateInvestigateTeamCount();
        mPlayerStatusSet.mPlayerStatusObject.UpdateExpeditionTeamCount();
        mPlayerStatusSet.mPlayerStatusObject.UpdatePlayerEMail();
        mPlayerStatusSet.mPlayerStatusObject.UpdatePlayerCode();
    }
}
