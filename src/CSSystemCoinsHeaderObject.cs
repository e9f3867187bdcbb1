using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// システムコインヘッダーオブジェクトクラス
/// </summary>
public class CSSystemCoinsHeaderObject : CSObject
{
    /// <summary>
    /// システムコインヘッダーオブジェクトのインスタンスを初期化する
    /// </summary>
    public CSSystemCoinsHeaderObject() :
        base(CSBaseParam.mGameObjectIDDic[TransitionID.systemCoinHeader])
    {
    }

    /// <summary>
    /// システムコインヘッダーオブジェクトのパラメータを更新する
    /// </summary>
    public void UpdateParameter()
    {
        //UI アイテムのプレイヤー定義ID配列
        Dictionary<int, int> playerItemDefineUIIDDic =
            new Dictionary<int, int>()
            {
                //カタpt
                {12009,111},
                //課金ptd
                {12012,112},
                //無課金pt
                {12011,113},
                //阿頼耶識
                {12010,114},
                //星2ガシャチケット
                {12013,115},
                //星3ガシャチケット
                {12014,116},
                //所持部隊の上限数
                {12015,101},
            };

        //アイテムユーザー情報
        ItemUserInfo itemUserInfo = new ItemUserInfo();

        //UI アイテムのテキストの更新
        foreach (KeyValuePair<int, int> keyValue in playerItemDefineUIIDDic)
        {
            //UI アイテムのテキストの更新
            CSTextGameObject.UpdateText(
                mGameObjectInfoDic[keyValue.Key],
                itemUserInfo.GetItemUserInfo(
                  CSBaseParam.mItemUserInfo,
                  keyValue.Value).mPossessions.ToString("D0"));
        }
    }
}
