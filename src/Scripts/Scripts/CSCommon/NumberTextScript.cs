using UnityEngine;

/// <summary>
/// ダメージポップアップ文字演出クラス
/// </summary>
/// <remarks>旧CommonScreenAnimation使う用</remarks>
public class NumberTextScript : MonoBehaviour
{
    /// <summary>
    /// 演出が終わったかどうか
    /// </summary>
    public bool IsFinish;
    
    /// <summary>
    /// 演出が終了した
    /// </summary>
    public void OnAnimationFinish()
    {
        // Set by an animation event; PopupDamageGen waits for this on every character.
        IsFinish = true;
    }
}
