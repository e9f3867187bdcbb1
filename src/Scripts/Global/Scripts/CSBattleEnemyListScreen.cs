/*
 * Holds the battle screen's enemy list, a four-slot enemy team container placed inside a list view
 * that has its scroll camera removed. The constructor parents the container under the view's root
 * and moves the root to the given position. It then records the team container's world position
 * and each unit container's local position. UpdateParameter(BattleInfo) fills each of the four
 * slots either from the battle info's enemy units or, when a slot has no enemy, from a zeroed
 * placeholder entry. View only changes visibility, and the parameterless UpdateParameter it calls
 * has an empty body.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘敵リスト
/// </summary>
public class CSBattleEnemyListScreen : CSListView
{
    /// <summary>
    /// TeamContainerSetEnemyListを取得または設定する。
    /// </summary>
    /// <value>TeamContainerSetEnemyList</value>
    public CSTeamContainerSet mTeamContainerSetEnemyList { get; set; }
    
    /// <summary>
    /// 初期ポジションを取得または設定します。
    /// </summary>
    /// <value>初期ポジション</value>
    public Vector3 mTeamContainerInitPosition { get; set; }
    
    /// <summary>
    /// 初期ローカルポジションを取得または設定します。
    /// </summary>
    /// <value>初期ローカルポジション</value>
    public List<Vector3> mUnitContainerInitLoacalPosition { get; set; }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="position">ポジション</param>
    public CSBattleEnemyListScreen(Vector3 position) : base(position, mNonScrollGameObjectIDList, "BattleEnemyListScreen", 0.0f, null)
    {
        // Built from the enemy container, team set A and enemy unit container ID lists; it must
        // exist before the parenting and position captures below, which read its first team set
        // and that set's first four unit containers.
        mTeamContainerSetEnemyList = new CSTeamContainerSet(CSTeamContainerSet.mTeamContainerSetEnemyGameObjectIDList, CSTeamSet.mTeamSetAGameObjectIDList, CSUnitContainer.mEnemyContainerGameObjectIDList);
        
        // カメラ削除
        Object.Destroy(mScrollCamera);
        // The scroll camera is destroyed and its field cleared, so no reference to a destroyed
        // object is left behind.
        mScrollCamera = null;

        // 子要素にする
        mTeamContainerSetEnemyList.CreateParentChildRelationship(mGameObjectInfo);

        // 敵リスト座標設定
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // 初期ポジション
        mTeamContainerInitPosition = new Vector3(mTeamContainerSetEnemyList.mGameObjectInfoList[0].mGameObject.transform.position.x, mTeamContainerSetEnemyList.mGameObjectInfoList[0].mGameObject.transform.position.y, mTeamContainerSetEnemyList.mGameObjectInfoList[0].mGameObject.transform.position.z);
        
        // 初期ローカルポジション
        mUnitContainerInitLoacalPosition = new List<Vector3>();
        // Needs the first team set to have at least four unit containers, each with at least one
        // game object, or the indexing throws; Vector3 is a struct, so each stored position is a
        // copy.
        for(int i = 0; i < 4; i++)
        {
            mUnitContainerInitLoacalPosition.Add(new Vector3(mTeamContainerSetEnemyList.mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.localPosition.x, mTeamContainerSetEnemyList.mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.localPosition.y, mTeamContainerSetEnemyList.mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.localPosition.z));
        }

        // Activates the whole hierarchy first, then calls SetActive(false), so the list starts
        // hidden until View(true) is called.
        SetActiveAll(true);
        SetActive(false);
    }

    /// <summary>
    /// 表示/非表示を更新します。
    /// </summary>
    /// <param name="viewFlag">表示/非表示フラグ　true：表示 false：非表示</param>
    /// <returns>無</returns>
    public override void View(bool viewFlag)
    {
        // 最後に画面更新を行う
        SetActive(viewFlag);

        // Hiding stops here; parameters are refreshed only when the list is shown.
        if (viewFlag == false)
        {
            return;
        }
        
        // パラメータ更新
        UpdateParameter();
    }

    /// <summary>
    /// パラメータ更新
    /// </summary>
    public void UpdateParameter()
    {
    }
    
    /// <summary>
    /// パラメータ更新
    /// </summary>
    /// <param name="battleInfo">戦闘情報</param>
    public void UpdateParameter(BattleInfo battleInfo)
    {
        // 敵情報更新
        for(int i = 0; i < 4; i++)
        {
            // 敵ユニットがなければEmptyにして置く
            if(battleInfo == null || i >= CSBaseParam.mTeamEnemyUUID.Count || CSBaseParam.mTeamEnemyUUID[i] <= 0)
            {
                ((CSBattleEnemyListScreen)CSListView.mScrollListDic[ListViewID.battleEnemyListScreen]).mTeamContainerSetEnemyList.mTeamSetList[0].mEmptyUnitUserInfoList[i].mUUID = 0;
                ((CSBattleEnemyListScreen)CSListView.mScrollListDic[ListViewID.battleEnemyListScreen]).mTeamContainerSetEnemyList.mTeamSetList[0].mEmptyUnitUserInfoList[i].mUID = 0;
                // A slot is empty when battleInfo is null, when mTeamEnemyUUID has no entry at
                // that index, or when the UUID is zero or negative; e.g. with UUIDs [12, 0], slots
                // 1, 2 and 3 are empty. The placeholder entry is reached through the instance
                // registered in mScrollListDic under battleEnemyListScreen, not through this
                // instance, and its UUID and UID are zeroed before the unit is updated with it.
                mTeamContainerSetEnemyList.mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(((CSBattleEnemyListScreen)CSListView.mScrollListDic[ListViewID.battleEnemyListScreen]).mTeamContainerSetEnemyList.mTeamSetList[0].mEmptyUnitUserInfoList[i]);
            }
            else
            {
                // Reads mTeamUnitEnemyInfo at the same index, so that list needs an entry for
                // every slot whose UUID is positive.
                mTeamContainerSetEnemyList.mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(battleInfo.mTeamUnitEnemyInfo[i]);
            }
        }
    }
}
