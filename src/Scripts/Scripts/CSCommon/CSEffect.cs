/*
 * Base for effect objects. Each effect gets a single generated root game object named after it,
 * and effects are registered in the static mEffectDic under their EffectID. CreateEffectListDic is
 * a coroutine that resets the dictionary, shows a loading text and builds the battle effects,
 * yielding a frame between steps; mEffectDic stays unset until it runs. Subclasses supply View,
 * while SetActive changes only the root and SetActiveAll changes the root along with its
 * hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effectの親クラス
/// </summary>
public abstract class CSEffect : CSObject
{
    /// <summary>
    /// Effect情報Dicを取得または設定します。
    /// </summary>
    /// <value>Effect情報Dic</value>
    public static Dictionary<EffectID, CSEffect> mEffectDic { get; set; }

    /// <summary>
    /// 単体GameObject情報を取得または設定します。
    /// </summary>
    /// <value>単体GameObject情報</value>
    public GameObjectInfo mGameObjectInfo { get; set; }

    /// <summary>
    /// 表示/非表示を更新します。
    /// </summary>
    public abstract void View(bool viewFlag);

    /// <summary>
    /// Effect情報Dicを初期化する
    /// </summary>
    public static IEnumerator CreateEffectListDic()
    {
        string point = string.Empty;
        
        // Replaces any previous dictionary, so calling this again discards effects registered
        // earlier.
        mEffectDic = new Dictionary<EffectID, CSEffect>();

        CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, "Loading" + point);
        yield return null;
        point += ".";

#region Effectの作成
        mEffectDic[EffectID.battleEffects] = new CSBattleEffects();
        yield return null;
#endregion
    }

    /// <summary>
    /// <see cref="CSEffect"/>クラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="effectGameObjectIDList">Effect単体GameObjectIDリスト</param>
    /// <param name="objectName">名前</param>
    public CSEffect(List<int> effectGameObjectIDList, string objectName) : base(effectGameObjectIDList)
    {
        // The root info uses a null action for each of the four callbacks, a placeholder texture
        // name and the default parent size as its width and height.
        mGameObjectInfo = new GameObjectInfo(GameObjectInfo.NullAction, GameObjectInfo.NullAction, GameObjectInfo.NullAction, GameObjectInfo.NullAction, "nullTexture", GT.general, 0.0f, 0.0f, 0.0f, mDefaultParentSize.x, mDefaultParentSize.y, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, null, TextAnchor.UpperLeft);

        mGameObjectInfo.mGameObjectID = 0;

        List<GameObjectInfo> gameObjectInfoList = new List<GameObjectInfo>();
        // The single info is wrapped in a list because InstantGameObjects takes a list;
        // mGameObject and mResponseGameObject are read right after that call.
        gameObjectInfoList.Add(mGameObjectInfo);

        CSGameObject.InstantGameObjects(gameObjectInfoList);

        // The response object is destroyed and its reference cleared, leaving only the root
        // object.
        Object.Destroy(mGameObjectInfo.mResponseGameObject);
        mGameObjectInfo.mResponseGameObject = null;

        mGameObjectInfo.mGameObject.name = objectName;
    }

    /// <summary>
    /// 表示/非表示を更新します。
    /// </summary>
    /// <param name="viewFlag">表示/非表示フラグ　true：表示 false：非表示</param>
    /// <returns>無</returns>
    public void SetActive(bool viewFlag)
    {
        // オブジェクトを設定
        mGameObjectInfo.mGameObject.SetActive(viewFlag);
    }

    /// <summary>
    /// 表示/非表示を更新します。
    /// </summary>
    /// <param name="viewFlag">表示/非表示フラグ　true：表示 false：非表示</param>
    /// <returns>無</returns>
    public void SetActiveAll(bool viewFlag)
    {
        // The root is set directly, then CSGameObject.SetActiveAll is applied to its hierarchy.
        mGameObjectInfo.mGameObject.SetActive(viewFlag);

        // 表示/非表示を更新
        CSGameObject.SetActiveAll(mGameObjectInfo.mGameObject, viewFlag);
    }
}
