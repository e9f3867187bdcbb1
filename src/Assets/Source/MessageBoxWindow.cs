/*
 * A single message box reached through static methods. Show sets the text, shows either the OK
 * button or the Yes/No pair, and stores an optional target object and method name. Each button
 * records a Result and hides the box. When hiding completes, OnHided sends that Result to the
 * target by method name, so the callback runs after the box has closed.
 */
using UnityEngine;

/// <summary>
/// メッセージボックス（ボタンが押されると、対象のメソッドに結果を渡す）
/// </summary>
public class MessageBoxWindow : Window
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

    private static MessageBoxWindow s_Instance;

    [SerializeField] private UILabel m_MessageLabel;
    [SerializeField] private GameObject m_OKButton;
    [SerializeField] private GameObject m_YesButton;
    [SerializeField] private GameObject m_NoButton;

    private GameObject m_Target;
    private string m_Method;
    private Result m_Result;

    /// <summary>
    /// 表示中か
    /// </summary>
    public static bool ActiveSelf
    {
        // Depends on Awake having registered the instance; before that, s_Instance is null.
        get { return s_Instance.gameObject.activeSelf; }
    }

    protected override void Awake()
    {
        s_Instance = this;
        base.Awake();
    }

    /// <summary>
    /// メッセージボックスを表示する
    /// </summary>
    /// <param name="message">メッセージ</param>
    /// <param name="buttons">ボタン</param>
    /// <param name="target">閉じたときに呼ぶメソッドを持つオブジェクト</param>
    /// <param name="method">メソッド名（引数はResult）</param>
    public static void Show(string message, Buttons buttons, GameObject target = null, string method = null)
    {
        s_Instance._Show(message, buttons, target, method);
    }

    protected void _Show(string message, Buttons buttons, GameObject target, string method)
    {
        m_MessageLabel.text = message;
        // Buttons.OK shows only OK; Buttons.YesNo shows only Yes and No.
        m_OKButton.SetActive(buttons == Buttons.OK);
        m_YesButton.SetActive(buttons == Buttons.YesNo);
        m_NoButton.SetActive(buttons == Buttons.YesNo);
        m_Target = target;
        m_Method = method;
        base.Show();
    }

    public void OnClickOKButton()
    {
        // OK is reported to the callback as Result.Yes.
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

        // The callback runs only when both a target and a non-empty method name were given.
        if (m_Target != null && !string.IsNullOrEmpty(m_Method))
        {
            // SendMessage calls the named method on every component of the target's GameObject,
            // passing the Result as its argument.
            m_Target.transform.SendMessage(m_Method, m_Result);
        }
    }
}
