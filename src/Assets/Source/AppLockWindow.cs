using UnityEngine;

/// <summary>
/// アプリロックウィンドウ。
/// </summary>
public class AppLockWindow : Window
{
    /// <summary>
    /// タイトルlabel
    /// </summary>
    [SerializeField] private UILabel m_TitleLabel;

    /// <summary>
    /// メッセージlabel
    /// </summary>
    [SerializeField] private UILabel m_MessageLabel;

    /// <summary>
    /// タイトルとメッセージを設定
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="message">メッセージ</param>
    public void Setup(string title, string message)
    {
        // Both labels must be assigned in the inspector. Setup only writes text and does not show
        // the window.
        m_TitleLabel.text = title;
        m_MessageLabel.text = message;
    }

    /// <summary>
    /// アプリ終了ボタンを押すと呼ばれる処理
    /// </summary>
    public void OnClickAppQuitButton()
    {
        // Application.Quit has no effect while running in the editor.
        Application.Quit();
    }
}
