/*
 * Shows the result of an expedition. Object 105060 holds the title text, and only one of objects
 * 105058 and 105059 is shown, depending on the stored flag. UpdateExpeditionCompleteEffectsInfo
 * always stores the flag. For a non-empty title it also updates the text, switches the two objects
 * and plays the great-success or failure sound; with an empty title it stops after storing the
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 遠征演出クラス
/// </summary>
public class CSExpeditionCompleteEffects : CSObject
{
    /// <summary>
    /// 遠征演出GameObjectIDリスト
    /// </summary>
    public static List<int> mExpeditionCompleteEffectsGameObjectIDList;

    /// <summary>
    /// 大成功、失敗フラグを取得または設定します。
    /// </summary>
    /// <value>大成功、失敗フラグ</value>
    public bool mExpeditionCompleteEffects { get; set; }

    /// <summary>
    /// <see cref="CSExpeditionCompleteEffects"/>クラスの新しいインスタンスを初期化
    /// 静的メンバー初期化
    /// </summary>
    static CSExpeditionCompleteEffects() 
    {
        // The ID list given to the constructor must include these three IDs, because the methods
        // below index mGameObjectInfoDic by them.
        mExpeditionCompleteEffectsGameObjectIDList = new List<int>
        {
            105058, 105059, 105060,
        };
    }
    
    /// <summary>
    /// <see cref="CSExpeditionCompleteEffects"/>クラスの新しいインスタンスを初期化
    /// </summary>
    /// <param name="gameObjectIDList">GameObjectIDリスト</param>
    public CSExpeditionCompleteEffects(List<int> gameObjectIDList) : base(gameObjectIDList)
    {
        
    }

    /// <summary>
    /// 遠征達成演出情報更新
    /// </summary>
    /// <param name="expeditionCompleteEffects">遠征達成したかどうか</param>
    /// <param name="title">遠征名</param>
    public void UpdateExpeditionCompleteEffectsInfo(bool expeditionCompleteEffects, string title)
    {
        mExpeditionCompleteEffects = expeditionCompleteEffects;

        // 遠征中のエフェクトは引数のtitleがstring.Emptyであるので処理しない
        if(title == string.Empty)
        {
            return;
        }

        UpdateExpeditionCompleteTitle(title);
        UpdateExpeditionCompleteEffects();
    }

    /// <summary>
    /// 演出表示テキスト更新
    /// </summary>
    public void UpdateExpeditionCompleteTitle(string title)
    {
        // 3行以上の場合は切りたい
        if(title != null && title.Length > 21)
        {
            // Titles longer than 21 characters become their first 20 characters plus "..."; e.g. a
            // title of 25 characters becomes 23, while a title of exactly 21 is kept whole.
            title = title.Substring(0, 20) + "...";
        }

        // A null title passes the length check and is handed to the text update as it is.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105060], title);
    }

    /// <summary>
    /// 演出更新
    /// </summary>
    public void UpdateExpeditionCompleteEffects()
    {
        bool expeditionCompleteEffects = mExpeditionCompleteEffects;

        CSGameObject.SetActive(mGameObjectInfoDic[105058].mGameObject, expeditionCompleteEffects);
        // The two objects always take opposite states: true shows only 105058 and false shows only
        // 105059.
        CSGameObject.SetActive(mGameObjectInfoDic[105059].mGameObject, !expeditionCompleteEffects);
        
        // 演出音
        if(expeditionCompleteEffects)
        {
            CSSound.GreatSuccessSEPlay();
        }
        else
        {
            CSSound.FailureSEPlay();
        }
    }
}
