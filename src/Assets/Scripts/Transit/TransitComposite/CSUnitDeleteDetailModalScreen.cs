/*
 * Confirmation popup for deleting the unit currently open in the unit detail modal. View(true)
 * reads that unit from the unitDetail modal and redraws its icons, texts and lock marker. It
 * parses the unit's mEevolveCoin string into six coin counts at 10 percent and feeds them to the
 * nested CSCoinItem. The title and confirmation message come from fixed objects in
 * CSUnitDeleteDetailObject. The close button, and the cancel button in the detail object, both
 * reopen the unit detail modal.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitDeleteDetailModalScreen : CSModalScreen
{
    //ユニット削除詳細セットオブジェクト
    public CSUnitDeleteDetailSet mUnitDeleteDetailSet
    {
        get;
        set;
    }


    //コンストラクタ
    public CSUnitDeleteDetailModalScreen(Vector3 position)
    :base
    (
        gameObjectIDList: CSBaseParam.mGameObjectIDDic[TransitionID.detail],
        modalScreenName: "UnitDeleteDetailModalScreen"
    )
    {
        //ユニット削除詳細セットの生成
        mUnitDeleteDetailSet = new CSUnitDeleteDetailSet(CSUnitDeleteDetailSet.mUnitDeleteDetailSetGameObjectIDList);
        // The close button 10199003 goes back to the unit detail modal rather than just hiding
        // this popup.
        mGameObjectInfoDic[10199003].mTapAction = CloseButonTapActiton;
        // Parenting happens after the detail set has fully built and placed its own children.
        mUnitDeleteDetailSet.CreateParentChildRelationship(mGameObjectInfo);


        //ユニット削除詳細セットの初期位置設定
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
            // Nothing is read while hidden, so the unitDetail modal's mUnitObject only needs to be
            // set when View(true) is called.
            return;
        }

        //パラメータ更新処理の呼び出し
        UpdateParameter();
    }

    //パラメータ更新処理
    public void UpdateParameter()
    {
        //表示するユニットの取得
        var unitDetailModal = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        //ユニットのパラメータ更新
        UpdateUnitParameter();
        // Counts are built fresh on every view, one ItemUserInfo per colon-separated field.
        var itemUserInfoList = new List<ItemUserInfo>();

        //ユニット削除で獲得するコイン情報取得
        string[] list = unitDetailModal.mUnitObject.mUnitUserInfo.mEevolveCoin.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
        // Spaces and carriage returns are stripped before splitting on ':'. The update below reads
        // indexes 0 to 5, so the string needs at least six fields, and a non-numeric field makes
        // int.Parse throw.
        for(int i = 0; i < list.Length; i++)
        {
            itemUserInfoList.Add(new ItemUserInfo());
            // Each count is 10 percent with the fraction dropped by the int cast: "100:25:0:0:0:0"
            // becomes 10, 2, 0, 0, 0, 0. EnterButtonTapActionCallback grants the same rounded
            // amounts.
            itemUserInfoList[i].mPossessions = (int)((int.Parse(list[i])) * 0.1f);
        }

        //獲得するコインの枚数の更新
        mUnitDeleteDetailSet.mCoinItemSet.mCoinItemContainer.mCoinItemObject.UpdateCoinItemUserInfo(itemUserInfoList, null);

        //タイトルを更新(ユニット削除に関するタイトル文字列を表示)
         mUnitDeleteDetailSet.mCoinItemSet.mCoinItemContainer.mCoinItemObject.UpdateCoinItemTitle(mUnitDeleteDetailSet.mUnitDeleteDetailObject.mGameObjectInfoDic[10107005].mMessage);
        //ユニット削除確認テキスト更新
        CSTextGameObject.UpdateText
        (
            gameObjectInfo: mUnitDeleteDetailSet.mUnitDeleteDetailObject.mGameObjectInfoDic[10107004],
            text: CSTextGameObject.ReplaceBreakCode
                (
                    mUnitDeleteDetailSet.mUnitDeleteDetailObject.mGameObjectInfoDic[10107004].mMessage,
                    breakFlag: true,
                    changeTextLength:32
                )
        );

    }

    //ユニットのパラメータ更新
    public void UpdateUnitParameter()
    {
        //表示するユニットの取得
        var unitDetailModal = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];

        //属性テクスチャ名設定
        var attributeTextureNameDic = new Dictionary<AttributeType, string>
        {
            { AttributeType.fi, GameObjectInfo.GetGameObjectInfo(12002).mFileName },
            { AttributeType.wi, GameObjectInfo.GetGameObjectInfo(12005).mFileName },
            { AttributeType.ea, GameObjectInfo.GetGameObjectInfo(12004).mFileName },
            { AttributeType.wa, GameObjectInfo.GetGameObjectInfo(12003).mFileName },
            { AttributeType.li, GameObjectInfo.GetGameObjectInfo(12006).mFileName },
            { AttributeType.da, GameObjectInfo.GetGameObjectInfo(12007).mFileName },
        };
        // The unit's attribute must be one of the six keys, or the lookup throws
        // KeyNotFoundException. The file names come from fixed object IDs.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199005], attributeTextureNameDic[unitDetailModal.mUnitObject.mUnitUserInfo.mAttribute]);

        //武器テクスチャ名設定
        var weaponTextureNameDic = new Dictionary<WeaponType, string>
        {
            { WeaponType.archery, GameObjectInfo.GetGameObjectInfo(507001).mFileName },
            { WeaponType.book, GameObjectInfo.GetGameObjectInfo(507002).mFileName },
            { WeaponType.grapple, GameObjectInfo.GetGameObjectInfo(507003).mFileName },
            { WeaponType.greatsword, GameObjectInfo.GetGameObjectInfo(507004).mFileName },
            { WeaponType.guitar, GameObjectInfo.GetGameObjectInfo(507005).mFileName },
            { WeaponType.gun, GameObjectInfo.GetGameObjectInfo(507006).mFileName },
            { WeaponType.keyboard, GameObjectInfo.GetGameObjectInfo(507007).mFileName },
            { WeaponType.lance, GameObjectInfo.GetGameObjectInfo(507008).mFileName },
            { WeaponType.microphone, GameObjectInfo.GetGameObjectInfo(507009).mFileName },
            { WeaponType.scythes, GameObjectInfo.GetGameObjectInfo(507010).mFileName },
            { WeaponType.staff, GameObjectInfo.GetGameObjectInfo(507011).mFileName },
            { WeaponType.sword, GameObjectInfo.GetGameObjectInfo(507012).mFileName },
            { WeaponType.accessories, GameObjectInfo.GetGameObjectInfo(102013).mFileName },
        };
        // Every weapon type the unit can have must appear in this map.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199013], weaponTextureNameDic[unitDetailModal.mUnitObject.mUnitUserInfo.mWeapon]);

        //画像テクスチャ更新
        ImageCorrection(mGameObjectInfoDic[10199012], unitDetailModal.mUnitObject.mUnitUserInfo.mUID);
        // After ImageCorrection the image object is passed a fixed vector of (100,0,0).
        TranslatePosition(mGameObjectInfoDic[10199012], new Vector3(100.0f, 0.0f, 0.0f));

        //レベルテキスト更新
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199010], unitDetailModal.mUnitObject.mUnitUserInfo.mLv.ToString());

        //キャラ名テキスト更新
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199006], unitDetailModal.mUnitObject.mUnitUserInfo.mCharName);

        //ユニット名テキスト更新
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199008], unitDetailModal.mUnitObject.mUnitUserInfo.mUnitName);

        //ユニットお気に入り
        var mLockFlag = false;
        // Only a value of exactly 1 shows the lock marker. Any other value hides it.
        if(unitDetailModal.mUnitObject.mUnitUserInfo.mLockFlag == 1)
        {
            mLockFlag = true;
        }
        CSGameObject.SetActive
        (
            gameObject: mGameObjectInfoDic[10199011].mGameObject,
            active: mLockFlag
        );

        // This screen is passed in, so the max status icon is drawn on this popup's objects.
        unitDetailModal.UpdateMaxStatusIcon(this, unitDetailModal.mUnitObject);
    }


    //////////////////////////////////
    // ボタンタップ時の処理
    //////////////////////////////////
    //閉じるボタンタップ時の処理
    public void CloseButonTapActiton(GameObject gameObject)
    {
        //ユニット詳細ポップアップを開く
        CSTransit.ViewUnitDetailModalScreen(TransitionID.unitDetail);
    }


}
