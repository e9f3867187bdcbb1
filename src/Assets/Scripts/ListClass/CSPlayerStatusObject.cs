/*
 * Fills the value labels of the player status panel from shared game state: user config strings,
 * the sizes of the user's unit and equipment collections, and item holdings. The ID list is handed
 * to the CSObject base constructor. Each Update method then looks up one "...Value" entry in
 * mGameObjectInfoDic and writes a single string to it through CSTextGameObject.UpdateText. The
 * methods are independent of each other, and each touches only its own label.
 */
using System.Collections.Generic;

public class CSPlayerStatusObject : CSObject {
    /// <summary>
    /// IDs come in label/value pairs, but only the "...Value" IDs are read by the Update methods
    /// below. Any ID those methods index must stay in this list, or their dictionary lookup fails.
    /// </summary>
    public static List<int> mCSPlayerStatusObjectIDList = new List<int>() {
        (int)CSBaseParamBase.GameObjectID.playerStatusUserLevel,
        (int)CSBaseParamBase.GameObjectID.playerStatusUserLevelValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusUserExp,
        (int)CSBaseParamBase.GameObjectID.playerStatusUserExpValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusUnitCount,
        (int)CSBaseParamBase.GameObjectID.playerStatusUnitCountValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusEquipmentCount,
        (int)CSBaseParamBase.GameObjectID.playerStatusEquipmentCountValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusTreatmentHp,
        (int)CSBaseParamBase.GameObjectID.playerStatusTreatmentHpValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusTreatmentSt,
        (int)CSBaseParamBase.GameObjectID.playerStatusTreatmentStValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusBedCount,
        (int)CSBaseParamBase.GameObjectID.playerStatusBedCountValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusInvestigateTeam,
        (int)CSBaseParamBase.GameObjectID.playerStatusInvestigateTeamValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusExpeditionTeam,
        (int)CSBaseParamBase.GameObjectID.playerStatusExpeditionTeamValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusEmail,
        (int)CSBaseParamBase.GameObjectID.playerStatusEmailValue,
        (int)CSBaseParamBase.GameObjectID.playerStatusCode,
        (int)CSBaseParamBase.GameObjectID.playerStatusCodeValue,
    };

    /// <summary>
    /// Every instance builds its objects from the same static ID list.
    /// </summary>
    public CSPlayerStatusObject()
        : base(mCSPlayerStatusObjectIDList) {
    }

    public void UpdatePlayerLevel() {
        // The config value is shown as stored, with no formatting.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusUserLevelValue], CSBaseParam.mUserConfigInfo[UserConfigType.USR_LV]);
    }

    public void UpdatePlayerExp() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusUserExpValue], CSBaseParam.mUserConfigInfo[UserConfigType.USR_EXP]);
    }

    public void UpdateUnitUserCount() {
        // Shows the current count over the configured cap. For example, 12 entries in
        // mUnitUserInfo and a USR_UNIT_MAX of "50" display "12/50". The count is the live
        // collection size, not a config value.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusUnitCountValue], CSBaseParam.mUnitUserInfo.Count + "/" + CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX]);
    }

    public void UpdateEquipUserCount() {
        // Same "count/cap" format as the unit count, using mEquipUserInfo and USR_EQUIP_MAX.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusEquipmentCountValue], CSBaseParam.mEquipUserInfo.Count + "/" + CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]);
    }

    public void UpdateTreatmentHp() {
        // This instance exists only to call GetItemUserInfo; the returned object replaces it on
        // the next line.
        ItemUserInfo iuInfo = new ItemUserInfo();
        // The HP treatment figure is the possession count of the iron item.
        iuInfo = iuInfo.GetItemUserInfo(CSBaseParam.mItemUserInfo, (int)ItemType.iron);
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusTreatmentHpValue], iuInfo.mPossessions.ToString());
    }

    public void UpdateTreatmentST() {
        ItemUserInfo iuInfo = new ItemUserInfo();
        // The ST treatment figure is the possession count of the magicCrystal item.
        iuInfo = iuInfo.GetItemUserInfo(CSBaseParam.mItemUserInfo, (int)ItemType.magicCrystal);
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusTreatmentStValue], iuInfo.mPossessions.ToString());
    }

    public void UpdateBedCount() {
        // The denominator is the literal 4, not a config value; a USR_BED of "2" displays "2/4".
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusBedCountValue], CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED] + "/" + 4);
    }

    public void UpdateInvestigateTeamCount() {
        // Same fixed "/4" denominator, with the USR_TEAM1 config value as the numerator.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusInvestigateTeamValue], CSBaseParam.mUserConfigInfo[UserConfigType.USR_TEAM1] + "/" + 4);
    }

    public void UpdateExpeditionTeamCount() {
        // Same fixed "/4" denominator, with the USR_TEAM2 config value as the numerator.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusExpeditionTeamValue], CSBaseParam.mUserConfigInfo[UserConfigType.USR_TEAM2] + "/" + 4 );
    }

    public void UpdatePlayerEMail() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusEmailValue], CSBaseParam.mUserConfigInfo[UserConfigType.USR_EMAIL]);
    }

    public void UpdatePlayerCode() {
        // Displays the USR_PASSWD config entry in the code label, as stored.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[(int)CSBaseParamBase.GameObjectID.playerStatusCodeValue], CSBaseParam.mUserConfigInfo[UserConfigType.USR_PASSWD]);
    }
}
