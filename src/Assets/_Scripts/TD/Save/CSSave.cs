/*
 * Persists game state in two ways. Save() writes each global user-data collection held in
 * CSBaseParam, plus the cached asset version info, to its own file under DataFile/User. The keyed
 * overloads store or fetch a single string in PlayerPrefs, encrypted with CSCipher. The keyed Save
 * and Load must be given the same key and iv for the text to come back.
 */
using UnityEngine;

public class CSSave
{
    // コンストラクタ
    public CSSave() {
	}

    /// <summary>
    /// セーブ
    /// </summary>
    public void Save()
    {
        //--装備
        var equipUserInfo = new EquipUserInfo();
        // Each block builds a throwaway helper only to call its save method; the data written
        // always comes from the shared static fields passed in.
        equipUserInfo.SaveEquipUserInfo(CSBaseParam.mEquipUserInfo, "DataFile/User/EquipUserInfo_txt.bytes");

        //--パーティ
        new TeamInfo().SaveInvestigateTeam(CSBaseParam.mExpeditionTeamInfo, "DataFile/User/ExpeditionTeamInfo_txt.bytes");
        new TeamInfo().SaveInvestigateTeam(CSBaseParam.mInvestigateTeamInfo, "DataFile/User/InvestigateTeamInfo_txt.bytes");

        //--回復所
        new TreatmentSpaceInfo().SaveTreatmentSpace(CSBaseParam.mTreatmentSpaceInfo, "DataFile/User/TreatmentSpaceInfo_txt.bytes");

        //--アイテム
        var itemUserInfo = new ItemUserInfo();
        itemUserInfo.SaveItemUserInfo(CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");

        //--マップ
        new MapChapterUserInfo().SaveMapChapterUserInfo(CSBaseParam.mMapChapterUserInfo, "DataFile/User/MapChapterUserInfo_txt.bytes");
        new MapAreaUserInfo().SaveMapAreaUserInfo(CSBaseParam.mMapAreaUserInfo, "DataFile/User/MapAreaUserInfo_txt.bytes");
        new MapSpotUserInfo().SaveMapSpotUserInfo(CSBaseParam.mMapSpotUserInfo, "DataFile/User/MapSpotUserInfo_txt.bytes");

        //--フラグ
        new ScenarioFlagInfo().SaveScenarioFlagInfo(CSBaseParam.mScenarioFlagInfo, "DataFile/User/ScenarioFlagInfo_txt.bytes");

        //--キャラクター
        var unitUserInfo = new UnitUserInfo();
        unitUserInfo.SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");


        //--派遣報酬
        var expeditionUserInfo = new ExpeditionUserInfo();
        expeditionUserInfo.SaveExpeditionUserInfo(CSBaseParam.mExpeditionUserInfo, "DataFile/User/ExpeditionUserInfo_txt.bytes");

        //--ユーザ設定
        var userConfigInfo = new UserConfigInfo();
        userConfigInfo.SaveUserConfigInfo(CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes");

        //--バージョン情報
        var versionInfo = new VersionInfo();
        // The version info comes from CachingLoad rather than CSBaseParam.
        versionInfo.SaveLoacalVersionInfo(CachingLoad.mLocalVersionInfo, "DataFile/User/AssetBundle.bytes");
    }

	/// <summary>
	/// セーブ
	/// </summary>
	public void Save(string prefKey, string saveDate, string key, string iv)
	{
        // A cipher is built from the caller's key and iv on every call; nothing is kept between
        // saves.
        var cipher = new CSCipher(key, iv);

        //--暗号化
        saveDate = cipher.EncryptRJ256(saveDate);

        //--セーブ
        Serialize.Save<string>(prefKey, saveDate);
	}

    /// <summary>
    /// ロード
    /// </summary>
	public string Load<T>(string prefKey, string key, string iv)
	{
        // When prefKey has no entry, Serialize.Load returns null, and that null is what is handed
        // to DecryptRJ256.
        string loadDate = Serialize.Load<string>(prefKey);

        var cipher = new CSCipher(key, iv);

        //--復号
        loadDate = cipher.DecryptRJ256(loadDate);

        return loadDate;
	}
}
