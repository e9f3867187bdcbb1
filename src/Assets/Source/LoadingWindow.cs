/*
 * Static access to one loading window: Awake registers the instance, Show sets the message and
 * displays it, and Hide closes it.
 */
using UnityEngine;

/// <summary>
/// 通信・読み込み中のウィンドウ
/// </summary>
public class LoadingWindow : Window
{
    private static LoadingWindow s_Instance;

    [SerializeField] private UILabel m_MessageLabel;

    protected override void Awake()
    {
        s_Instance = this;
        base.Awake();
    }

    public static void Show(string message)
    {
        s_Instance.m_MessageLabel.text = message;
        s_Instance.Show();
    }

    /// <summary>
    /// Inside this method a plain Hide() would bind to this static method, so the cast to Window
    /// selects the inherited instance Hide.
    /// </summary>
    public static new void Hide()
    {
        ((Window)s_Instance).Hide();
    }
}
