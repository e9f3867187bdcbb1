using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パネル（画面に常駐するUI）
/// </summary>
public abstract class Panel : MonoBehaviour
{
    /// <summary>
    /// 実態
    /// </summary>
    private static List<Panel> s_Panels = new List<Panel>();

    /// <summary>
    /// パネルを検索します
    /// </summary>
    /// <typeparam name="T">検索対象の型</typeparam>
    public static T FindPanel<T>() where T : Panel
    {
        return s_Panels.Find(p => p is T) as T;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual void Awake()
    {
        s_Panels.Add(this);
    }

    private void OnDestroy()
    {
        s_Panels.Remove(this);
    }

    /// <summary>
    /// 表示
    /// </summary>
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
