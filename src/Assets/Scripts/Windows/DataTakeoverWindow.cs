/*
 * Data takeover screen that downloads play data with an entered code and adopts it on this device.
 * The downloaded data keeps this device's own user ID and password, and the downloaded account's
 * credentials are used to tell the server the change is complete. Afterward the play data is
 * uploaded and the status rechecked, and the game restarts at scene 0 whether the takeover
 * succeeded or the server rejected the code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DataTakeoverWindow : Window
{
    [SerializeField]
    private UIInput m_CodeInput;
    [SerializeField]
    private UIButton m_SendButton;
    [SerializeField]
    private UIButton m_CloseButton;

    /// <summary>
    /// Clears any previous code and re-enables input and both buttons each time the window opens.
    /// </summary>
    public override void Show()
    {
        base.Show();
        m_CodeInput.label.text = string.Empty;
        m_CodeInput.value = string.Empty;
        m_CodeInput.enabled = true;
        m_CloseButton.enabled = true;
        m_SendButton.enabled = true;
    }

    public void OnClickSendButton()
    {
        StartCoroutine(SendCodeCoroutine());
    }

    private IEnumerator SendCodeCoroutine()
    {
        LoadingWindow.Show("通信しています...");
        // These are this device's credentials, captured before loading overwrites them.
        string uid = App.Instance.PlayData.Info.UserID;
        string pw = App.Instance.PlayData.Info.UserPW;
        yield return StartCoroutine(NetworkProcessor.Instance.LoadPlayDataCoroutine(m_CodeInput.value));
        App.Instance.LoadPlayData();
        // If the downloaded data has no ID or password, the window stays open so the code can be
        // re-entered.
        if (string.IsNullOrEmpty(App.Instance.PlayData.Info.UserID) || string.IsNullOrEmpty(App.Instance.PlayData.Info.UserPW))
        {
            MessageBoxWindow.Show("機種変更に失敗しました。\n機種変更コードを確認し\n再度お試しください", MessageBoxWindow.Buttons.OK, null, string.Empty);
            LoadingWindow.Hide();
            yield break;
        }
        // The downloaded account's credentials are kept for the completion request, while the
        // saved data gets this device's credentials back.
        string uids = App.Instance.PlayData.Info.UserID;
        string pws = App.Instance.PlayData.Info.UserPW;
        App.Instance.PlayData.Info.UserID = uid;
        App.Instance.PlayData.Info.UserPW = pw;
        App.Instance.SavePlayData();
        if (NetworkProcessor.Instance.LoadPlayDataResult.status == 0)
        {
            yield return StartCoroutine(NetworkProcessor.Instance.CompleteChangeTerminalCoroutine(uids, pws));
            if (NetworkProcessor.Instance.CompleteChangeTerminalResult.status != 0)
            {
                MessageBoxWindow.Show("サーバーとの通信に失敗しました。", MessageBoxWindow.Buttons.OK, null, string.Empty);
                while (MessageBoxWindow.ActiveSelf)
                {
                    yield return null;
                }
                LoadingWindow.Hide();
                Hide();
                yield break;
            }
            yield return StartCoroutine(NetworkProcessor.Instance.SendPlayDataCoroutine());
            yield return StartCoroutine(NetworkProcessor.Instance.GetUserStatusCoroutine());
            // Only an active status of 1 triggers an extra save of play data to the save
            // directory.
            if (NetworkProcessor.Instance.UserActiveStatusResult.activeStatus == 1)
            {
                yield return StartCoroutine(NetworkProcessor.Instance.SavePlayDataCoroutine(App.Instance.SAVEDATA_DIRECTORYNAME, false));
            }
            MessageBoxWindow.Show("機種変更が完了しました。", MessageBoxWindow.Buttons.OK, null, string.Empty);
            while (MessageBoxWindow.ActiveSelf)
            {
                yield return null;
            }
        }
        else
        {
            MessageBoxWindow.Show("機種変更に失敗しました。\n機種変更コードを確認し\n再度お試しください", MessageBoxWindow.Buttons.OK, null, string.Empty);
            while (MessageBoxWindow.ActiveSelf)
            {
                yield return null;
            }
        }
        LoadingWindow.Hide();
        Hide();
        // Reached on success and on a rejected code alike, so both paths restart the game from
        // scene 0.
        Application.LoadLevel(0);
    }
}
