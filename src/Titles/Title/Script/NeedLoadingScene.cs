/*
 * Base for scenes that must load before use. Loading hides the children, activates the scene and
 * drives a loading scene's progress from 0 to MaxPoint in 0.1 s steps, then sets IsLoaded.
 * Subclasses can override Loading.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// 必要なシーン.
/// ロード必要.
/// OnLoading : ロード処理.
/// </summary>
public abstract class NeedLoadingScene : Scene
{
    private bool m_IsLoaded;

    protected NeedLoadingScene() { }

    /// <summary>
    /// ロード済みかどうか.
    /// </summary>
    public bool IsLoaded
    {
        get
        {
            return this.m_IsLoaded;
        }

        protected set
        {
            this.m_IsLoaded = value;
        }
    }

    /// <summary>
    /// ロードが発生.
    /// </summary>
    public virtual IEnumerator Loading(LoadingScene loadingScene)
    {
        this.HideChildren();
        this.gameObject.SetActive(true);

        this.IsLoaded = false;

        loadingScene.MaxPoint = 1;
        loadingScene.Point = 0;
        loadingScene.Point = 0;
        // With MaxPoint 1, this waits one 0.1 s step before IsLoaded becomes true.
        while (loadingScene.Point < loadingScene.MaxPoint)
        {
            yield return new WaitForSeconds(0.1f);

            ++loadingScene.Point;
        }
        loadingScene.Point = loadingScene.MaxPoint;

        this.IsLoaded = true;
    }
}
