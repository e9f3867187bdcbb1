/*
 * Popup that shows the first unit in the pending drop list and plays a reveal effect. The
 * constructor builds a unit container with empty user info, wires tap handling, positions the
 * screen, then hides it. View(true) loads the unit from DropItemInfo, starts the "GetUnit" effect
 * animation and calls the battle result screen. A tap waits for the animation to be ready, zooms
 * out, then drops the shown entry, closes the popup and asks DropItemInfo for the next item.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSGetUnitDetailModalScreen : CSModalScreen
{
    //ユニットオブジェクトの初期スケール
    public Vector3 mUnitGameObjectInitLocalScale
    {
        get;
        set;
    }


    //ユニット獲得詳細ポップアップコンテナ
    public CSUnitContainer mUnitContainer
    {
        get;
        set;
    }

    //ドロップしたアイテム
    public DropItemInfo mDropItemInfo
    {
        get;
        set;
    }


    //コンストラクタ
    public CSGetUnitDetailModalScreen(Vector3 position)
    :base
    (
        gameObjectIDList: CSBaseParam.mGameObjectIDDic[TransitionID.getUnitDetail],
        modalScreenName:"GetUnitDetailModalScreen"
    )
    {
        //ユニット獲得詳細ポップアップコンテナの生成
        var mGetUnitUserInfo = new UnitUserInfo();
        // The container starts with user info whose IDs are 0. The real unit is written in
        // UpdateUnitContainerParameter each time the popup is shown.
        mGetUnitUserInfo.mUUID = 0;
        mGetUnitUserInfo.mUID = 0;
        mUnitContainer = new CSUnitContainer
                    (
                        unitContainerGameObjectIDList: CSUnitContainer.mGetUnitContainerGameObjectIDList,
                        unitGameObjectIDList: CSUnit.mGetUnitGameObjectIDList,
                        unitUserInfo: mGetUnitUserInfo
                    );

        mUnitContainer.CreateParentChildRelationship(mGameObjectInfo);
        // Taps on object 203003 go to TapAction, which is gated by the animation's mTurnDownFlag.
        mGameObjectInfoDic[203003].mTapAction = TapAction;


        //ユニット獲得詳細ポップアップコンテナの初期位置設定
        mGameObjectInfo.mGameObject.transform.position = new Vector3
                                                        (
                                                            position.x,
                                                            position.y,
                                                            position.z
                                                        );


        //全てのオブジェクトを表示
        SetActiveAll(true);

        //ポップアップを非表示
        SetActive(false);
    }


    ////////////////////
    // 描画処理
    ////////////////////
    //モーダルスクリーン全体の表示設定
    public override void View(bool viewFlag)
    {
        //スクリーンの表示設定
        SetActive(viewFlag);

        //スクリーンの表示がOFFの場合は処理を抜ける
        if(viewFlag == false)
        {
            // While hidden, the drop list is not read, so View(false) is valid even when no unit
            // drop is pending.
            return;
        }

        //パラメータ更新処理の呼び出し
        UpdateParameter();
    }

    //パラメータ更新処理
    public void UpdateParameter()
    {
        //ユニット獲得詳細ポップアップのパラメータ更新
        UpdateUnitContainerParameter();

        // The animation component is found on child index 1 of the "GetUnit" effect object, so
        // that hierarchy must have at least two children.
        var anim = CSGeneralEffects.mGeneralEffectGameObjectList["GetUnit"].transform.GetChild(1).GetComponent<CSGetUnitDetailModalScreenAnimation>();
        // The animation receives the unit container's root object and a copy of this screen's
        // current position.
        anim.OnInit(mUnitContainer.mGameObjectInfoList[0].mGameObject, new Vector3(mGameObjectInfo.mGameObject.transform.position.x, mGameObjectInfo.mGameObject.transform.position.y, mGameObjectInfo.mGameObject.transform.position.z));
        CSGeneralEffects.mGeneralEffectGameObjectList["GetUnit"].SetActive(true);

        // The cast assumes the battleResult entry is a CSBattleResultScreen. Otherwise it throws
        // InvalidCastException.
        var commonScreen = (CSBattleResultScreen)CSCommonScreen.mCommonScreenDic[TransitionID.battleResult];
        commonScreen.PutOutUnitDetail();
    }

    //ユニットコンテナのパラメータ更新
    public void UpdateUnitContainerParameter()
    {
        //ユニットのパラメータ更新
        SetUnitUserInfoList();

        //ユニットベースデータ格納
        var unitBaseInfo = new UnitBaseInfo();
        // The drop's item ID is used as the unit ID for the base data lookup. Only the UID and the
        // two names are copied into the displayed info.
        unitBaseInfo = unitBaseInfo.GetUnitBaseInfo(CSBaseParam.mUnitBaseInfo, mDropItemInfo.mDropItemID);

        //ユニットユーザーデータ格納
        var unitUserInfo = new UnitUserInfo();
        unitUserInfo.mUID = unitBaseInfo.mUID;
        unitUserInfo.mCharName = unitBaseInfo.mCharName;
        unitUserInfo.mUnitName = unitBaseInfo.mUnitName;

        //ユニットオブジェクトの更新
        mUnitContainer.mUnitObject.UpdateUnitUserInfo(unitUserInfo);
    }

    //ユニットのパラメータ更新
    public void SetUnitUserInfoList()
    {
        // This needs a unit entry in DropItemInfoDic with at least one item. It takes index 0, the
        // same entry TapActionCallback removes.
        mDropItemInfo = DropItemInfo.DropItemInfoDic[ItemType.unit][0];
    }

    /////////////////////////
    // ボタンタップ時処理
    /////////////////////////
    //ユニット獲得詳細ポップアップ拡縮アニメーション
    private void TapAction(GameObject gameObject)
    {
        var anim = CSGeneralEffects.mGeneralEffectGameObjectList["GetUnit"].transform.GetChild(1).GetComponent<CSGetUnitDetailModalScreenAnimation>();

        //拡縮アニメーション中ならタップ処理を中止する
        if(anim.mTurnDownFlag == false)
        {
            // The tap is ignored while mTurnDownFlag is false, which covers an animation still in
            // progress.
            return;
        }

        // The flag is cleared before the zoom-out starts, so a second tap during the animation
        // returns early instead of starting it again.
        anim.mTurnDownFlag = false;
        anim.OnStartZoomOutAnimation(TapActionCallback);

	}
    private void TapActionCallback(GameObject gameObject)
    {
        // This removes the entry shown by SetUnitUserInfoList. The key is dropped once empty, so
        // the unit key no longer appears in DropItemInfoDic.
        DropItemInfo.DropItemInfoDic[ItemType.unit].RemoveAt(0);
        if(DropItemInfo.DropItemInfoDic[ItemType.unit].Count <= 0)
        {
            DropItemInfo.DropItemInfoDic.Remove(ItemType.unit);
        }
        CSTransit.CloseModalScreen(TransitionID.getUnitDetail);

        // The popup is closed before the next drop is requested, so the next item can open its own
        // screen.
        DropItemInfo.ViewNextGetItem(null);
    }
}
