using UnityEngine;

/// <summary>
/// ウィンドウ
/// </summary>
public abstract class SubWindow : Window
{
    /// <summary>
    /// Update処理前に呼び出される処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // A zero offset makes sub windows fade in place without sliding.
        ShowOffset = Vector3.zero;
    }
}
