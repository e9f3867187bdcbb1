/*
 * A single home screen dialog, reached through static methods, that shows a title, a centred or
 * left-aligned message, an optional item icon, and either an OK button or Yes/No buttons. When the
 * dialog has finished hiding, OnHided sends the chosen Result to the target method given to Show.
 * It then runs, once, any action set by SetHideAfterMethod.
 */
using UnityEngine;

/// <summary>
/// ホーム画面のダイアログ（ボタンが押されると、対象のメソッドに結果を渡す）
/// </summary>
public class HomeDialogWindow : Window
{
    public enum Buttons
    {
        OK,
        YesNo,
    }

    public enum Result
    {
        Yes,
        No,
    }

    private static HomeDialogWindow s_Instance;

    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_MessageLabel;
    [SerializeField] private UILabel m_LeftMessageLabel;    // 左寄せのメッセージ
    [SerializeField] private UISprite m_IconSprite;
    [SerializeField] private GameObject m_OKButton;
    [SerializeField] private GameObject m_YesButton;
    [SerializeField] private GameObject m_NoButton;

    private MonoBehaviour m_Target;
    private string m_Method;
    private Result m_Result;
    private System.Action m_HideAfterMethod;

    protected override void Awake()
    {
        s_Instance = this;
        base.Awake();
    }

    public static void Show(string title, string message, Buttons buttons, MonoBehaviour target = null, string method = null)
    {
        // The static methods use s_Instance, so they work only after this window's Awake has run.
        s_Instance._Show(title, message, s_Instance.m_MessageLabel, 0, buttons, target, method);
    }

    public static void ShowLeft(string title, string message, Buttons buttons)
    {
        // ShowLeft and ShowIconDialog pass a null target, which clears any callback left by an
        // earlier Show.
        s_Instance._Show(title, message, s_Instance.m_LeftMessageLabel, 0, buttons, null, null);
    }

    public static void ShowIconDialog(string title, uint itemId, string message, Buttons buttons)
    {
        s_Instance._Show(title, message, s_Instance.m_MessageLabel, itemId, buttons, null, null);
    }

    /// <summary>
    /// 閉じた後に一度だけ呼ぶメソッドを設定する
    /// </summary>
    public static void SetHideAfterMethod(System.Action method)
    {
        s_Instance.m_HideAfterMethod = method;
    }

    protected void _Show(string title, string message, UILabel messageLabel, uint itemId, Buttons buttons, MonoBehaviour target, string method)
    {
        m_TitleLabel.text = title;
        // Exactly one of the two message labels is visible: whichever one was passed in.
        m_MessageLabel.gameObject.SetActive(messageLabel == m_MessageLabel);
        m_LeftMessageLabel.gameObject.SetActive(messageLabel == m_LeftMessageLabel);
        messageLabel.text = message;
        // An itemId of 0 hides the icon. The sprite name is still set, but it cannot be seen.
        m_IconSprite.gameObject.SetActive(itemId != 0);
        m_IconSprite.spriteName = "item_" + itemId;
        m_OKButton.SetActive(buttons == Buttons.OK);
        m_YesButton.SetActive(buttons == Buttons.YesNo);
        m_NoButton.SetActive(buttons == Buttons.YesNo);
        m_Target = target;
        m_Method = method;
        base.Show();
    }

    public void OnClickOKButton()
    {
        // OK reports Result.Yes, the same as the Yes button.
        m_Result = Result.Yes;
        Hide();
    }

    public void OnClickYesButton()
    {
        m_Result = Result.Yes;
        Hide();
    }

    public void OnClickNoButton()
    {
        m_Result = Result.No;
        Hide();
    }

    protected override void OnHided()
    {
        base.OnHided();

        // The result goes to the target by SendMessage, so the method named must accept a Result
        // or no parameter.
        if (m_Target != null && !string.IsNullOrEmpty(m_Method))
        {
            m_Target.SendMessage(m_Method, m_Result);
        }

        // The action is cleared before it is called, so it runs once. If it sets a new action
        // while running, that new one is kept for the next hide.
        System.Action method = m_HideAfterMethod;
        m_HideAfterMethod = null;
        if (method != null)
        {
            method();
        }
    }
}
