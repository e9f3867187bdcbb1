/*
 * Abstract base for main scenes; its Show and OnHided overrides only call Scene's versions.
 */
using UnityEngine;

/// <summary>
/// メインシーン.
/// </summary>
public abstract class MainScene : Scene
{
    protected MainScene()
    {
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 非表示になった.
    /// </summary>
    protected override void OnHided()
    {
        base.OnHided();
    }
}
