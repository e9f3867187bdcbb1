/*
 * Builds the unit treatment detail popup from the shared detail layout and places it at a given
 * position, hidden. View(true) fills it from the unit currently held by the unit detail modal, so
 * that modal must already hold mUnitObject. The close button reopens the unit detail modal through
 * CSTransit. If this popup was opened the same way, that call also hides it as the current modal.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitTreatmentDetailModalScreen : CSModalScreen
{
    //ユニット治療詳細セットオブジェクト
    public CSUnitTreatmentDetailSet mUnitTreatmentDetailSet
    {
        get;
        set;
    }


    //コンストラクタ
    public CSUnitTreatmentDetailModalScreen(Vector3 position)
    :base
    (
        gameObjectIDList: CSBaseParam.mGameObjectIDDic[TransitionID.detail],
        modalScreenName: "UnitTreatmentDetailModalScreen"
    )
    {
        //ユニット治療詳細セットの生成
        mUnitTreatmentDetailSet = new CSUnitTreatmentDetailSet(CSUnitTreatmentDetailSet.mUnitTreatmentDetailSetGameObjectIDList);
        // Tapping object 10199003 runs CloseButonTapActiton.
        mGameObjectInfoDic[10199003].mTapAction = CloseButonTapActiton;
        mUnitTreatmentDetailSet.CreateParentChildRelationship(mGameObjectInfo);

        //ユニット治療詳細セットの初期位置設定
        mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x, position.y, position.z);

        //全てのオブジェクトを表示
        SetActiveAll(true);

        //ポップアップを非表示
        SetActive(false);
    }


    //モーダルスクリーン全体の表示設定
    public override void View(bool viewFlag)
    {
        // Only a shown screen runs UpdateParameter, so data is read each time it opens.
        SetActive(viewFlag);

        if(viewFlag == false)
        {
            return;
        }

        UpdateParameter();
    }

    //パラメータ更新処理
    public void UpdateParameter()
    {
        //表示するユニットの取得
        var unitDetailModal = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
        // The unit comes from the unit detail modal's current object, not from a parameter.
        UnitUserInfo unitUserInfo = unitDetailModal.mUnitObject.mUnitUserInfo;

        //属性テクスチャ
        var attributeTextureIDDic = new Dictionary<AttributeType, int>
        {
            { AttributeType.fi, 12002 }, { AttributeType.wi, 12005 }, { AttributeType.ea, 12004 },
            { AttributeType.wa, 12003 }, { AttributeType.li, 12006 }, { AttributeType.da, 12007 },
        };
        // The attribute picks a layout object whose file name becomes the texture; all six
        // AttributeType values have entries.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199005], GameObjectInfo.GetGameObjectInfo(attributeTextureIDDic[unitUserInfo.mAttribute]).mFileName);

        //武器テクスチャ
        var weaponTextureIDDic = new Dictionary<WeaponType, int>
        {
            { WeaponType.archery, 507001 }, { WeaponType.book, 507002 }, { WeaponType.grapple, 507003 }, { WeaponType.greatsword, 507004 },
            { WeaponType.guitar, 507005 }, { WeaponType.gun, 507006 }, { WeaponType.keyboard, 507007 }, { WeaponType.lance, 507008 },
            { WeaponType.microphone, 507009 }, { WeaponType.scythes, 507010 }, { WeaponType.staff, 507011 }, { WeaponType.sword, 507012 },
            { WeaponType.accessories, 102013 },
        };
        // Entries cover accessories through guitar only; a unit whose weapon is all or none has no
        // entry, and the indexer throws KeyNotFoundException.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10199013], GameObjectInfo.GetGameObjectInfo(weaponTextureIDDic[unitUserInfo.mWeapon]).mFileName);

        //画像・レベル・キャラ名・ユニット名・お気に入り
        ImageCorrection(mGameObjectInfoDic[10199012], unitUserInfo.mUID);
        // The image is shifted 100 units right after ImageCorrection has been applied to it.
        TranslatePosition(mGameObjectInfoDic[10199012], new Vector3(100.0f, 0.0f, 0.0f));
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199010], unitUserInfo.mLv.ToString());
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199006], unitUserInfo.mCharName);
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10199008], unitUserInfo.mUnitName);
        // The lock mark shows only when mLockFlag is exactly 1.
        CSGameObject.SetActive(mGameObjectInfoDic[10199011].mGameObject, unitUserInfo.mLockFlag == 1);
        unitDetailModal.UpdateMaxStatusIcon(this, unitDetailModal.mUnitObject);

        //治療アイテムの所持数とボタン
        mUnitTreatmentDetailSet.mUnitTreatmentDetailObject.UpdateParameter(unitUserInfo);
    }


    //閉じるボタンタップ時の処理
    public void CloseButonTapActiton(GameObject gameObject)
    {
        //ユニット詳細ポップアップを開く
        CSTransit.ViewUnitDetailModalScreen(TransitionID.unitDetail);
    }
}
