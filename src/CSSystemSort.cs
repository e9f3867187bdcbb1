/*
 * Shows sort buttons for four list screens: unit list, team unit build, reinforcement detail and
 * equipment list. The constructor builds one CSSystemSortSet per screen, wires a tap handler for
 * each button ID in that screen's dictionary, parents all sets under the view root, and hides the
 * view. UpdateParameter loads the four sort types from the colon-separated USR_SORT setting. Each
 * Update*Button method then shows only the set for the current screen, and in it only the button
 * mapped to the current state. A tap advances that state, saves all four values, refreshes the
 * buttons and rebuilds the matching list.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムソートビュークラス
/// </summary>
public class CSSystemSort : CSSystemMenu
{
    /// <summary>
    /// <c>CSSystemSort</c> インスタンスプロパティ
    /// 表示のソートボタンのセットオブジェクト
    /// </summary>
    public CSSystemSortSet mSystemSortSetUnitList { get; set; }

    /// <summary>
    /// <c>CSSystemSort</c> インスタンスプロパティ
    /// チームユニットビルドのソートボタンのセットオブジェクト
    /// </summary>
    public CSSystemSortSet mSystemSortSetTeamUnitBuild { get; set; }

    /// <summary>
    /// <c>CSSystemSort</c> インスタンスプロパティ
    /// 部隊補強詳細のソートボタンのセットオブジェクト
    /// </summary>
    public CSSystemSortSet mSystemSortSetReinforcementDetail { get; set; }

    /// <summary>
    /// <c>CSSystemSort</c> インスタンスプロパティ
    /// 装備のソートボタンのセットオブジェクト
    /// </summary>
    public CSSystemSortSet mSystemSortSetEquipment { get; set; }

    /// <summary>
    /// <c>CSSystemSort</c> インスタンスプロパティ
    /// ソートタイプ（ユニットリスト画面）
    /// </summary>
    public SortTypeUnitList mSortTypeUnitList { get; set; }

    /// <summary>
    /// <c>CSSystemSort</c> インスタンスプロパティ
    /// ソートタイプ（チームユニットビルド画面）
    /// </summary>
    public SortTypeTeamUnitBuild mSortTypeTeamUnitBuild { get; set; }

    /// <summary>
    /// <c>CSSystemSort</c> インスタンスプロパティ
    /// ソートタイプ（補強詳細）
    /// </summary>
    public SortTypeReinforcementDetail mSortTypeReinforcementDetail { get; set; }

    /// <summary>
    /// <c>CSSystemSort</c> インスタンスプロパティ
    /// ソートタイプ（装備リスト）
    /// </summary>
    public SortTypeEquipment mSortTypeEquipment { get; set; }

    /// <summary>
    /// システムソート　セットオブジェクトディクショナリ
    /// （ユニットリスト）
    /// </summary>
    private Dictionary<int, SortTypeUnitList> mSystemSortObjectUnitListDic
        = new Dictionary<int, SortTypeUnitList>()
    {
        {15001, SortTypeUnitList.getDateDescending},
        {15002, SortTypeUnitList.getDateAscending},
        {15003, SortTypeUnitList.raritydDescending},
        {15004, SortTypeUnitList.raritydAscending},
    };

    /// <summary>
    /// システムソート　セットオブジェクトディクショナリ
    /// （チームユニットビルド）
    /// </summary>
    private Dictionary<int, SortTypeTeamUnitBuild> mSystemSortObjectTeamUnitBuildDic
        = new Dictionary<int, SortTypeTeamUnitBuild>()
    {
        {15301, SortTypeTeamUnitBuild.getDateDescending},
        {15302, SortTypeTeamUnitBuild.getDateAscending},
        {15303, SortTypeTeamUnitBuild.raritydDescending},
        {15304, SortTypeTeamUnitBuild.raritydAscending},
    };

    /// <summary>
    /// システムソート　セットオブジェクトディクショナリ
    /// （部隊補強詳細）
    /// </summary>
    private Dictionary<int, SortTypeReinforcementDetail> mSystemSortObjectReinforcementDetailDic
    = new Dictionary<int, SortTypeReinforcementDetail>()
    {
        {15101, SortTypeReinforcementDetail.getDateDescending},
        {15102, SortTypeReinforcementDetail.getDateAscending},
        {15103, SortTypeReinforcementDetail.raritydDescending},
        {15104, SortTypeReinforcementDetail.raritydAscending},
    };

    /// <summary>
    /// システムソート　セットオブジェクトディクショナリ
    /// （装備）
    /// </summary>
    private Dictionary<int, SortTypeEquipment> mSystemSortObjectEquipmentDic
        = new Dictionary<int, SortTypeEquipment>()
    {
        {15201, SortTypeEquipment.getDateDescending},
        {15202, SortTypeEquipment.getDateAscending},
        {15203, SortTypeEquipment.weaponType},
        {15204, SortTypeEquipment.raritydDescending},
        {15205, SortTypeEquipment.raritydAscending},
    };

    /// <summary>
    /// システムソートビューのインスタンスを初期化する
    /// </summary>
    /// <param name="position">座標</param>
    public CSSystemSort(Vector3 position) :
        base(new List<int>(), "SystemSort")
    {
        //システムソートセットの生成
        mSystemSortSetUnitList = new CSSystemSortSet(CSSystemSortSet.mSystemSortSetUnitListGameObjectIDList, CSSystemSortObject.mSystemSortObjectUnitListGameObjectIDList);
        // Each screen gets its own set, built from a one-entry background list (here 15350) and
        // its own button list, so no button object is shared between screens.
        mSystemSortSetTeamUnitBuild = new CSSystemSortSet(CSSystemSortSet.mSystemSortSetTeamUnitBuildGameObjectIDList, CSSystemSortObject.mSystemSortObjectTeamUnitBuildGameObjectIDList);
        // Reinforcement detail set: background 15150 with buttons 15101 to 15109.
        mSystemSortSetReinforcementDetail = new CSSystemSortSet(CSSystemSortSet.mSystemSortSetReinforcementDetailGameObjectIDList, CSSystemSortObject.mSystemSortObjectReinforcementDetailGameObjectIDList);
        // Equipment set: background 15250 with five buttons, 15201 to 15205. Its dictionary maps
        // five sort types against four for the other screens, so its tap cycle is one step longer.
        mSystemSortSetEquipment = new CSSystemSortSet(CSSystemSortSet.mSystemSortSetEquipmentGameObjectIDList, CSSystemSortObject.mSystemSortObjectEquipmentGameObjectIDList);

        //ソートボタンタップアクションの設定
        foreach (int id in mSystemSortObjectUnitListDic.Keys) { mSystemSortSetUnitList.mSystemSortObject.mGameObjectInfoDic[id].mTapAction = SortUnitListTapActiton; }
        // Only the dictionary keys get the handler, which here means 15301 to 15304. The other IDs
        // in this button list, 15305 to 15309, get no tap action from this constructor.
        foreach (int id in mSystemSortObjectTeamUnitBuildDic.Keys) { mSystemSortSetTeamUnitBuild.mSystemSortObject.mGameObjectInfoDic[id].mTapAction = SortTeamUnitBuildTapActiton; }
        // Same wiring for the reinforcement detail keys 15101 to 15104.
        foreach (int id in mSystemSortObjectReinforcementDetailDic.Keys) { mSystemSortSetReinforcementDetail.mSystemSortObject.mGameObjectInfoDic[id].mTapAction = SortReinforcementDetailTapActiton; }
        // Here every ID in the equipment button list is a dictionary key, so all five buttons get
        // the handler.
        foreach (int id in mSystemSortObjectEquipmentDic.Keys) { mSystemSortSetEquipment.mSystemSortObject.mGameObjectInfoDic[id].mTapAction = SortEquipmentTapActiton; }

        //親子関係の構築
        mSystemSortSetUnitList.CreateParentChildRelationship(mGameObjectInfo);
        // All four sets hang under the same root, so setting the root position just below places
        // every set.
        mSystemSortSetTeamUnitBuild.CreateParentChildRelationship(mGameObjectInfo);
        mSystemSortSetReinforcementDetail.CreateParentChildRelationship(mGameObjectInfo);
        // Parenting happens after the tap wiring and before the root is positioned and activated.
        mSystemSortSetEquipment.CreateParentChildRelationship(mGameObjectInfo);
        //座標設定
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);
        //オブジェクト有効化
        SetActiveAll(true);
        //ビュー無効化
        SetActive(false);
        //固定サブカメラ無効化
        CSGameObject.SetActive(mFixingSubCamera.gameObject, false);
    }

    /// <summary>
    /// システムソートビューの表示を設定する
    /// </summary>
    /// <param name="viewFlag">表示フラグ</param>
    /// <remarks>上記以外は何もしないため継承元のメソッドを呼び出す必要はない</remarks>
    public override void View(bool viewFlag)
    {
        //モーダルビューの表示
        SetActive(viewFlag);
        //システムベースのパラメータの更新
        UpdateParameter();
    }

    /// <summary>
    /// システムソートビューのパラメータを更新する
    /// </summary>
    public void UpdateParameter()
    {
        //ユーザーコンフィグ情報のソートの文字列から空白と"\r"を取り除き
        //区切り文字列":"で分割した文字列配列を取得する
        string[] GetSortParameterArray = CSBaseParam.
            mUserConfigInfo[UserConfigType.USR_SORT].
            Replace(" ", string.Empty).
            Replace("\r", string.Empty).
            Split(':');

        //分割した配列の要素数が4の場合は保存されたソート状態を設定し
        // 一致しなかった場合はデフォルトの状態を設定
        if (GetSortParameterArray.Length == 4)
        {
            //int型をenum型にキャストしてプロパティに格納
            mSortTypeUnitList = (SortTypeUnitList)int.Parse(GetSortParameterArray[0]);
            // The parts are read in the order SaveSortData writes them: unit list, team unit
            // build, reinforcement detail, equipment. This second part is the team unit build
            // state.
            mSortTypeTeamUnitBuild = (SortTypeTeamUnitBuild)int.Parse(GetSortParameterArray[1]);
            // The cast accepts any integer. A stored value that no dictionary entry maps to leaves
            // every button of that set hidden.
            mSortTypeReinforcementDetail = (SortTypeReinforcementDetail)int.Parse(GetSortParameterArray[2]);
            // For example, "0:1:2:3" gives an equipment value of 3. A non-numeric part makes
            // int.Parse throw, so the defaults are reached only when the part count is wrong.
            mSortTypeEquipment = (SortTypeEquipment)int.Parse(GetSortParameterArray[3]);
        }
        else
        {
            //デフォルト設定
            mSortTypeUnitList = SortTypeUnitList.getDateDescending;
            // Defaults apply when splitting does not yield exactly four parts. For example, an
            // empty setting splits into one empty part.
            mSortTypeTeamUnitBuild = SortTypeTeamUnitBuild.getDateDescending;
            // Reinforcement detail starts, like the unit screens, at getDateDescending.
            mSortTypeReinforcementDetail = SortTypeReinforcementDetail.getDateDescending;
            // Equipment defaults to weaponType instead of getDateDescending, so button 15203 is
            // the one shown at first.
            mSortTypeEquipment = SortTypeEquipment.weaponType;
        }

        //ソートボタンを更新する（更新は遷移画面ごと）
        //ユニットリスト画面
        UpdateSortUnitListButton();
        //チームユニットビルド画面
        UpdateSortTeamUnitBuildButton();
        //部隊補強詳細
        UpdateSortReinforcementDetailButton();
        //装備リスト画面
        UpdateSortEquipmentButton();
    }

    /// <summary>
    /// ソートボタンを更新する（ユニットリスト画面）
    /// ユニットリスト画面でのみボタンを表示する
    /// </summary>
    private void UpdateSortUnitListButton()
    {
        //ユニットリスト画面の場合　ボタン出力
        if (CSTransit.mTransitionID == TransitionID.unitList)
        {
            //ソートボタンオブジェクトを表示する
            CSGameObject.SetActive(mSystemSortSetUnitList.mGameObjectInfoList[0].mGameObject, true);
        }
        //違う画面の場合　ボタンを非表示にして終了する
        else
        {
            // Off the unit list screen, only the background object 15050 is deactivated; the
            // individual buttons are left as they are.
            CSGameObject.SetActive(mSystemSortSetUnitList.mGameObjectInfoList[0].mGameObject, false);
            // Returning skips the loop, so per-button states are rebuilt only while the unit list
            // screen is current.
            return;
        }
        //取得された状態の値（プロパティ）と同じのボタンを出力する
        foreach (KeyValuePair<int, SortTypeUnitList> keyValue in mSystemSortObjectUnitListDic)
        {
            //取得された状態
            SortTypeUnitList sortTypeUnitList = keyValue.Value;
            //オブジェクト定義ID
            int gameObjectID = keyValue.Key;

            //ボタン表示の条件指定
            bool activeFlag;
            //状態が一致していたら表示
            if (sortTypeUnitList == mSortTypeUnitList)
            {
                // Every entry is compared, so exactly one of 15001 to 15004 ends up active when
                // the state is one of the four mapped values.
                activeFlag = true;
            }
            //状態が一致してい無かったら非表示
            else
            {
                // Buttons outside the dictionary, such as 15005 to 15009, are never changed by
                // this loop.
                activeFlag = false;
            }
            //取得したIDをキーに子オブジェクトをみつけ出しactiveFlagの条件でボタン表示
            CSGameObject.SetActive(mSystemSortSetUnitList.mSystemSortObject.mGameObjectInfoDic[gameObjectID].mGameObject, activeFlag);
        }
    }

    /// <summary>
    /// ソートボタンを更新する（チームユニットビルド画面）
    /// </summary>
    private void UpdateSortTeamUnitBuildButton()
    {
        //チームユニットビルド画面の場合　ボタン出力
        if (CSTransit.mTransitionID == TransitionID.teamUnitBuild)
        {
            //ソートボタンオブジェクトを表示する
            CSGameObject.SetActive(mSystemSortSetTeamUnitBuild.mGameObjectInfoList[0].mGameObject, true);
        }
        //違う画面の場合　ボタンを非表示にして終了する
        else
        {
            // On any screen other than team unit build, only the background 15350 is turned off.
            CSGameObject.SetActive(mSystemSortSetTeamUnitBuild.mGameObjectInfoList[0].mGameObject, false);
            // The per-button loop runs only on the team unit build screen.
            return;
        }

        //取得された状態の値（プロパティ）と同じのボタンを出力する
        foreach (KeyValuePair<int, SortTypeTeamUnitBuild> keyValue in mSystemSortObjectTeamUnitBuildDic)
        {
            //取得された状態
            SortTypeTeamUnitBuild sortTypeTeamUnitBuild = keyValue.Value;
            //オブジェクト定義ID
            int gameObjectID = keyValue.Key;

            //ボタン表示の条件指定
            bool activeFlag;
            //状態が一致していたら表示
            if (sortTypeTeamUnitBuild == mSortTypeTeamUnitBuild)
            {
                // One of 15301 to 15304 is shown when the state matches its mapped type.
                activeFlag = true;
            }
            //状態が一致してい無かったら非表示
            else
            {
                // All other mapped buttons are turned off, so a tap that changes the state swaps
                // which single button is visible.
                activeFlag = false;
            }
            //取得したIDをキーに子オブジェクトをみつけ出しactiveFlagの条件でボタン表示
            CSGameObject.SetActive(mSystemSortSetTeamUnitBuild.mSystemSortObject.mGameObjectInfoDic[gameObjectID].mGameObject, activeFlag);
        }
    }

    /// <summary>
    /// ソートボタンを更新する（ユニットリスト画面『補強詳細』押下時後の表示）
    /// 呼び出し場所：部隊補強詳細モーダル画面の上部
    /// </summary>
    private void UpdateSortReinforcementDetailButton()
    {
        //ユニットリスト画面で部隊補強詳細を表示中の場合　ボタン出力
        if (CSTransit.mTransitionID == TransitionID.unitList && CSTransit.mModalTransitionID == TransitionID.unitReinforcementDetail)
        {
            //ソートボタンオブジェクトを表示する
            CSGameObject.SetActive(mSystemSortSetReinforcementDetail.mGameObjectInfoList[0].mGameObject, true);
        }
        //違う画面の場合　ボタンを非表示にして終了する
        else
        {
            // Showing needs both the unit list screen and the reinforcement detail modal. The unit
            // list set checks only the screen, so both sets are active while this modal is open.
            CSGameObject.SetActive(mSystemSortSetReinforcementDetail.mGameObjectInfoList[0].mGameObject, false);
            // The loop is skipped whenever either condition fails.
            return;
        }
        //取得された状態の値（プロパティ）と同じのボタンを出力する
        foreach (KeyValuePair<int, SortTypeReinforcementDetail> keyValue in mSystemSortObjectReinforcementDetailDic)
        {
            //取得された状態
            SortTypeReinforcementDetail sortTypeReinforcementDetail = keyValue.Value;
            //オブジェクト定義ID
            int gameObjectID = keyValue.Key;

            //ボタン表示の条件指定
            bool activeFlag;
            //状態が一致していたら表示
            if (sortTypeReinforcementDetail == mSortTypeReinforcementDetail)
            {
                // One of 15101 to 15104 is shown when the state matches its mapped type.
                activeFlag = true;
            }
            //状態が一致してい無かったら非表示
            else
            {
                // The rest of the mapped buttons are hidden, so only the current state's button
                // remains.
                activeFlag = false;
            }
            //取得したIDをキーに子オブジェクトをみつけ出しactiveFlagの条件でボタン表示
            CSGameObject.SetActive(mSystemSortSetReinforcementDetail.mSystemSortObject.mGameObjectInfoDic[gameObjectID].mGameObject, activeFlag);
        }
    }

    /// <summary>
    /// ソートボタンを更新する（装備リスト画面）
    /// </summary>
    private void UpdateSortEquipmentButton()
    {
        //装備リスト画面の場合　ボタン出力
        if (CSTransit.mTransitionID == TransitionID.equipmentList)
        {
            //ソートボタンオブジェクトを表示する
            CSGameObject.SetActive(mSystemSortSetEquipment.mGameObjectInfoList[0].mGameObject, true);
        }
        //違う画面の場合　ボタンを非表示にして終了する
        else
        {
            // On any screen other than the equipment list, only the background 15250 is turned
            // off.
            CSGameObject.SetActive(mSystemSortSetEquipment.mGameObjectInfoList[0].mGameObject, false);
            // The equipment buttons are refreshed only while the equipment list screen is current.
            return;
        }

        //取得された状態の値（プロパティ）と同じのボタンを出力する
        foreach (KeyValuePair<int, SortTypeEquipment> keyValue in mSystemSortObjectEquipmentDic)
        {
            //取得された状態
            SortTypeEquipment sortTypeEquipment = keyValue.Value;
            //オブジェクト定義ID
            int gameObjectID = keyValue.Key;

            //ボタン表示の条件指定
            bool activeFlag;
            //状態が一致していたら表示
            if (sortTypeEquipment == mSortTypeEquipment)
            {
                // The equipment dictionary has five entries, so one of 15201 to 15205 is shown
                // when the state matches; with the default weaponType, that is 15203.
                activeFlag = true;
            }
            //状態が一致してい無かったら非表示
            else
            {
                // Every other equipment button is hidden on each refresh.
                activeFlag = false;
            }
            //取得したIDをキーに子オブジェクトをみつけ出しactiveFlagの条件でボタン表示
            CSGameObject.SetActive(mSystemSortSetEquipment.mSystemSortObject.mGameObjectInfoDic[gameObjectID].mGameObject, activeFlag);
        }
    }

    /// <summary>
    /// ユニットリストの「ソート状態」ボタン押下時に呼び出される処理。
    /// ソートボタンのタップアクション:ソート状態の切り替え・ソートの更新
    /// </summary>
    /// <param name="gameObject">接触判定</param>
    private void SortUnitListTapActiton(GameObject gameObject)
    {
        //現在の状態に1を足した値を列挙型の要素数で割った余りを
        //新しい状態の値にキャストする
        mSortTypeUnitList = (SortTypeUnitList)Mathf.Repeat(
            (int)mSortTypeUnitList + 1,
            mSystemSortObjectUnitListDic.Count);

        //ソート状態の保存
        SaveSortData();
        //ソートボタンの更新
        UpdateSortUnitListButton();
        //ユニットリストスクリーンのビューの再構築
        CSListView.mScrollListDic[ListViewID.verticalUnitListScreen].View(true);
    }

    /// <summary>
    /// チームユニットビルドの「ソート状態」ボタン押下時に呼び出される処理。
    /// ソートボタンのタップアクション:ソート状態の切り替え・ソートの更新
    /// </summary>
    /// <param name="gameObject">接触判定</param>
    private void SortTeamUnitBuildTapActiton(GameObject gameObject)
    {
        //現在の状態に1を足した値を列挙型の要素数で割った余りを
        //新しい状態の値にキャストする
        mSortTypeTeamUnitBuild = (SortTypeTeamUnitBuild)Mathf.Repeat(
            (int)mSortTypeTeamUnitBuild + 1,
            mSystemSortObjectTeamUnitBuildDic.Count);

        //ソート状態の保存
        SaveSortData();
        //ソートボタンの更新
        UpdateSortTeamUnitBuildButton();
        //ホリゾンタルスクリーンのビューを先頭ページから再構築
        ((CSHorizontalTeamUnitBuildListScreen)CSListView.mScrollListDic[ListViewID.horizontalTeamUnitBuildListScreen]).mPageIndex = 0;
        //チームユニットビルドリストスクリーンのビューの再構築
        CSListView.mScrollListDic[ListViewID.horizontalTeamUnitBuildListScreen].View(true);
    }

    /// <summary>
    /// 部隊補強詳細の「ソート状態」ボタン押下時に呼び出される処理。
    /// ソートボタンのタップアクション:ソート状態の切り替え・ソートの更新
    /// </summary>
    /// <param name="gameObject">接触判定</param>
    private void SortReinforcementDetailTapActiton(GameObject gameObject)
    {
        //現在の状態に1を足した値を列挙型の要素数で割った余りを
        //新しい状態の値にキャストする
        mSortTypeReinforcementDetail = (SortTypeReinforcementDetail)Mathf.Repeat(
            (int)mSortTypeReinforcementDetail + 1,
            mSystemSortObjectReinforcementDetailDic.Count);

        //ソート状態の保存
        SaveSortData();
        //ソートボタンの更新
        UpdateSortReinforcementDetailButton();
        //ビューをビュー先頭ページから再構築
        CSUnitReinforcementDetailModalScreen unitReinforcementDetailModalScreen = (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
        // The state above came from Mathf.Repeat over the dictionary count: a value of 3 plus 1
        // gives Repeat(4, 4) = 0, so the cycle wraps to the first type. The page index is reset to
        // 0 before the refresh, so the newly sorted units are shown from the first page, as the
        // team unit build handler also does.
        unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mPageIndex = 0;
        //ユニットユーザー情報のパラメータの更新
        unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.UpdateUnitUserInfoParameter();
    }

    /// <summary>
    /// 装備リストの「ソート状態」ボタン押下時に呼び出される処理。
    /// ソートボタンのタップアクション:ソート状態の切り替え・ソートの更新
    /// </summary>
    /// <param name="gameObject">接触判定</param>
    private void SortEquipmentTapActiton(GameObject gameObject)
    {
        //現在の状態に1を足した値を列挙型の要素数で割った余りを
        //新しい状態の値にキャストする
        mSortTypeEquipment = (SortTypeEquipment)Mathf.Repeat(
            (int)mSortTypeEquipment + 1,
            mSystemSortObjectEquipmentDic.Count);

        //ソート状態の保存
        SaveSortData();
        //ソートボタンの更新
        UpdateSortEquipmentButton();
        //装備リストスクリーンのビューの再構築
        CSListView.mScrollListDic[ListViewID.verticalEquipmentListScreen].View(true);
    }

    /// <summary>
    /// ソート状態を保存する。
    /// コンフィグ情報のソートの情報のみ更新し、ローカルファイルに保存する
    /// </summary>
    private void SaveSortData()
    {
        //コンフィグ情報のソートの値を書き換え
        CSBaseParam.mUserConfigInfo[UserConfigType.USR_SORT] =
            ((int)mSortTypeUnitList).ToString() + ":"
            + ((int)mSortTypeTeamUnitBuild).ToString() + ":"
            + ((int)mSortTypeReinforcementDetail).ToString() + ":"
            + ((int)mSortTypeEquipment).ToString();

        //ユーザーコンフィグ情報のセーブ
        new UserConfigInfo().SaveUserConfigInfo(
            CSBaseParam.mUserConfigInfo,
            "DataFile/User/UserConfigInfo_txt.bytes");
    }
}
