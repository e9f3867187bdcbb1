/*
 * Binds one unit record (UnitUserInfo) to a group of game objects, each identified by a numeric
 * ID, and keeps their textures, texts, icons and bars in step with that record. The base object is
 * built from one of the static ID lists. UpdateUnitUserInfo then picks a layout from the group's
 * first object ID: cut-in portrait, battle-result panel, unit-get screen, or the general cell,
 * which splits again by UID into player unit, enemy or empty bed frame. Many updates read shared
 * screen state from CSTransit, CSListView and the screen dictionaries, so their results depend on
 * which screen is current. Taps, long taps and waits go through dictionaries keyed by transition
 * ID, rebuilt on each call, to screen-specific handlers. On the battle-result panel the experience
 * bar animation chains level-ups through its completion callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSUnit : CSObject {

    // ゲームオブジェクトIDリスト
    public static List<int> mUnitGameObjectIDList;
    // ゲームオブジェクトIDリスト
    public static List<int> mEnemyGameObjectIDList;
    // ゲームオブジェクトIDリスト（201031〜201043）
    public static List<int> mButtleResultUnitGameObjectIDList;
    // ゲームオブジェクトIDリスト（200015）
    public static List<int> mCutInUnitGameObjectIDList;
    // ゲームオブジェクトIDリスト（203014〜203016）
    public static List<int> mGetUnitGameObjectIDList;
    // ベッドステータスタイプとIDの辞書
    private Dictionary<BedStatusType, int> mBedStatusTypeIDDic;
    // HPの割合
    private float mHPRate;
    // STの割合
    private float mSTRate;
    // 前に選択されているユニットオブジェクト
    private static CSUnit mLastSelectUnitObject;
    // 敵から得た経験値
    private int mEnemyExp;
    // レベルアップフラグ
    private bool mLevelUpFlag;

    /// <summary>
    /// The bed-status map ties each BedStatusType to the object that displays it. SetEmptyFrame
    /// compares mUID with the enum's integer values, so those values also serve as UID codes for
    /// empty slots.
    /// </summary>
    public CSUnit(List<int> gameObjectIDList) : base(gameObjectIDList) {
        // ベッドステータスタイプとIDの辞書生成
        mBedStatusTypeIDDic = new Dictionary<BedStatusType, int> {
            { BedStatusType.unitEmpty, 500020 },
            { BedStatusType.emptyBed, 500021 },
            { BedStatusType.noSpaceBed, 500023 },
            { BedStatusType.noChangeSpace, 500028 }
        };
        // タップ時の処理、長タップ時の処理追加
        foreach(int index in mGameObjectInfoDic.Keys) {
            // Every object in the group gets the same three handlers, so a tap on any of them
            // reaches TapAction for this unit.
            mGameObjectInfoDic[index].mTapAction = TapAction;
            mGameObjectInfoDic[index].mLongTapAction = LongTapAction;
            mGameObjectInfoDic[index].mWaitingAction = WaitingAction;
        }
    }

    static CSUnit() {
        // Four of these IDs (500020, 500021, 500023, 500028) are the bed-status frames. They also
        // appear in the enemy list, so both layouts carry the objects that SetEmptyFrame and
        // DeleteAllEmptyFrame toggle.
        mUnitGameObjectIDList = new List<int> { 500001, 500004, 500007, 500005, 500018, 500024, 500025, 500026, 500006, 500008, 500012, 500013, 500014, 500015, 500016, 500017, 500010, 500011, 500027, 501051, 501052, 500020, 500021, 500023, 500028 };
        mEnemyGameObjectIDList = new List<int> { 500059, 500053, 500054, 500020, 500021, 500023, 500028 };
        // UpdateUnitUserInfo recognises a layout only by comparing the group's first object ID
        // with element 0 of these lists, so 200015, 201031 and 203014 must stay first.
        mButtleResultUnitGameObjectIDList = new List<int> { 201031, 201032, 201033, 201034, 201035, 201036, 201038, 201039, 201040, 201041, 201042, 201043 };
        mCutInUnitGameObjectIDList = new List<int> { 200015 };
        mGetUnitGameObjectIDList = new List<int> { 203014, 203015, 203016 };
    }

    // ユニットユーザー情報
    public UnitUserInfo mUnitUserInfo {
        get;
        set;
    }

    // ユニットユーザー情報の更新
    public void UpdateUnitUserInfo(UnitUserInfo unituserInfo) {
        // 代入
        mUnitUserInfo = unituserInfo;
        // CutInUnitの場合
        if(mGameObjectInfoList[0].mGameObjectID == mCutInUnitGameObjectIDList[0]) {
            // The special layouts return before the UID range checks below, so their objects never
            // go through the frame or empty-bed handling.
            UpdateCutInUnit();
            return;
        } else if(mGameObjectInfoList[0].mGameObjectID == mButtleResultUnitGameObjectIDList[0]) {
            // The value texts are first set from the incoming record. UpdateExpBarAnimation and
            // LevelUpCallback later overwrite LV, HP, EXP and next-EXP as levels are gained.
            UpdateBattleResultUnitIcon();
            UpdateBattleResultLVValue();
            UpdateBattleResultHPValue();
            UpdateBattleResultMaxHPValue();
            UpdateBattleResultEXPValue();
            UpdateBattleResultNextEXPValue();
            // mEnemyExp and mLevelUpFlag are reset before the bar animation starts, because the
            // animation spends mEnemyExp across chained level-ups and LevelUpCallback reads the
            // flag. Each call here restarts the sequence from the new record.
            mEnemyExp = CSBaseParam.mEnemyExp;
            mLevelUpFlag = false;
            UpdateExpBarAnimation();
            return;
        } else if(mGameObjectInfoList[0].mGameObjectID == mGetUnitGameObjectIDList[0]) {
            UpdateGetUnit();
            UpdateGetUnitCharName();
            return;
        }
        // プレイヤーユニットの場合
        if(0 < mUnitUserInfo.mUID && mUnitUserInfo.mUID < 20000) {
            // 縁枠を表示させる
            if(mGameObjectInfoList[0].mGameObject.transform.parent != null) {
                // UIDs 1 to 19999 are treated as player units, 20000 and above as enemies, and 0
                // or below as an empty slot whose UID selects a bed status. The frame and all its
                // children are reactivated because SetEmptyFrame may have hidden them when this
                // cell last showed an empty slot.
                CSGameObject.SetActiveAll(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);
            }
            // HP値関連の設定
            UpdateHPValueSet();
            // ST値関連の設定
            UpdateSTValueSet();
            // ロック意匠画像
            UpdateLockIcon();
            // 省略キャラ名
            UpdateCharNameShort();
            // レベル値
            UpdateLVValue();
            // HP上限値
            UpdateMaxHPValue();
            // 遠征意匠画像
            UpdateExpeditionIcon();
            // 治療意匠画像
            UpdateTreatmentIcon();
            // Now選択中意匠画像
            UpdateSelectingIcon();
            // オールカンスト意匠画像
            UpdateMaxStatusIcon();
            // 治療使用中意匠画像
            UpdateTreatment();
            // 治療使用中時間意匠画像
            UpdateTreatmentTime();
            // ベッドステータスを削除
            DeleteAllEmptyFrame();
        // 敵の場合
        } else if(mUnitUserInfo.mUID >= 20000) {
            // 縁枠を表示させる
            if(mGameObjectInfoList[0].mGameObject.transform.parent != null) {
                // Enemies get only a portrait and an animated HP bar before the bed-status frames
                // are hidden.
                CSGameObject.SetActiveAll(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);
            }
            // 敵情報の更新
            UpdateEnemy();
            // 敵HPバーのアニメーション
            UpdateEnemyHPBarAnimation();
            // ベッドステータスを削除
            DeleteAllEmptyFrame();
        // 空ベッドの場合
        } else {
            // Frameセット
            SetEmptyFrame();
        }
    }

    // カットインユニット情報の更新
    public void UpdateCutInUnit() {
        // "D5" zero-pads the UID to five digits, so UID 123 gives the path unit/00123/00123_1_1.
        // The cut-in uses the _1_1 image, while the other portraits use _2_1 or _2_2.
        string fileName = mUnitUserInfo.mUID.ToString("D5");
        // テクスチャの設定
        CSAtlas.UpdateUnitPackTexture(mGameObjectInfoDic[mCutInUnitGameObjectIDList[0]], "unit/" + fileName + "/" + fileName + "_1_1");
    }

    // ユニット情報の更新
    public void UpdateUnit() {
        string faceEmotion;
        // 表情名の決定
        if(mHPRate >= 50) {
            faceEmotion = "_2_1";
        } else {
            faceEmotion = "_2_2";
        }
        string fileName = mUnitUserInfo.mUID.ToString("D5");
        // テクスチャの設定
        CSAtlas.UpdateUnitPackTexture(mGameObjectInfoDic[500001], "unit/" + fileName + "/" + fileName + faceEmotion);
    }

    // ステータス背景の更新
    public void UpdateStatusBackground() {
        // ゲームオブジェクトIDのリストの生成
        List<int> gameObjectIDList = new List<int> { 500018, 500024, 500025, 500026 };
        // 割合のリストの生成
        List<float> rateList = new List<float> { 60f, 20f, 1f, -100f };
        // The four background objects pair with thresholds from highest to lowest. All are hidden
        // first so that at most one remains visible.
        int i;
        int rateCountMax = rateList.Count;
        // 表示されているすべてのオブジェクトを非表示にする
        for(i = 0; i < rateCountMax; i++) {
            CSGameObject.SetActive(mGameObjectInfoDic[gameObjectIDList[i]].mGameObject, false);
        }
        // The first threshold the rate reaches wins. mHPRate 15 fails 60 and 20 but passes 1,
        // which shows 500025; a rate below -100 leaves all four hidden.
        for(i = 0; i < rateCountMax; i++) {
            // HPの割合が条件を満たしている場合
            if(mHPRate >= rateList[i]) {
                // ゲームオブジェクトを表示する
                CSGameObject.SetActive(mGameObjectInfoDic[gameObjectIDList[i]].mGameObject, true);
                break;
            }
        }
    }

    // ロック意匠画像の更新
    public void UpdateLockIcon() {
        bool active;
        // Any nonzero mLockFlag shows the lock icon.
        if(mUnitUserInfo.mLockFlag == 0) {
            active = false;
        } else {
            active = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[500006].mGameObject, active);
    }

    // 省略キャラ名の更新
    public void UpdateCharNameShort() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[500008], mUnitUserInfo.mCharNameShort.ToString());
    }

    // レベル値の更新
    public void UpdateLVValue() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[500013], mUnitUserInfo.mLv.ToString());
    }

    // HP値関連の更新
    public void UpdateHPValueSet() {
        // HP値の更新
        UpdateHPValue();
        // ユニットの更新
        UpdateUnit();
        // ステータス背景
        UpdateStatusBackground();
    }

    // HP値の更新
    public void UpdateHPValue() {
        // maxHP is mHpBase plus mMHp; outside the battle unit list, the equipment's mMHp is added
        // too. mHp is added to maxHP, so it acts as an offset from the maximum. With mHpBase 80,
        // mMHp 20, no equipment and mHp -30, maxHP is 100, currentHP is 70 and mHPRate is 70.
        int currentHP;
        int maxHP;
        // ユニット選択画面の場合
        if(CSListView.mScrollListDic.ContainsKey(ListViewID.battleUnitListScreen)) {
            maxHP = mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp;
            currentHP = mUnitUserInfo.mHp + maxHP;
        // 以外の場合
        } else {
            // GetEquipInfo receives a fresh record for the equipment totals, and only its mMHp is
            // read afterwards.
            UnitUserInfo mEquipUnitUserInfo = new UnitUserInfo();
            EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
            // 装備情報を取得
            equipBaseInfo.GetEquipInfo(CSBaseParam.mEquipBaseInfo, mUnitUserInfo, mEquipUnitUserInfo);
            maxHP = mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp + mEquipUnitUserInfo.mMHp;
            currentHP = mUnitUserInfo.mHp + maxHP;
        }
        // カラーのリスト生成
        List<Color> statusColorList = new List<Color> {
            new Color(1f, 1, 1, 1),
            new Color(1f, 1, 1, 1),
            new Color(1f, 1, 1, 1),
            new Color(1f, 1, 1, 1),
        };
        // 割合のリストの生成
        List<float> rateList = new List<float> { 100f, 20f, 1f, 0f };
        // This is float division, so a maxHP of 0 yields infinity or NaN rather than an exception.
        // All four colors are white, so the thresholds matter only below 0: no threshold matches
        // there, and the text stays transparent.
        mHPRate = (float)currentHP / (float)maxHP * 100f;
        // ステータス文字列の更新
        UpdateStatusTextColor(500015, currentHP.ToString(), mHPRate, statusColorList, rateList);
    }

    // ステータス文字列の更新
    private void UpdateStatusTextColor(int gameObjectID, string statusValue, float rate, List<Color> statusColorList,
        List<float> statusRateList) {
        // 透明色
        Color statusColor = new Color(0, 0, 0, 0);
        // Thresholds are checked in order, and the first one the rate reaches picks the color at
        // the same index. Both lists must therefore run from the highest threshold down, with at
        // least as many colors as thresholds. If none matches, the fully transparent default is
        // kept.
        int i;
        int rateCountMax = statusRateList.Count;
        for(i = 0; i < rateCountMax; i++) {
            if(rate >= statusRateList[i]) {
                statusColor = statusColorList[i];
                break;
            }
        }
        // 更新処理
        CSTextGameObject.UpdateText(mGameObjectInfoDic[gameObjectID], statusValue,
            new Vector3(mGameObjectInfoDic[gameObjectID].mGameObject.transform.position.x, mGameObjectInfoDic[gameObjectID].mGameObject.transform.position.y, mGameObjectInfoDic[gameObjectID].mGameObject.transform.position.z),
            mGameObjectInfoDic[gameObjectID].mGameObject.transform.lossyScale.x, mGameObjectInfoDic[gameObjectID].mTextAnchor, statusColor);
    }

    // HP上限値の更新
    public void UpdateMaxHPValue() {
        // Uses the same formula as UpdateHPValue, so the maximum shown matches the one the current
        // HP and rate were computed against.
        int maxHP;
        // ユニット選択画面の場合
        if(CSListView.mScrollListDic.ContainsKey(ListViewID.battleUnitListScreen)) {
            maxHP = mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp;
            // 以外の場合
        } else {
            UnitUserInfo mEquipUnitUserInfo = new UnitUserInfo();
            EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
            // 装備情報を取得
            equipBaseInfo.GetEquipInfo(CSBaseParam.mEquipBaseInfo, mUnitUserInfo, mEquipUnitUserInfo);
            maxHP = mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp + mEquipUnitUserInfo.mMHp;
        }
        CSTextGameObject.UpdateText(mGameObjectInfoDic[500017], maxHP.ToString());
    }

    // ST値関連の更新
    public void UpdateSTValueSet() {
        // ST値の更新
        UpdateSTValue();
    }

    // ST値の更新
    public void UpdateSTValue() {
        // 最大ST
        int maxST = 100;
        // 現在ST
        int currentST = mUnitUserInfo.mEnergy + maxST;
        // カラーのリスト生成
        List<Color> statusColorList = new List<Color> {
            new Color(1, 1, 1, 1),
            new Color(1f, 1f, 0, 1),
            new Color(1f, 0, 0, 1),
        };
        // 割合のリスト生成
        List<float> rateList = new List<float> { 60f, 1f, -100f };
        // ST has a fixed maximum of 100 and mEnergy is an offset from it. mEnergy -50 gives
        // currentST 50 and rate 50, which misses 60 but reaches 1, so the text turns yellow. At 0
        // or below, only -100 is reached and the text turns red.
        mSTRate = (float)currentST / (float)maxST * 100f;
        // ステータス文字列の更新
        UpdateStatusTextColor(500011, currentST.ToString(), mSTRate, statusColorList, rateList);
    }

    // 遠征意匠画像の更新
    public void UpdateExpeditionIcon() {
        bool active = false;
        if(mUnitUserInfo.mStatus == UnitUserStatusType.expedition) {
            active = true;
        }
        // Shown only while mStatus is expedition; the treatment icon below follows the same
        // pattern for treatment.
        CSGameObject.SetActive(mGameObjectInfoDic[500004].mGameObject, active);
    }

    // 治療意匠画像の更新
    public void UpdateTreatmentIcon() {
        bool active = false;
        if(mUnitUserInfo.mStatus == UnitUserStatusType.treatment) {
            active = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[500007].mGameObject, active);
    }

    // Now選択中意匠画像の更新
    public void UpdateSelectingIcon() {
        // The unit-reinforcement modal takes precedence. While it is the modal transition, the
        // icon marks every unit whose UUID appears in its selecting list.
        bool active = false;
        // モーダルスクリーンの場合
        if(CSTransit.mModalTransitionID == TransitionID.unitReinforcementDetail) {
            CSUnitReinforcementDetailModalScreen unitReinforcementDetailModalScreen =
                (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
            foreach(UnitUserInfo unitUserInfo in unitReinforcementDetailModalScreen.mUnitReinforcementDetailSet.mSelectingUnitUserInfoList) {
                if(unitUserInfo.mUUID == mUnitUserInfo.mUUID) {
                    // 表示する
                    active = true;
                }
            }
        // 通常スクリーンの場合
        } else {
            // On the team unit build screen, a unit counts as selected when it is the selected
            // UUID or sits at either selected team index, where -1 means no slot. On any other
            // screen the icon is hidden.
            if(CSTransit.mTransitionID == TransitionID.teamUnitBuild) {
                CSTeamUnitBuildScreen teamUnitBuildScreen =
                    (CSTeamUnitBuildScreen)CSCommonScreen.mCommonScreenDic[TransitionID.teamUnitBuild];
                // 選択されたユニットのチーム内にユニットが存在する場合
                TeamInfo teamInfo = CSTeamUnitBuildListScreen.mTeamInfo;
                if(teamUnitBuildScreen.mSelectedUUID == mUnitUserInfo.mUUID ||
                    (teamUnitBuildScreen.mSelectedTeamIndex[0] != -1 && teamInfo.mUUIDList[teamUnitBuildScreen.mSelectedTeamIndex[0]] == mUnitUserInfo.mUUID) ||
                    (teamUnitBuildScreen.mSelectedTeamIndex[1] != -1 && teamInfo.mUUIDList[teamUnitBuildScreen.mSelectedTeamIndex[1]] == mUnitUserInfo.mUUID)) {
                    // 前回選択したオブジェクトがある場合
                    if(mLastSelectUnitObject != null) {
                        // 前回選択したオブジェクトを表示フラグの反転処理
                        CSGameObject.SetActive(mLastSelectUnitObject.mGameObjectInfoDic[500005].mGameObject,
                            !CSGameObject.ActiveSelf(mLastSelectUnitObject.mGameObjectInfoDic[500005].mGameObject));
                        // 選択したオブジェクトと同じ場合
                        if(mLastSelectUnitObject == this) {
                            // mLastSelectUnitObject is static and shared by all cells, and the
                            // previous selection's icon is flipped rather than hidden. When that
                            // previous selection is this cell, the flip already toggles this icon,
                            // so the method returns early and repeated refreshes of the same cell
                            // alternate its mark.
                            return;
                        }
                    }
                    // 表示する
                    active = true;
                    mLastSelectUnitObject = this;
                } else {
                    // A refresh of any non-matching cell clears the shared reference, so the next
                    // matching cell flips nothing.
                    mLastSelectUnitObject = null;
                }
            }
        }
        CSGameObject.SetActive(mGameObjectInfoDic[500005].mGameObject, active);
    }

    // オールカンスト意匠画像の更新
    public void UpdateMaxStatusIcon() {
        // The icon starts shown and is hidden once any of the six values is below the table entry
        // found through GetCorrespondenceID.
        bool active = true;
        int i;
        // 最大ステータスの辞書の生成
        UnitReinforcementInfo unitReinforcementInfo = new UnitReinforcementInfo();
        int correspondenceID = unitReinforcementInfo.GetCorrespondenceID(mUnitUserInfo);
        List<int> statusValueList1 = new List<int> {
            CSBaseParam.mUnitReinforcementInfo[correspondenceID].mMHp,
            CSBaseParam.mUnitReinforcementInfo[correspondenceID].mDef,
            CSBaseParam.mUnitReinforcementInfo[correspondenceID].mStr,
            CSBaseParam.mUnitReinforcementInfo[correspondenceID].mDex,
            CSBaseParam.mUnitReinforcementInfo[correspondenceID].mSpd,
            CSBaseParam.mUnitReinforcementInfo[correspondenceID].mLuc
        };
        // ユニットのステータスの辞書の生成
        List<int> statusValueList2 = new List<int> {
            mUnitUserInfo.mMHp,
            mUnitUserInfo.mDef,
            mUnitUserInfo.mStr,
            mUnitUserInfo.mDex,
            mUnitUserInfo.mSpd,
            mUnitUserInfo.mLuc
        };
        int statusCountMax = statusValueList1.Count;
        // オールカンストかどうかの判定
        for(i = 0; i < statusCountMax; i++) {
            // The six pairs are mMHp, mDef, mStr, mDex, mSpd and mLuc. With a table mDef of 50 and
            // a unit mDef of 49 the icon is hidden; values equal to the table pass.
            if(statusValueList1[i] > statusValueList2[i]) {
                active = false;
                break;
            }
        }
        CSGameObject.SetActive(mGameObjectInfoDic[500027].mGameObject, active);
    }

    // 治療使用中意匠画像の更新
    public void UpdateTreatment() {
        bool active = false;
        // Both treatment icons follow only the current transition, not the unit's own status, so
        // every player cell refreshed on the treatment screen shows them.
        if(CSTransit.mTransitionID == TransitionID.treatment) {
            active = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[501051].mGameObject, active);
    }

    // 治療使用中時間意匠画像の更新
    public void UpdateTreatmentTime() {
        bool active = false;
        if(CSTransit.mTransitionID == TransitionID.treatment) {
            active = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[501052].mGameObject, active);
    }

    // 敵情報の更新
    public void UpdateEnemy() {
        // Enemies always use the _2_1 face, whatever their HP.
        string fileName = mUnitUserInfo.mUID.ToString("D5");
        // テクスチャの設定
        CSAtlas.UpdateUnitPackTexture(mGameObjectInfoDic[500059], "unit/" + fileName + "/" + fileName + "_2_1");
    }

    // 敵HPバーのアニメーション
    public void UpdateEnemyHPBarAnimation() {
        // 初期大きさの取得
        Vector3 initLocalScale = new Vector3(mGameObjectInfoDic[500054].mGameObject.transform.localScale.x * 0.96f,
            mGameObjectInfoDic[500054].mGameObject.transform.localScale.y,
            mGameObjectInfoDic[500054].mGameObject.transform.localScale.z);
        // 初期位置の取得
        Vector3 initLocalPosition = mGameObjectInfoDic[500054].mGameObject.transform.localPosition;
        // HP値の設定
        int currentHP = mUnitUserInfo.mHp + (mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp);
        // The enemy bar is sized against frame object 500054 at 96 percent of its x scale, using
        // the same offset HP formula as players but without equipment.
        int maxHP = mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp;
        // HPの割合に対するバーのXスケール
        float currentUnitHPBarXScale = (float)currentHP / (float)maxHP * initLocalScale.x;
        // 位置調整
        float localPosX = initLocalPosition.x - ((initLocalScale.x - currentUnitHPBarXScale) / 2);
        // Bar 500053 animates over two seconds to a width proportional to HP and shifts left by
        // half the lost width. With a frame x scale of 1.0 (0.96 after scaling), currentHP 50 and
        // maxHP 100, the target width is 0.48 and the position moves 0.24 left of the frame's.
        mGameObjectInfoDic[500053].mExpandedAnimationInfo = new ExpandedAnimationInfo(
            // ゲームオブジェクト情報
            mGameObjectInfoDic[500053],
            // 位置アニメーションを行うかどうか
            true,
            // 位置の移動方法のフラグ
            MoveFlag.stop,
            // 回数による位置の移動制限
            0,
            // 移動させたい配列による位置のオフセット
            new Vector3[] { new Vector3(localPosX, mGameObjectInfoDic[500053].mGameObject.transform.localPosition.y, mGameObjectInfoDic[500053].mGameObject.transform.localPosition.z) },
            // 移動方向
            new MoveDirectionFlag[] { MoveDirectionFlag.continuation },
            // 移動時間
            2f,
            // 位置の移動後実行アクション
            null,
            // テクスチャの色の開始値
            new Color(0f, 0f, 0f, 0f),
            // テクスチャの色の終了値
            new Color(1f, 1f, 1f, 1f),
            // テクスチャの色の移動後実行アクション
            null,
            // サイズを拡縮させるかどうか
            ResizeFlag.stop,
            // 回数によるサイズ変化の制限
            0,
            // 変化させたい配列によるサイズ変化
            new Vector3[] { new Vector3(currentUnitHPBarXScale,
                mGameObjectInfoDic[500053].mGameObject.transform.localScale.y,
                mGameObjectInfoDic[500053].mGameObject.transform.localScale.z)
            },
            // サイズ変化の時間
            2f,
            // サイズ変化の後実行アクション
            null,
            // 色相変化を行うかどうか
            -1,
            // 色相変化の後実行アクション
            null
        );
    }

    // バトルリザルトユニット情報の更新
    public void UpdateBattleResultUnitIcon() {
        // Records with UID 0 or below have no portrait, so the icon is left unchanged.
        if(mUnitUserInfo.mUID <= 0) {
            return;
        }
        string faceEmotion;
        string fileName = mUnitUserInfo.mUID.ToString("D5");
        // HP値の設定
        int maxHP = mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp;
        int currentHP = mUnitUserInfo.mHp + maxHP;
        // mHPRate is recomputed here without equipment, and the face switches at 50 percent, as in
        // UpdateUnit.
        mHPRate = (float)currentHP / (float)maxHP * 100f;
        // 表情名の決定
        if(mHPRate >= 50f) {
            faceEmotion = "_2_1";
        } else {
            faceEmotion = "_2_2";
        }
        // テクスチャの設定
        CSAtlas.UpdateUnitPackTexture(mGameObjectInfoDic[201031], "unit/" + fileName + "/" + fileName + faceEmotion);
    }

    // バトルリザルトレベル値の更新
    public void UpdateBattleResultLVValue() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[201033], mUnitUserInfo.mLv.ToString());
    }

    // バトルリザルトHP値の更新
    public void UpdateBattleResultHPValue() {
        // The HP text is the offset mHp added to mHpBase plus mMHp, matching the other HP
        // calculations.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[201035], (mUnitUserInfo.mHp + (mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp)).ToString());
    }

    // バトルリザルトHP上限値の更新
    public void UpdateBattleResultMaxHPValue() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[201036], (mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp).ToString());
    }

    // バトルリザルトEXP値の更新
    public void UpdateBattleResultEXPValue() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[201038], mUnitUserInfo.mExp.ToString());
    }

    // バトルリザルト次のために必要なEXP値の更新
    public void UpdateBattleResultNextEXPValue() {
        // mNextExp is indexed by level minus one, so level 1 reads element 0. Below level 1
        // nothing is written, and a level past the end of the table shows a row of hyphens.
        if(mUnitUserInfo.mLv < 1) {
            return;
        }
        // 情報が存在しない場合
        if(CSBaseParam.mNextExp.Count <= mUnitUserInfo.mLv - 1) {
            // ハイフンで埋める
            CSTextGameObject.UpdateText(mGameObjectInfoDic[201042], "-------");
            // 情報が存在する場合
        } else {
            CSTextGameObject.UpdateText(mGameObjectInfoDic[201042], CSBaseParam.mNextExp[mUnitUserInfo.mLv - 1].ToString());
        }
    }

    // 経験値バーのアニメーション
    public void UpdateExpBarAnimation() {
        // An empty UUID returns at once. A unit whose HP total is 0 or below gains nothing,
        // because mEnemyExp is cleared.
        if(mUnitUserInfo.mUUID <= 0) {
            return;
        }
        if(mUnitUserInfo.mHp + mUnitUserInfo.mHpBase + mUnitUserInfo.mMHp <= 0) {
            mEnemyExp = 0;
        }
        // 情報が存在しない場合
        if(CSBaseParam.mNextExp.Count <= mUnitUserInfo.mLv - 1) {
            // Without a next-EXP entry for the current level, the bar is left untouched.
            return;
        }
        int nextExp = CSBaseParam.mNextExp[mUnitUserInfo.mLv - 1];
        // Object 201040 supplies the full-bar scale and position; 201039 is the bar that is
        // resized and moved.
        Vector3 initLocalScale = mGameObjectInfoDic[201040].mGameObject.transform.localScale;
        Vector3 initLocalPosition = mGameObjectInfoDic[201040].mGameObject.transform.localPosition;
        int currentExp = mUnitUserInfo.mExp;
        float currentExpBarXScale;
        // ユニットUUIDが存在しない場合
        if(mUnitUserInfo.mUUID <= 0) {
            currentExpBarXScale = 0;
            // ユニットUUIDが存在する場合
        } else {
            // 経験値の割合に対するバーのXスケール
            currentExpBarXScale = (float)currentExp / (float)nextExp * initLocalScale.x;
        }
        // 位置調整
        float localPosX = initLocalPosition.x -((initLocalScale.x - currentExpBarXScale) / 2);
        // The bar is first snapped to the current experience, with the same half-width shift as
        // the enemy HP bar, so the animation starts from the stored value.
        UpdateLocalScale(mGameObjectInfoDic[201039], new Vector3(currentExpBarXScale, mGameObjectInfoDic[201039].mGameObject.transform.localScale.y,
            mGameObjectInfoDic[201039].mGameObject.transform.localScale.z));
        UpdateLocalPosition(mGameObjectInfoDic[201039], new Vector3(localPosX, mGameObjectInfoDic[201039].mGameObject.transform.localPosition.y,
            mGameObjectInfoDic[201039].mGameObject.transform.localPosition.z));
        float afterExpBarXScale;
        Action<GameObject> afterAction;
        // 次のために必要なEXPに到達する場合
        if(mUnitUserInfo.mLv < 60 && currentExp + mEnemyExp >= nextExp) {
            afterExpBarXScale = initLocalScale.x;
            mEnemyExp = mEnemyExp + currentExp - nextExp;
            currentExp = 0;
            // mExp is set to nextExp so that the EXP text LevelUpCallback writes before clearing
            // mExp shows the full value.
            mUnitUserInfo.mExp = nextExp;
            afterAction = LevelUpCallback;
            // 超えない場合
        } else {
            // レベルが最大値の場合
            if(mUnitUserInfo.mLv >= 60) {
                currentExp = 0;
                // レベルが最大値ではない場合
            } else {
                currentExp += mEnemyExp;
            }
            afterExpBarXScale = (float)currentExp / (float)nextExp * initLocalScale.x;
            mUnitUserInfo.mExp = currentExp;
            UpdateBattleResultEXPValue();
            // With no after-action, the level-up chain ends at this animation.
            afterAction = null;
        }
        // 位置調整
        float currentLocalPosX = initLocalPosition.x - ((initLocalScale.x - afterExpBarXScale) / 2);
        mGameObjectInfoDic[201039].mExpandedAnimationInfo = new ExpandedAnimationInfo(
            // ゲームオブジェクト情報
            mGameObjectInfoDic[201039],
            // 位置アニメーションを行うかどうか
            true,
            // 位置の移動方法のフラグ
            MoveFlag.stop,
            // 回数による位置の移動制限
            0,
            // 移動させたい配列による位置のオフセット
            new Vector3[] { new Vector3(currentLocalPosX, mGameObjectInfoDic[201039].mGameObject.transform.localPosition.y, mGameObjectInfoDic[201039].mGameObject.transform.localPosition.z) },
            // 移動方向
            new MoveDirectionFlag[] { MoveDirectionFlag.continuation },
            // 移動時間
            2f,
            // 位置の移動後実行アクション
            null,
            // テクスチャの色の開始値
            new Color(0f, 0f, 0f, 0f),
            // テクスチャの色の終了値
            new Color(1f, 1f, 1f, 1f),
            // テクスチャの色の移動後実行アクション
            null,
            // サイズを拡縮させるかどうか
            ResizeFlag.stop,
            // 回数によるサイズ変化の制限
            0,
            // 変化させたい配列によるサイズ変化
            new Vector3[] { new Vector3(afterExpBarXScale, mGameObjectInfoDic[201039].mGameObject.transform.localScale.y,
                mGameObjectInfoDic[201039].mGameObject.transform.localScale.z)
            },
            // サイズ変化の時間
            2f,
            // サイズ変化の後実行アクション
            afterAction,
            // 色相変化を行うかどうか
            -1,
            // 色相変化の後実行アクション
            null
        );
    }

    // レベルアップ時のコールバック
    private void LevelUpCallback(GameObject gameObject) {
        // レベルを上げる
        mUnitUserInfo.mLv++;
        // Runs after each full-bar animation. The level rises and mHp is reset to 0, so the HP
        // text shows mHpBase plus mMHp, and the texts refresh before mExp is cleared.
        UpdateBattleResultLVValue();
        // HPをに設定する
        mUnitUserInfo.mHp = 0;
        UpdateBattleResultHPValue();
        UpdateBattleResultEXPValue();
        // 次のEXPを設定する
        UpdateBattleResultNextEXPValue();
        // EXPに設定する
        mUnitUserInfo.mExp = 0;
        // With mExp at 0, this call spends the remaining mEnemyExp on the new level. If that
        // covers the new level too, it chains into another callback.
        UpdateExpBarAnimation();
        // レベルアップフラグが立っていない場合
        if(!mLevelUpFlag) {
            // mLevelUpFlag limits the shift of object 201043 to the first level-up in a sequence,
            // since only UpdateUnitUserInfo resets the flag.
            mLevelUpFlag = true;
            // 加算位置の調整
            MoveAnimation(mGameObjectInfoDic[201043], new Vector3(-5f, -5f, 0), null);
        }
    }

    // 移籍画面ユニット情報の更新
    private void UpdateGetUnit() {
        // Uses the same UID guard and five-digit path as the other portraits, always with the _2_1
        // face.
        if(mUnitUserInfo.mUID <= 0) {
            return;
        }
        string fileName = mUnitUserInfo.mUID.ToString("D5");
        // テクスチャの設定
        CSAtlas.UpdateUnitPackTexture(mGameObjectInfoDic[203016], "unit/" + fileName + "/" + fileName + "_2_1");
    }

    // 移籍画面キャラ名の更新
    private void UpdateGetUnitCharName() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[203015], mUnitUserInfo.mUnitName);
        CSTextGameObject.UpdateText(mGameObjectInfoDic[203014], mUnitUserInfo.mCharName);
    }

    // 空枠にする
    public void SetEmptyFrame() {
        // 親が設定されていない場合
        if(mGameObjectInfoList[0].mGameObject.transform.parent == null) {
            // Without a parent frame, nothing changes.
            return;
        }
        // Frameは表示する
        CSGameObject.SetActiveAll(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, false);
        // Every child under the frame is hidden, then only the frame itself is reactivated. Next,
        // the bed-status object whose enum value equals mUID is shown; if none matches, the frame
        // stays bare.
        CSGameObject.SetActive(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);
        foreach(BedStatusType bedStatusType in mBedStatusTypeIDDic.Keys) {
            if(mUnitUserInfo.mUID == (int)bedStatusType) {
                // 指定したものは表示する
                CSGameObject.SetActive(mGameObjectInfoDic[mBedStatusTypeIDDic[bedStatusType]].mGameObject, true);
            }
        }
    }

    // すべての_EmptyFrameを削除
    public void DeleteAllEmptyFrame() {
        // Hides all four bed-status objects. UpdateUnitUserInfo calls this for players and enemies
        // after SetActiveAll has re-enabled them.
        foreach(BedStatusType key in mBedStatusTypeIDDic.Keys) {
            CSGameObject.SetActive(mGameObjectInfoDic[mBedStatusTypeIDDic[key]].mGameObject, false);
        }
    }

    // タップ時の処理
    public void TapAction(GameObject gameObject) {
        // スクリーン辞書の初期化
        Dictionary<TransitionID, Action<CSUnit>> screenDic = new Dictionary<TransitionID, Action<CSUnit>> {
            { TransitionID.teamUnitBuild, ((CSTeamUnitBuildScreen)CSCommonScreen.mCommonScreenDic[TransitionID.teamUnitBuild]).UnitTapAction },
            { TransitionID.treatment, ((CSTreatmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.treatment]).UnitTapAction },
            { TransitionID.unitReinforcementDetail, ((CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail]).
                mUnitReinforcementDetailSet.mUnitReinforcementDetailObject.UnitTapAction }
        };
        // The map is rebuilt on every tap, and its three fixed entries fetch their screens with
        // the dictionary indexer, so those screens must be registered or the lookup throws
        // KeyNotFoundException. The teamBuild handler is added only while the vertical team build
        // list exists.
        if(CSListView.mScrollListDic.ContainsKey(ListViewID.verticalTeamBuildListScreen)) {
            screenDic[TransitionID.teamBuild] = ((CSVerticalTeamBuildListScreen)CSListView.mScrollListDic[ListViewID.verticalTeamBuildListScreen]).UnitTapAction;
        }
        // モーダルスクリーンの場合
        if(screenDic.ContainsKey(CSTransit.mModalTransitionID)) {
            // The modal transition is checked first, so its handler wins over the underlying
            // screen's. Transitions with no entry ignore the tap.
            screenDic[CSTransit.mModalTransitionID].Invoke(this);
        // モーダルスクリーンではない場合
        } else if(screenDic.ContainsKey(CSTransit.mTransitionID)) {
            screenDic[CSTransit.mTransitionID].Invoke(this);
        }
    }

    // 長タップ時の処理
    public void LongTapAction(GameObject gameObject) {
        // On battle and investigateMap, long taps run GameObjectInfo.NullAction instead of opening
        // the detail modal.
        Dictionary<TransitionID, Action<GameObject>> screenDic = new Dictionary<TransitionID, Action<GameObject>> {
            { TransitionID.battle, GameObjectInfo.NullAction },
            { TransitionID.investigateMap, GameObjectInfo.NullAction }
        };
        // 画面ごとに設定された処理を実行
        if(screenDic.ContainsKey(CSTransit.mTransitionID)) {
            screenDic[CSTransit.mTransitionID].Invoke(gameObject);
        } else {
            if(mUnitUserInfo.mUUID <= 0) {
                return;
            }
            // 治療中ではない場合
            if(CSTransit.mTransitionID == TransitionID.treatment && mUnitUserInfo.mHp >= 0) {
                // On the treatment screen, the detail opens only for units whose mHp is below 0,
                // which under the offset formula means below their maximum.
                return;
            }
            CSUnitDetailModalScreen unitDetailModalScreen =
                (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
            // If the detail modal has no unit yet, this cell becomes its unit, except that
            // expedition units are set only as the reference object. When a unit is already set,
            // this cell becomes the reference.
            if(unitDetailModalScreen.mUnitObject == null) {
                // 遠征中の場合
                if(mUnitUserInfo.mStatus == UnitUserStatusType.expedition) {
                    unitDetailModalScreen.mUnitReferenceObject = this;
                // 治療中の場合
                } else if(CSTransit.mTransitionID == TransitionID.treatment) {
                    // On the treatment screen, the first unit cell of the vertical list's first
                    // team set is refilled with this record and handed to the modal in place of
                    // this cell.
                    CSVerticalUnitListScreen verticalUnitListScreen = (CSVerticalUnitListScreen)CSListView.mScrollListDic[ListViewID.verticalUnitListScreen];
                    verticalUnitListScreen.mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[0].mUnitObject.UpdateUnitUserInfo(mUnitUserInfo);
                    unitDetailModalScreen.mUnitObject = verticalUnitListScreen.mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[0].mUnitObject;
                // それ以外
                } else {
                    unitDetailModalScreen.mUnitObject = this;
                }
            } else {
                unitDetailModalScreen.mUnitReferenceObject = this;
            }
            // The modal opens only after its unit or reference has been assigned above.
            CSTransit.ViewUnitDetailModalScreen(TransitionID.unitDetail);
        }
    }

    // チームユニット編成画面での長タップ時の処理
    private void TeamUnitBuildLongTapAction(GameObject gameObject) {
        if(mUnitUserInfo.mUUID <= 0) {
            return;
        }
        // ドラッグアンドドロップ以外の場合
        if(!gameObject.GetComponent<CSAbstractInterface>().mDDFlag) {
            return;
        }
    }

    // 治療画面での長タップ時の処理
    private void TreatmentLongTapAction(GameObject gameObject) {
        // Shares the team unit build long-tap handling.
        TeamUnitBuildLongTapAction(gameObject);
    }

    // 待機時の処理
    private void WaitingAction(GameObject gameObject) {
        // Only the team unit build and treatment screens have waiting handlers; other transitions
        // skip the call.
        Dictionary<TransitionID, Action<GameObject>> screenDic = new Dictionary<TransitionID, Action<GameObject>> {
            { TransitionID.teamUnitBuild, TeamUnitWaitingAction },
            { TransitionID.treatment, TreatmentWaitingAction }
        };
        // 画面ごとに設定された処理を実行
        if(screenDic.ContainsKey(CSTransit.mTransitionID)) {
            screenDic[CSTransit.mTransitionID].Invoke(gameObject);
        }
    }

    // チームユニット編成画面での待機時の処理
    private void TeamUnitWaitingAction(GameObject gameObject) {
        if(mUnitUserInfo.mUUID <= 0) {
            return;
        }
    }

    // 治療画面での待機時の処理
    private void TreatmentWaitingAction(GameObject gameObject) {
        // Delegates to the team unit handler, so both screens share the same waiting behavior.
        TeamUnitWaitingAction(gameObject);
    }
}
