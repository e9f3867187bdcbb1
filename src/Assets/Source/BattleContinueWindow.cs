using UnityEngine;

/// <summary>
/// バトルコンティニューウィンドウ
/// </summary>
public class BattleContinueWindow : Window
{
    /// <summary>
    /// 金貨足りないで表示するメッセージ
    /// </summary>
    [SerializeField]
    private UILabel m_MessageLabel;

    /// <summary>
    /// ボタンを押した結果
    /// </summary>
    private bool m_ResultYes;

    /// <summary>
    /// バトルシーン情報
    /// </summary>
    private BattleScene m_BattleScene;

    /// <summary>
    /// メッセージ
    /// </summary>
    public string MessageLabel
    {
        get
        {
            return m_MessageLabel.text;
        }

        set
        {
            m_MessageLabel.text = value;
        }
    }

    /// <summary>
    /// ボタンを押した結果を取得する。
    /// </summary>
    public bool ResultYes
    {
        get
        {
            return m_ResultYes;
        }
    }

    /// <summary>
    /// 持っているコイン情報
    /// </summary>
    /// <param name="scene">戦闘シーン情報</param>
    /// <param name="coin">保持してるコイン量</param>
    public void Setup(BattleScene scene, int coin)
    {
        // A show time of zero makes Show and Hide finish at once instead of fading and sliding.
        ShowTime = 0.0f;
        m_BattleScene = scene;

        m_MessageLabel.text = "金貨１枚を使用して\nコンティニューをしますか？\n\n金貨を " + coin + " 枚所持しています。";
    }

    /// <summary>
    /// いいえボタン押された時の処理
    /// </summary>
    public void OnClickNoButton()
    {
        // "OnRetire" is passed by name as a string, so renaming that method breaks this callback.
        MessageBoxWindow.Show("獲得した経験値やアイテムは\n失われてしまいます。\nほんとうにリタイアしますか？", MessageBoxWindow.Buttons.YesNo, gameObject, "OnRetire");
    }

    /// <summary>
    /// はいボタン押された時の処理
    /// </summary>
    public void OnClickYesButton()
    {
        OnClickCloseButton();
        // ResultYes stays false unless this button was the last one used. Read it after the window
        // has closed.
        m_ResultYes = true;
    }

    /// <summary>
    /// リタイアの確認メッセージボックスコールバック
    /// </summary>
    /// <param name="result"></param>
    private void OnRetire(MessageBoxWindow.Result result)
    {
        // Any answer other than Yes leaves this window open, so the player can still continue.
        if (result == MessageBoxWindow.Result.Yes)
        {
            OnClickCloseButton();
            m_ResultYes = false;
        }
        else if (result == MessageBoxWindow.Result.No)
        {
        }
    }
}
