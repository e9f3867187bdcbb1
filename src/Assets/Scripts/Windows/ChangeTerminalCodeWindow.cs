/*
 * Shows a device-change code and polls the server every 300 seconds to detect whether another
 * device has completed the change. When it has, local save files are deleted and scene 0 is
 * reloaded. The cancel button stops polling, checks the user's status, and sends a cancel request
 * only when the status is 2. After a failure or any other status it restarts polling. Hide stops
 * every coroutine, so no polling continues after the window closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ChangeTerminalCodeWindow : Window
{
    [SerializeField]
    private UILabel m_Label;
    [SerializeField]
    private UIButton m_CancelButton;
    string m_Hash;

    /// <summary>
    /// The hash is only displayed on the label; Show is what starts polling.
    /// </summary>
    public void Setup(string hash)
    {
        m_Label.text = string.Empty;
        m_CancelButton.enabled = true;
        m_Hash = hash;
        m_Label.text = m_Hash;
    }

    // キャンセルボタンをクリック
    public void OnClickCancelButton()
    {
        // Stopping the polling loop first keeps it from requesting user status alongside the
        // cancel sequence.
        StopAllCoroutines();
        StartCoroutine(CancelCoroutine());
    }


    // キャンセル
    private IEnumerator CancelCoroutine()
    {
        LoadingWindow.Show("通信しています...");
        m_CancelButton.enabled = false;
        yield return StartCoroutine(NetworkProcessor.Instance.GetUserStatusCoroutine());
        // A nonzero status counts as a failed request: the button is re-enabled and polling
        // resumes, so the player can try again.
        if (NetworkProcessor.Instance.UserActiveStatusResult.status != 0)
        {
            MessageBoxWindow.Show("サーバーとの通信に失敗しました。", MessageBoxWindow.Buttons.OK, null, string.Empty);
            LoadingWindow.Hide();
            m_CancelButton.enabled = true;
            StartCoroutine(CheckChangeTerminalCoroutine());
            yield break;
        }

        // Status 2 is the only value that sends the cancel request; after the player dismisses the
        // confirmation, the window hides.
        if (NetworkProcessor.Instance.UserActiveStatusResult.activeStatus == 2)
        {
            yield return StartCoroutine(NetworkProcessor.Instance.CancelChangeTerminalCoroutine());
            if (NetworkProcessor.Instance.UserActiveStatusResult.status != 0)
            {
                MessageBoxWindow.Show("サーバーとの通信に失敗しました。", MessageBoxWindow.Buttons.OK, null, string.Empty);
                LoadingWindow.Hide();
                m_CancelButton.enabled = true;
                StartCoroutine(CheckChangeTerminalCoroutine());
                yield break;
            }
            MessageBoxWindow.Show("機種変更をキャンセルしました", MessageBoxWindow.Buttons.OK, null, string.Empty);
            while (MessageBoxWindow.ActiveSelf)
            {
                yield return null;
            }
            Hide();
        }
        else if (NetworkProcessor.Instance.UserActiveStatusResult.activeStatus > 2)
        {
            // Save files are deleted before the message appears, so local data is already gone
            // when the player sees it.
            ResetPlayData();
            MessageBoxWindow.Show("別の端末で機種変更されました。\nデータを初期化します", MessageBoxWindow.Buttons.OK, null, string.Empty);
            while (MessageBoxWindow.ActiveSelf)
            {
                yield return null;
            }
            LoadingWindow.Hide();
            Application.LoadLevel(0);
        }
        else
        {
            // For any status below 2, nothing is changed and polling simply resumes.
            m_CancelButton.enabled = true;
            StartCoroutine(CheckChangeTerminalCoroutine());
        }
        LoadingWindow.Hide();
    }

    public override void Show()
    {
        base.Show();
        m_CancelButton.enabled = true;
        // Polling starts right away, because the coroutine's first step is a status request and
        // the 300-second wait comes after it.
        StartCoroutine(CheckChangeTerminalCoroutine());
    }

    public override void Hide()
    {
        m_CancelButton.enabled = false;
        StopAllCoroutines();
        base.Hide();
    }

    /// <summary>
    /// Runs until a status above 2 is seen, then resets data and reloads scene 0; otherwise it
    /// waits 300 seconds between checks.
    /// </summary>
    private IEnumerator CheckChangeTerminalCoroutine()
    {
        while (true)
        {
            yield return StartCoroutine(NetworkProcessor.Instance.GetUserStatusCoroutine());
            if (NetworkProcessor.Instance.UserActiveStatusResult.activeStatus > 2)
            {
                ResetPlayData();
                MessageBoxWindow.Show("別の端末で機種変更されました。\nデータを初期化します", MessageBoxWindow.Buttons.OK, null, string.Empty);
                while (MessageBoxWindow.ActiveSelf)
                {
                    yield return null;
                }
                LoadingWindow.Hide();
                Application.LoadLevel(0);
                break;
            }
            yield return new WaitForSeconds(300f);
        }
    }

    private void ResetPlayData()
    {
        // Only .txt files at the top level of the save directory are considered.
        var files = System.IO.Directory.GetFiles(App.Instance.SAVEDATA_DIRECTORYNAME, "*.txt", System.IO.SearchOption.TopDirectoryOnly);
        var ignoreFiles = new[] { "assetbundles.txt", "assetversion.txt" };
        for (int i = 0; i < files.Length; i++)
        {
            int j = 0;
            for (; j < ignoreFiles.Length; j++)
            {
                if (files[i].EndsWith(ignoreFiles[j]))
                {
                    break;
                }
            }
            // The inner loop stops early only on a match, so j below the array length means the
            // name ends with one of the kept names and the file is skipped; this suffix test also
            // keeps any file whose name merely ends with one of them.
            if (j != ignoreFiles.Length)
            {
                continue;
            }
            System.IO.File.Delete(files[i]);
        }
    }
}
