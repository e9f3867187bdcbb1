using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システム左メニュービュークラス
/// </summary>
public class CSSystemLeftMenu : CSSystemMenu
{
    /// <summary>
    /// <c>CSSystemLeftMenu</c> インスタンスプロパティ
    /// </summary>
    public CSSystemLeftMenuSet mSystemLeftMenuSet { get; set; }

    /// <summary>
    /// システム左メニュービューのインスタンスを初期化する
    /// </summary>
    /// <param name="position">タグバトンの座標</param>
    public CSSystemLeftMenu(Vector3 position) :
        base(new List<int>(), "SystemLeftMenu")
    {
        //システム左メニューセットの生成
        mSystemLeftMenuSet = new CSSystemLeftMenuSet(
            CSSystemLeftMenuSet.mSystemLeftMenuSetGameObjectIDList);

        //編成ボタンタップアクションの設定
        mSystemLeftMenuSet.mSystemLeftMenuObject.
          mGameObjectInfoDic[13002].
          mTapAction = NaviOrgButonTapActiton;
        //ホームボタンタップアクションの設定
        mSystemLeftMenuSet.mSystemLeftMenuObject.
          mGameObjectInfoDic[13003].
          mTapAction = NaviHomeButonTapActiton;
        //サブメニューボタンタップアクションの設定
        mSystemLeftMenuSet.mSystemLeftMenuObject.
          mGameObjectInfoDic[13004].
          mTapAction = NaviSubMenuButonTapActiton;

        //親子関係の構築
        mSystemLeftMenuSet.CreateParentChildRelationship(mGameObjectInfo);
        //座標設定
        mGameObjectInfo.mGameObject.transform.position = new Vector3(
          position.x,
          position.y,
          position.z);
        //オブジェクト有効化
        SetActiveAll(true);
        //ビュー無効化
        SetActive(false);
        //固定サブカメラ無効化
        CSGameObject.SetActive(mFixingSubCamera.gameObject, false);
    }

    /// <summary>
    /// システム左メニュービューの表示を設定する
    /// </summary>
    /// <param name="viewFlag">表示フラグ</param>
    public override void View(bool viewFlag)
    {
        //ビューの表示
        SetActive(viewFlag);
        //ビューのパラメータの更新
        UpdateParameter();
    }

    /// <summary>
    /// システム左メニュービューのパラメータを更新する
    /// </summary>
    public void UpdateParameter()
    {
    }

    /// <summary>
    /// 「編成」ボタン押下時に呼び出される処理
    /// </summary>
    /// <param name="gameObject"></param>
    private void NaviOrgButonTapActiton(GameObject gameObject)
    {
        //前回選択した編成可能拠点IDの初期化
        CSExpedition.mLastSelectedExpeditionID = -1;
        //編成遷移
        CSTransit.Transition(TransitionID.teamBuild);
    }

    /// <summary>
    /// 「ホーム」ボタン押下時に呼び出される処理
    /// </summary>
    /// <param name="gameObject"></param>
    private void NaviHomeButonTapActiton(GameObject gameObject)
    {
        //前回選択した編成可能拠点IDの初期化
        CSExpedition.mLastSelectedExpeditionID = -1;
        //プレイヤーステータス遷移中の場合
        if (CSTransit.mTransitionID == TransitionID.playerStatus
            || CSTransit.mTransitionID == TransitionID.customize
            || CSTransit.mTransitionID == TransitionID.help)
        {
            //ユーザーコンフィグ情報のセーブ
            new UserConfigInfo().SaveUserConfigInfo(
                CSBaseParam.mUserConfigInfo,
                "DataFile/User/UserConfigInfo_txt.bytes");
            //設定遷移
            CSTransit.Transition(TransitionID.setting);
        }
        //部隊編成遷移中の場合
        else if (CSTransit.mTransitionID == TransitionID.teamBuild
            && CSTransit.mLastTransitionID == TransitionID.expedition)
        {
            //拠点への出撃編成遷移
            CSTransit.Transition(TransitionID.expedition);
        }
        //エリア一覧遷移中の場合
        else if (CSTransit.mTransitionID == TransitionID.areaList)
        {
            //チャプター一覧遷移
            CSTransit.Transition(TransitionID.chapterList);
        }
        //それ以外の場合
        else
        {
            //ホーム遷移
            CSTransit.Transition(TransitionID.home);
        }
    }

    /// <summary>
    /// 「サブメニュー」ボタン押下時に呼び出される処理。
    /// </summary>
    /// <param name="gameObject"></param>
    private void NaviSubMenuButonTapActiton(GameObject gameObject)
    {
        //アクティブ状態を取得する
        bool activeSelf = CSGameObject.ActiveSelf(CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].mGameObjectInfo.mGameObject);
        //表示を切り替える
        CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(!activeSelf);
    }
}
