/*
 * Holds the main header's speaker buttons 10005 and 10006 and keeps exactly one of them active:
 * 10005 while the saved USR_SOUND value is above zero, otherwise 10006.
 */
using UnityEngine;

/// <summary>
/// システムメインヘッダーオブジェクトクラス
/// </summary>
public class CSSystemMainHeaderObject : CSObject
{
    /// <summary>
    /// システムメインヘッダーオブジェクトのインスタンスを初期化する
    /// </summary>
    public CSSystemMainHeaderObject() :
        base(CSBaseParam.mGameObjectIDDic[TransitionID.systemMainHeader])
    {
        //スピーカーボタンタップアクションの設定
        mGameObjectInfoDic[10005].
          mTapAction = SoundButonTapAction;
        // Both buttons share one handler, so tapping either has the same effect.
        mGameObjectInfoDic[10006].
          mTapAction = SoundButonTapAction;
    }

    /// <summary>
    /// システムメインヘッダーオブジェクトのパラメータを更新する
    /// </summary>
    public void UpdateParameter()
    {
        bool flag = true;
        // float.Parse throws on a non-numeric setting. Zero or below counts as off; for example,
        // "0.5" keeps flag true.
        if (float.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND]) <= 0)
        {
            flag = false;
        }

        CSGameObject.SetActive(mGameObjectInfoDic[10005].mGameObject, flag);
        CSGameObject.SetActive(mGameObjectInfoDic[10006].mGameObject, !flag);
    }


    public void SoundButonTapAction(GameObject gameObject)
    {
        bool flag = true;
        //サウンドボリュームの更新
        CSSound.UpdateVolume();
        // The setting is read after UpdateVolume, so the icons follow the value as it stands after
        // that call.
        if (float.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_SOUND]) <= 0)
        {
            flag = false;
        }

        CSGameObject.SetActive(mGameObjectInfoDic[10005].mGameObject, flag);
        CSGameObject.SetActive(mGameObjectInfoDic[10006].mGameObject, !flag);
    }
}
