/*
 * Runs the post-battle reward screen. It shows a team frame of up to four units with each unit's
 * HP taken from the last battle round, the enemy experience value, and a unit detail icon. On
 * show, the team frame and icon are placed off screen and then slid in. Their completion callbacks
 * set mTurnDownFlag, and taps are ignored until it is set. A tap then slides the frame out and
 * hands control to DropItemInfo.ViewNextGetItem to show obtained items.
 */
using System.Collections.Generic;
using UnityEngine;

//報酬画面
public class CSBattleResultScreen : CSCommonScreen
{
    /// <summary>
    /// The base positions below are read after parenting the team frame set and before moving
    /// anything, so later slide-ins return to these positions.
    /// </summary>
    public CSBattleResultScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.battleResult], "BattleResultScreen")
    {
        //チームフレームセットの生成
        mTeamFrameSet = new CSTeamFrameSet(CSTeamFrameSet.mTeamFrameSetBattleRsultGameObjectIDList,
                                           CSTeamContainerSet.mTeamContainerSetCGameObjectIDList,
                                           CSTeamSet.mTeamSetCGameObjectIDList,
                                           CSUnitContainer.mBattleResutUnitContainerGameObjectIDList);

        //チームフレームセットの親子関係を作成
        mTeamFrameSet.CreateParentChildRelationship(mGameObjectInfo);

        //チームのコンテナ、開始位置の初期化
        mTeamContainerInitPosition = new Vector3(mTeamFrameSet.mGameObjectInfoList[0].mGameObject.transform.position.x,
                                             mTeamFrameSet.mGameObjectInfoList[0].mGameObject.transform.position.y,
                                             mTeamFrameSet.mGameObjectInfoList[0].mGameObject.transform.position.z);
        //レベルアップアイコン
        mLevelUpIconInitPositionList = new List<Vector3>(4);
        // Exactly four unit containers are assumed. Each one's level-up icon (object 201043) start
        // position is stored by index for TeamFrameSetPositionInit.
        for (int i = 0; i < 4; i++)
        {
            mLevelUpIconInitPositionList.Add(new Vector3(mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mUnitContainerList[i].mUnitObject.mGameObjectInfoDic[201043].mGameObject.transform.position.x,
                                                      mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mUnitContainerList[i].mUnitObject.mGameObjectInfoDic[201043].mGameObject.transform.position.y,
                                                      mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mUnitContainerList[i].mUnitObject.mGameObjectInfoDic[201043].mGameObject.transform.position.z));
        }

        // Only object 201003 receives the tap. The handler itself checks mTurnDownFlag.
        mGameObjectInfoDic[201003].mTapAction = BattleResultTapAction;

        CreateParentChildRelationship(mGameObjectInfo);

        SetActiveAll(true);
        SetActive(false);
    }

    #region property

    /// <summary>
    /// 参照用のユニットアイコンの初期位置
    /// </summary>
    public Vector3 mUnitDetailInitPosition
    {
        // Set in UpdateParameter before the icon is moved off screen. It is the icon's resting
        // position.
        get;
        set;
    }

    /// <summary>
    /// チーム
    /// </summary>
    public CSTeamFrameSet mTeamFrameSet
    {
        get;
        set;
    }

    /// <summary>
    /// チームのコンテナ開始位置
    /// </summary>
    public Vector3 mTeamContainerInitPosition
    {
        get;
        set;
    }

    /// <summary>
    /// レベルアップアイコンの開始位置のリスト
    /// </summary>
    public List<Vector3> mLevelUpIconInitPositionList
    {
        get;
        set;
    }

    /// <summary>
    /// 参照用のユニットアイコンのターンダウンフラグ
    /// </summary>
    public bool mTurnDownFlag
    {
        // Stays false from View until a slide-in animation completes. While it is false,
        // BattleResultTapAction ignores taps.
        get;
        set;
    }
    #endregion

    #region method

    //画面表示
    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        if (viewFlag == false)
        {
            return;
        }
        CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);
        
        //タップイベント
        mTurnDownFlag = false;
    
        // Runs every time the screen is shown, so the off-screen setup and slide-in animations
        // replay on each show.
        UpdateParameter();
    }

    //パラメータ更新
    public void UpdateParameter()
    {
        // Shows CSBaseParam.mEnemyExp in the team container's text object 201015.
        CSTextGameObject.UpdateText(mTeamFrameSet.mTeamContainerSetList[0].mGameObjectInfoDic[201015], CSBaseParam.mEnemyExp.ToString());

        CSBattleScreen battleScreen = (CSBattleScreen)mCommonScreenDic[TransitionID.battle];
        BattleInfo resultBattleInfo = new BattleInfo();
        // Unit membership and count come from the first battle entry. Each unit's HP is then taken
        // from the last entry, by the same index.
        resultBattleInfo.mTeamUnitUserInfo = new List<UnitUserInfo>(battleScreen.mBattleInfo.mBattleList[0].mTeamUnitUserInfo);
        resultBattleInfo.mTeamUnitUserInfoCount = battleScreen.mBattleInfo.mBattleList[0].mTeamUnitUserInfoCount;
        //最終戦闘情報よりhpの値を更新する
        for (int i = 0, c = resultBattleInfo.mTeamUnitUserInfoCount; i < c; i++)
        {
            // Indexing the last entry by i assumes it has at least mTeamUnitUserInfoCount units,
            // in the same order as the first entry.
            resultBattleInfo.mTeamUnitUserInfo[i].mHp = battleScreen.mBattleInfo.mBattleList[battleScreen.mBattleInfo.mBattleList.Count - 1].mTeamUnitUserInfo[i].mHp;
        }
        UpdateTeamFrameSetParameter(resultBattleInfo);

        // The detail icon uses the first unit of the first battle entry.
        ImageCorrection(mGameObjectInfoDic[201002], battleScreen.mBattleInfo.mBattleList[0].mTeamUnitUserInfo[0].mUID);

        mUnitDetailInitPosition = new Vector3(mGameObjectInfoDic[201002].mGameObject.transform.position.x, mGameObjectInfoDic[201002].mGameObject.transform.position.y, mGameObjectInfoDic[201002].mGameObject.transform.position.z);

        // The frame and level-up icons are first pushed off screen to the right, and the detail
        // icon one width to the left, so the next two animations slide them in.
        TeamFrameSetPositionInit();

        TranslatePosition(mGameObjectInfoDic[201002], new Vector3(-mGameObjectInfoDic[201002].mGameObject.transform.lossyScale.x, 0f, 0f));

        // Both animations call OnTurnDown, so the flag is set after the first one to finish, not
        // after both.
        MoveAnimation(mTeamFrameSet.mGameObjectInfoList[0], new Vector3(-(mTeamFrameSet.mGameObjectInfoDic[201010].mGameObject.transform.lossyScale.x * 1.2f), 0f, 0f), OnTurnDown);
        MoveAnimation(mGameObjectInfoDic[201002], new Vector3(mGameObjectInfoDic[201002].mGameObject.transform.lossyScale.x, 0f, 0f), OnTurnDown);
    }

    //ターンダウン完了フラグを立てる
    public void OnTurnDown(GameObject gameObejct)
    {
        mTurnDownFlag = true;
    }

    //参照用のユニットアイコンを画面外に配置する
    public void PutOutUnitDetail()
    {
        // Slides the detail icon one width left, off screen, with no completion callback, so
        // mTurnDownFlag is not changed.
        MoveAnimation(mGameObjectInfoDic[201002], new Vector3(-mGameObjectInfoDic[201002].mGameObject.transform.lossyScale.x, 0f, 0f), null);
    }

    //チームフレームセットの表示を更新
    public void UpdateTeamFrameSetParameter(BattleInfo battleInfo)
    {
        // Always fills four slots. A slot is treated as empty if battleInfo is null, the team list
        // is shorter than the slot index, or the UUID is zero or less.
        for (int i = 0; i < 4; i++)
        {
            if (battleInfo == null || i >= battleInfo.mTeamUnitUserInfo.Count || battleInfo.mTeamUnitUserInfo[i].mUUID <= 0)
            {
                //空きのデータをいれる
                mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mEmptyUnitUserInfoList[i].mUUID = 0;
                mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mEmptyUnitUserInfoList[i].mUID = 0;
                mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mEmptyUnitUserInfoList[i]);
                CSGameObject.SetActive(mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0].mGameObject, false);
            }
            else
            {
                mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(battleInfo.mTeamUnitUserInfo[i]);
                CSGameObject.SetActive(mTeamFrameSet.mTeamContainerSetList[0].mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0].mGameObject, true);
            }
        }
    }

    // チームフレームセットの位置を画面外に初期化する
    public void TeamFrameSetPositionInit()
    {
        //チームフレームセットの位置を画面外に初期化する
        UpdatePosition(mTeamFrameSet.mGameObjectInfoList[0], new Vector3(mTeamContainerInitPosition.x + mTeamFrameSet.mGameObjectInfoDic[201010].mGameObject.transform.lossyScale.x * 1.2f, mTeamContainerInitPosition.y, mTeamContainerInitPosition.z));
        // i walks the unit containers in step with the stored icon positions, so the list order
        // must match the container order.
        int i = 0;
        //レベルアップアイコンの位置を画面外に初期化する
        foreach (Vector3 initPositionVector3 in mLevelUpIconInitPositionList)
        {
            // Icons are offset by one frame width (object 201010), while the frame itself is
            // offset by 1.2 widths.
            UpdatePosition(mTeamFrameSet.mTeamContainerSetList[0].
                           mTeamSetList[0].mUnitContainerList[i].mUnitObject.
                           mGameObjectInfoDic[201043], new Vector3(initPositionVector3.x + mTeamFrameSet.mGameObjectInfoDic[201010].mGameObject.transform.lossyScale.x, initPositionVector3.y, initPositionVector3.z));
            i++;
        }
    }

    //アイテム取得表示
    private void BattleResultTapAction(GameObject gameObject)
    {
        // Taps during the slide-in are ignored, so the slide-out cannot start before the frame has
        // arrived.
        if (mTurnDownFlag == false)
        {
            return;
        }

        // Moves the frame 1.2 widths to the right, undoing the slide-in, and only then moves on to
        // the item display in the callback.
        MoveAnimation(mTeamFrameSet.mGameObjectInfoList[0], new Vector3(mTeamFrameSet.mGameObjectInfoDic[201010].mGameObject.transform.lossyScale.x * 1.2f, 0f, 0f), BattleResultTapActionCallback);
    }

    private void BattleResultTapActionCallback(GameObject gameObject)
    {
        // Hands off to the item reward display with a null game object.
        DropItemInfo.ViewNextGetItem(null);
    }

    #endregion
}
