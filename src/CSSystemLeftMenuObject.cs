using UnityEngine;

/// <summary>
/// システム左メニューオブジェクトクラス
/// </summary>
public class CSSystemLeftMenuObject : CSObject
{
    /// <summary>
    /// システム左メニューオブジェクトのインスタンスを初期化する
    /// </summary>
    public CSSystemLeftMenuObject() :
        base(CSBaseParam.mGameObjectIDDic[TransitionID.systemMenu2])
    {
    }
}
