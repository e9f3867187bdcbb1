/*
 * Saves the player's data to the server and, on success, returns to the title scene. The
 * change-terminal button starts a coroutine that shows a loading window and waits frame by frame
 * for the save callback. It then shows an OK message box and waits for it to close before either
 * changing scene or staying on this window.
 */
using UnityEngine;
using System.Collections;
using System;

public class ChangeTerminalWindow : SubWindow {

    protected override void Start ()
    {
        base.Start ();
    }
    public override void Show ()
    {
        base.Show ();
    }
    public void OnClickBackButton()
    {
        Window.FindWindow<EtcWindow>().Show();
        Hide ();
    }

    public void OnClickChangeTerminalButton()
    {
        StartCoroutine(NetworkProcessCoroutine());
    }

    private IEnumerator NetworkProcessCoroutine()
    {
        LoadingWindow.Show("通信しています...");
        
        Debug.Log("WebAPI.SavePlayData");
        string dir = App.Instance.SAVEDATA_DIRECTORYNAME;
        
        WebAPI.ApiPlaydataSaveResult saveResult = null;
        PlayData.PlayInfoData info = App.Instance.PlayData.Info;
        // The callback sets this whether or not the save succeeded. Only a status of 0 also stores
        // saveResult.
        bool apiFinish = false;
        
        while(!apiFinish)
        {
            WebAPI.SavePlayData(info.UserID, info.UserPW, true, dir, (result) => {
                if (result.status == 0)
                {
                    saveResult = result;
                }
                apiFinish = true;
            });
            
            // Yields one frame at a time until the callback has run.
            while(!apiFinish) {
                yield return null;
            }
        }
        
        LoadingWindow.Hide();
        
        // saveResult stays null for every nonzero status, so every failure takes the message-only
        // branch and leaves this window open.
        if (saveResult != null)
        {
            // 引き継ぎ完了メッセージ
            MessageBoxWindow.Show(
                "サーバーへの保存が完了しました。\nタイトル画面に戻ります。",
                MessageBoxWindow.Buttons.OK, null, String.Empty);
            // The scene change waits until the message box has closed.
            while (MessageBoxWindow.ActiveSelf) {
                yield return null;
            }
            SceneManager.Instance.ChangeScene<TitleScene>(null, false);
        }
        else
        {
            // サーバ保存失敗
            MessageBoxWindow.Show(
                "サーバーへの通信が失敗しました。\n電波の良いところで再度お試しください。",
                MessageBoxWindow.Buttons.OK, null, String.Empty);
            while (MessageBoxWindow.ActiveSelf) {
                yield return null;
            }
        }
    }
}
