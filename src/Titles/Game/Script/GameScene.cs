using UnityEngine;

/// <summary>
/// ゲーム.
/// </summary>
public abstract class GameScene : Scene
{
    /// <summary>
    /// Protected so that only subclasses can construct it.
    /// </summary>
    protected GameScene()
    {
    }
}
