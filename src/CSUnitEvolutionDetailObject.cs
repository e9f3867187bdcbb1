/*
 * Runs the unit evolution confirmation panel. Tapping the enter button checks that the unit wears
 * no equipment and is not locked, then raises a confirmation message; EnterButtonTapActionCallback
 * performs the evolution itself. That callback checks every required coin against the player's
 * stock before deducting any. It then records the base and evolved UIDs, plays the card effect
 * through InitUnitEvolution, saves unit and item data, points the unit detail modal at the evolved
 * unit and closes the panel. The constructor also sets up the effect camera so the evolution
 * effect is drawn over the main view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//ユニット進化詳細
public class CSUnitEvolutionDetailObject : CSObject
{
    /// <summary>
    /// UID of the unit before evolution. The callback sets it before the unit is replaced, and
    /// InitUnitEvolution reads it for the source card sprites.
    /// </summary>
    public int mBaseUID;
    /// <summary>
    /// UID of the evolved unit returned by GetEvolutionUnitUser. InitUnitEvolution reads it for the
    /// result card, so it must be set before that call.
    /// </summary>
    public int mEvolutionUID;

    public CSUnitEvolutionDetailObject(List<int> unitEvolutionDetailObjectID)
        : base(unitEvolutionDetailObjectID)
    {
        // Keys 10104061 and 10104062 must already exist in mGameObjectInfoDic once the base
        // constructor has run; the dictionary indexer throws KeyNotFoundException for a missing
        // key.
        mGameObjectInfoDic[10104061].mTapAction = new Action<GameObject>(EnterButtonTapAction);//進化する候補
        mGameObjectInfoDic[10104062].mTapAction = new Action<GameObject>(CancelButtonTapAction);//キャンセル

        //進化カメラ
        InitUnitEvolutionCamera();
        //進化ボタン
        InitUnitEvolutionButton();
    }


    //進化候補アクション
    private void EnterButtonTapAction(GameObject gameObject)
    {
        // Every check below reads the unit currently held by the unit detail modal.
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        //装備所持チェック
        if (unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip1 > 0 ||
            unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip2 > 0 ||
            unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip3 > 0 ||
            unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEquip4 > 0)
        {
            ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 26);
            // A positive ID in any of the four equip slots blocks evolution: message 26 is shown
            // and nothing else happens.
            return;
        }
        
        //お気に入りロックチェック
        if (unitDetailModalScreen.mUnitObject.mUnitUserInfo.mLockFlag != 0)
        {
            ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 25);
            // Any nonzero lock flag blocks evolution with message 25. Equipment is checked first,
            // so a unit that is both equipped and locked only sees message 26.
            return;
        }

        ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 7);
    }

    //確認ボタン
    public void EnterButtonTapActionCallback(GameObject gameObject)
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        //消費するコインリスト
        int length;
        int position;
        // One slot per coin ID in coinList. Each slot starts at zero, so a coin not named in the
        // cost string costs nothing.
        List<int> minusCoin = new List<int>(6);
        //初期化
        length = minusCoin.Capacity;
        for (position = 0; position < length; position++)
        {
            minusCoin.Add(0);
        }

        //コインを減算
        string[] eevolveCoinArray = unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEevolveCoin.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
        length = eevolveCoinArray.Length;
        for (position = 0; position < length; position++)
        {
            minusCoin[position] -= int.Parse(eevolveCoinArray[position]);
        }

        //開眼コインIDリスト
        List<int> coinList = new List<int>(){ 111,
                                              112,
                                              113,
                                              114,
                                              115,
                                              116
        };
        ItemUserInfo itemUserInfo = new ItemUserInfo();

        //所持コインが不足していたら
        length = coinList.Count;
        for (position = 0; position < length; position++)
        {
            itemUserInfo = itemUserInfo.GetItemUserInfo(CSBaseParam.mItemUserInfo, coinList[position]);
            // Costs are stored as negatives, so adding one to the stock gives what would remain.
            // Owning 2 of a coin that costs 3 gives -1 and aborts with message 17. The whole check
            // finishes before any deduction, so a shortage leaves the stock untouched.
            if ((itemUserInfo.mPossessions + minusCoin[position]) < 0)
            {
                ((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 17);
                return;
            }
        }

        //サウンド
        CSSound.MixStartSEPlay();

        //開眼コインを減算
        length = coinList.Count;
        for (position = 0; position < length; position++)
        {
            // GetNewItem is passed each coin's negative cost, or zero for coins the cost string
            // does not name.
            itemUserInfo.GetNewItem(CSBaseParam.mItemUserInfo, coinList[position],minusCoin[position]);
        }

        //現在選択られているユニットUIDを保存
        mBaseUID = unitDetailModalScreen.mUnitObject.mUnitUserInfo.mUID;

        //ユニットの開眼連動を実行
        UnitUserInfo unitUserInfo = new UnitUserInfo();//ここでは初期化
        // The evolved unit's info; its UID feeds the result card and the refresh of the unit
        // detail modal.
        unitUserInfo = unitUserInfo.GetEvolutionUnitUser(CSBaseParam.mUnitBaseInfo, CSBaseParam.mUnitUserInfo, unitDetailModalScreen.mUnitObject.mUnitUserInfo);

        //リストビューオブジェクトに反映するため、開眼ユニットのUIDを保存
        mEvolutionUID = unitUserInfo.mUID;

        //開眼ミッションチェック
        MissionEvent.MissionEventAction00011();

        //モデルユニット進化
        InitUnitEvolution();

        //データ保存
        new UnitUserInfo().SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
        // Unit data is saved on the line above; item data with the deducted coins follows, both to
        // fixed paths.
        new ItemUserInfo().SaveItemUserInfo(CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");

        //コインの更新
        CSCommonScreen.mCommonScreenDic[CSTransit.mTransitionID].View(true);

        //ユニットリスト
        CSVerticalUnitListScreen verticalUnitListScreen = (CSVerticalUnitListScreen)CSListView.mScrollListDic[ListViewID.verticalUnitListScreen];
        // Fixed at 0, so the modal is pointed at the unit of the first container in the first team
        // set.
        int position2;
        //表示位置取得
        position2 = 0;
        //再表示表示するユニット情報更新
        unitDetailModalScreen.mUnitObject = verticalUnitListScreen.mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[position2].mUnitObject;
        // That unit object then receives the evolved unit info.
        unitDetailModalScreen.mUnitObject.UpdateUnitUserInfo(unitUserInfo);

        // Closes the panel the same way as the cancel button, which returns to the unit detail
        // modal.
        CancelButtonTapAction(gameObject);
    }

    //キャンセルボタンアクション
    private void CancelButtonTapAction(GameObject gameObject)
    {
        ((CSUnitEvolutionDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitEvolutionDetail]).CloseButonTapActiton(gameObject);
    }

    //進化カメラ
    public void InitUnitEvolutionCamera()
    {
        //カメラ操作
        Camera camera = CSGeneralEffects.mGeneralEffectGameObjectList["evolution"].transform.FindChild("evolutionCamera").GetComponent<Camera>();

        //画面の広さを本カメラの広さと合わせる
        camera.GetComponent<Camera>().orthographic = true;
        // Copying the main camera's orthographic size gives the effect the same visible area as
        // the main view. Depth 2 draws this camera after cameras with lower depth, and clearing
        // only depth keeps their image visible behind the effect.
        camera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
        //カメラの描画順
        camera.depth = 2f;
        //背景の表示
        camera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
    }

    //進化ボタンの挙動
    public void InitUnitEvolutionButton()
    {
    }

    //進化開始
    public void InitUnitEvolution()
    {
        // Relies on mBaseUID and mEvolutionUID already being set, as the callback does before
        // calling this.
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        // Source card sprites, added in the order of slots card1 and card2.
        List<Sprite> beforeEvlCardPath = new List<Sprite>();

        //カード数
        int evolutionNumber = 2;

        //カードの共通部分が入っているフォルダ指定
        beforeEvlCardPath.Add(CSSprite.CreateUnitSprite("unit/" + mBaseUID.ToString("D5") + "/" + mBaseUID.ToString("D5") + "_2_1"));//Addで追加した順番に対応するカード
        // Both source slots use the base unit's sprite. Paths are zero-padded to five digits: UID
        // 42 gives "unit/00042/00042_2_1".
        beforeEvlCardPath.Add(CSSprite.CreateUnitSprite("unit/" + mBaseUID.ToString("D5") + "/" + mBaseUID.ToString("D5") + "_2_1"));//Addで追加した順番に対応するカード

        Sprite afterEvlCardPath = CSSprite.CreateUnitSprite("unit/" + mEvolutionUID.ToString("D5") + "/" + mEvolutionUID.ToString("D5") + "_2_1");

        GameObject evolutionCard = CSGeneralEffects.mGeneralEffectGameObjectList["evolution"].transform.FindChild("evolution_update").FindChild("card").gameObject;

        //進化後カードを結果に入れ込む
        evolutionCard.transform.FindChild("result").GetComponent<SpriteRenderer>().sprite = afterEvlCardPath;
        evolutionCard.transform.FindChild("result").GetComponent<SpriteRenderer>().sprite.name = afterEvlCardPath.name;

        //進化前カードを1~2に入れ込む
        int length = 2;
        // A slot below evolutionNumber gets its sprite and its first child shown. Any other slot
        // is cleared and its first child hidden. With both counts at 2, both slots are filled.
        for (int position = 0; position < length; position++)
        {
            if (position < evolutionNumber)
            {
                evolutionCard.transform.FindChild("card" + (position + 1)).GetComponent<SpriteRenderer>().sprite = beforeEvlCardPath[position];
                evolutionCard.transform.FindChild("card" + (position + 1)).GetComponent<SpriteRenderer>().sprite.name = beforeEvlCardPath[position].name;
                CSGameObject.SetActive(evolutionCard.transform.FindChild("card" + (position + 1)).GetChild(0).gameObject,true);
            }
            else
            {
                evolutionCard.transform.FindChild("card" + (position + 1)).GetComponent<SpriteRenderer>().sprite = null;
                CSGameObject.SetActive(evolutionCard.transform.FindChild("card" + (position + 1)).GetChild(0).gameObject, false);
            }
        }

        // Turning on the shared "evolution" effect object shows it; CloseUnitEvolution in the
        // MonoBehaviour turns it off again.
        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["evolution"],true);
    }
}
