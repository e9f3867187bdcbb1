/*
 * Modal screen for confirming a unit's evolution. It holds the evolution detail set and, each time
 * it is shown, refreshes the unit's icons, level, names, lock mark and coin cost panel from the
 * unit in the unit detail modal. The coin check compares each required coin with the player's
 * stock and tints any short coin red. When any coin is short, it replaces the prompt with a
 * shortage message and hides the enter and cancel buttons. Closing returns to the unit detail
 * screen through CSTransit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSUnitEvolutionDetailModalScreen : CSModalScreen
{
    /// <summary>
    /// Built from the game object IDs of TransitionID.detail; the passed position becomes the world
    /// position of the screen's root.
    /// </summary>
    public CSUnitEvolutionDetailModalScreen(Vector3 position)
        :
        base(CSBaseParam.mGameObjectIDDic[TransitionID.detail], "UnitEvolutionDetailModalScreen")
    {
        mUnitEvolutionDetailSet = new CSUnitEvolutionDetailSet(CSUnitEvolutionDetailSet.mUnitEvolutionDetailSetGameObjectIDList);

        // 10199003 is the screen's own close button, separate from the cancel button on the detail
        // object.
        mGameObjectInfoDic[10199003].mTapAction = new Action<GameObject>(CloseButonTapActiton);

        mUnitEvolutionDetailSet.CreateParentChildRelationship(mGameObjectInfo);
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        // Everything is activated first and the screen is then hidden, so it starts closed until
        // View(true).
        SetActiveAll(true);
        SetActive(false);
    }

    /// <summary>
    /// ユニット進化詳細セットプロパティ
    /// </summary>
    public CSUnitEvolutionDetailSet mUnitEvolutionDetailSet { get; set; }

    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="viewFlag"></param>
    public override void View(bool viewFlag)
    {
        // Hiding skips the refresh. Showing always reloads from the current unit, so any unit
        // chosen since the last view is reflected.
        SetActive(viewFlag);

        //表示フラグチェック
        if (viewFlag == false)
            return;

        UpdateParameter();
    }

    /// <summary>
    /// パラメーター更新
    /// </summary>
    public void UpdateParameter()
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        //ユニット表示情報
        UpdateUnitParameter(); 

        //コイン情報
        List<ItemUserInfo> itemUserInfoList = new List<ItemUserInfo>();
        // Same colon-separated cost string as the evolution callback, read in coinList order. More
        // than six entries index past coinList, and a non-numeric entry makes int.Parse throw.
        string[] eevolveCoinArray = unitDetailModalScreen.mUnitObject.mUnitUserInfo.mEevolveCoin.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
        int length = eevolveCoinArray.Length;
        ItemUserInfo itemUserInfo = new ItemUserInfo();

        //開眼コインIDリスト
        List<int> coinList = new List<int>(){ 111,
                                              112,
                                              113,
                                              114,
                                              115,
                                              116
        };

        //開眼コインの情報紐付け
        Dictionary<int, int> evolutionCoinDic = new Dictionary<int, int>(){
                                                            {111,510010},
                                                            {112,510013},
                                                            {113,510012},
                                                            {114,510011},
                                                            {115,510014},
                                                            {116,510015}
        };

        //ゲームオブジェクトの色情報
        Dictionary<int,Color?> colDic = new Dictionary<int,Color?>(){
                                                            {evolutionCoinDic[111],CSBaseParam.mGameObjectInfoBase[510010].mColor},
                                                            {evolutionCoinDic[112],CSBaseParam.mGameObjectInfoBase[510013].mColor},
                                                            {evolutionCoinDic[113],CSBaseParam.mGameObjectInfoBase[510012].mColor},
                                                            {evolutionCoinDic[114],CSBaseParam.mGameObjectInfoBase[510011].mColor},
                                                            {evolutionCoinDic[115],CSBaseParam.mGameObjectInfoBase[510014].mColor},
                                                            {evolutionCoinDic[116],CSBaseParam.mGameObjectInfoBase[510015].mColor}
        };

        //フラグ初期化
        bool coinOK = true;

        //装備毎にコイン数判定
        for (int position = 0; position < length; position++)
        {
            //消費するコイン数を取得して、所持している開眼コインと比較する
            itemUserInfoList.Add(new ItemUserInfo());
            // The required count is carried in mPossessions of a fresh ItemUserInfo for display.
            // evolutionCoinDic maps each coin ID to its display object ID, whose base color is the
            // default in colDic.
            itemUserInfoList[position].mPossessions = int.Parse(eevolveCoinArray[position]);
            itemUserInfo = itemUserInfo.GetItemUserInfo(CSBaseParam.mItemUserInfo, coinList[position]);
            // Stock minus requirement below zero marks a shortage. Owning 1 of coin 112 against a
            // cost of 2 gives -1, which turns key 510013 red and clears coinOK.
            if ((itemUserInfo.mPossessions - (itemUserInfoList[position].mPossessions)) < 0)
            {
                colDic[evolutionCoinDic[coinList[position]]] = new Color(1f, 0f, 0f, 1f);
                coinOK = false;
            }
        }
        
        //表示更新
        mUnitEvolutionDetailSet.mCoinItemSet.mCoinItemContainer.mCoinItemObject.UpdateCoinItemUserInfo(itemUserInfoList, colDic);
        // When every coin is covered, the base message returns and both the enter (10104061) and
        // cancel (10104062) buttons are shown again. Otherwise a fixed message replaces the prompt
        // and both buttons are hidden.
        if (coinOK)
        {
            CSTextGameObject.UpdateText(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104004],CSBaseParam.mGameObjectInfoBase[10104004].mMessage);
            CSGameObject.SetActive(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104061].mGameObject, true);
            CSGameObject.SetActive(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104062].mGameObject, true);
        }
        else
        {
            CSTextGameObject.UpdateText(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104004], "進化に必要なコインが足りません");
            CSGameObject.SetActive(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104061].mGameObject, false);
            CSGameObject.SetActive(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104062].mGameObject, false);
        }
        mUnitEvolutionDetailSet.mCoinItemSet.mCoinItemContainer.mCoinItemObject.UpdateCoinItemTitle(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104005].mMessage);
        // Runs after either branch and rewrites the prompt from the text object's stored message
        // through ReplaceBreakCode with character code 32.
        CSTextGameObject.UpdateText(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104004], CSTextGameObject.ReplaceBreakCode(mUnitEvolutionDetailSet.mUnitEvolutionDetailObject.mGameObjectInfoDic[10104004].mMessage, true, 32));//32は空白
    }

    /// <summary>
    /// パラメーター更新
    /// </summary>
    public void UpdateUnitParameter()
    {
        CSUnitDetailModalScreen unitDetailModalScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        //属性
        Dictionary<AttributeType, string> dicAtt = new Dictionary<AttributeType, string>() {
            {AttributeType.fi,GameObjectInfo.GetGameObjectInfo(12002).mFileName},
            {AttributeType.wi,GameObjectInfo.GetGameObjectInfo(12005).mFileName},
            {AttributeType.ea,GameObjectInfo.GetGameObjectInfo(12004).mFileName},
            {AttributeType.wa,GameObjectInfo.GetGameObjectInfo(12003).mFileName},
            {AttributeType.li,GameObjectInfo.GetGameObjectInfo(12006).mFileName},
            {AttributeType.da,GameObjectInfo.GetGameObjectInfo(12007).mFileName}
        };
        // The attribute icon uses the file names of objects 12002 to 12007; an attribute missing
        // from dicAtt throws KeyNotFoundException.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199005], dicAtt[unitDetailModalScreen.mUnitObject.mUnitUserInfo.mAttribute]);

        //武器
        Dictionary<WeaponType, string> dicWep = new Dictionary<WeaponType, string>() {
            {WeaponType.archery,GameObjectInfo.GetGameObjectInfo(507001).mFileName},
            {WeaponType.book,GameObjectInfo.GetGameObjectInfo(507002).mFileName},
            {WeaponType.grapple,GameObjectInfo.GetGameObjectInfo(507003).mFileName},
            {WeaponType.greatsword,GameObjectInfo.GetGameObjectInfo(507004).mFileName},
            {WeaponType.guitar,GameObjectInfo.GetGameObjectInfo(507005).mFileName},
            {WeaponType.gun,GameObjectInfo.GetGameObjectInfo(507006).mFileName},
            {WeaponType.keyboard,GameObjectInfo.GetGameObjectInfo(507007).mFileName},
            {WeaponType.lance,GameObjectInfo.GetGameObjectInfo(507008).mFileName},
            {WeaponType.microphone,GameObjectInfo.GetGameObjectInfo(507009).mFileName},
            {WeaponType.scythes,GameObjectInfo.GetGameObjectInfo(507010).mFileName},
            {WeaponType.staff,GameObjectInfo.GetGameObjectInfo(507011).mFileName},
            {WeaponType.sword,GameObjectInfo.GetGameObjectInfo(507012).mFileName},
            {WeaponType.accessories,GameObjectInfo.GetGameObjectInfo(102013).mFileName}
        };
        // A weapon type not listed in dicWep, such as all, throws KeyNotFoundException at this
        // lookup.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199013], dicWep[unitDetailModalScreen.mUnitObject.mUnitUserInfo.mWeapon]);

        //ユニットイメージ
        ImageCorrection(mGameObjectInfoDic[10199012],unitDetailModalScreen.mUnitObject.mUnitUserInfo.mUID);
        // TranslatePosition is applied to the unit image after ImageCorrection on every refresh.
        TranslatePosition(mGameObjectInfoDic[10199012],new Vector3(100,0,0));

        //レベル
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199010], unitDetailModalScreen.mUnitObject.mUnitUserInfo.mLv.ToString());

        //キャラクタ名前
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199006], unitDetailModalScreen.mUnitObject.mUnitUserInfo.mCharName);

        //ユニット名前
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199008], unitDetailModalScreen.mUnitObject.mUnitUserInfo.mUnitName);

        //ロック
        bool viewLockFlag = false;
        // Only a lock flag of exactly 1 shows the lock icon.
        if (unitDetailModalScreen.mUnitObject.mUnitUserInfo.mLockFlag == 1)
        {
            viewLockFlag = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[10199011].mGameObject, viewLockFlag);

        //ステータス表示
        unitDetailModalScreen.UpdateMaxStatusIcon(this, unitDetailModalScreen.mUnitObject);
    }

    /// <summary>
    /// 閉じるボタンタップアクション
    /// </summary>
    public void CloseButonTapActiton(GameObject gameObject)
    {
        // Returns to the unit detail modal; the evolution callback ends here as well, through
        // CancelButtonTapAction.
        CSTransit.ViewUnitDetailModalScreen(TransitionID.unitDetail);
    }
}
