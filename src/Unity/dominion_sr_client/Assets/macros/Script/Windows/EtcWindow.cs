/*
 * A menu hub. Each button opens one sub window, points that window's NextWindow back here, and
 * hides both this window and the home panel. Before opening, it asks the home page pool, when one
 * exists, to load its other page. The title button asks for confirmation first, and the back
 * button shows the home panel again.
 */
using UnityEngine;
/// <summary>
/// @brief その他ウインドウクラス
/// </summary>
public class EtcWindow : SubWindow {

	/// <summary> ホームページロード </summary>
	public void OnClickUserInfoButton()
	{
		// Every opener below keeps the same order: load the page if the pool exists, set
		// NextWindow, show the target, then hide this window and the home panel. New menu entries
		// should follow the same steps.
		HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
		if(pagePool != null) { pagePool.LoadOtherPage(); }
		UserInfoWindow window = Window.FindWindow<UserInfoWindow>();
		window.NextWindow = this;
		window.Show ();
		Hide ();
		Panel.FindPanel<HomePanel>().Hide();
	}
    
    public void OnClickInputIDButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        InputIDWindow window = Window.FindWindow<InputIDWindow>();
        window.NextWindow = this;
        window.Show ();
        Hide ();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    public void OnClickAlbumButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        AlbumWindow window = Window.FindWindow<AlbumWindow>();
        window.NextWindow = this;
        window.Show ();
        Hide ();
        Panel.FindPanel<HomePanel>().Hide();                
    }
    
    public void OnClickSoundButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        SoundWindow window = Window.FindWindow<SoundWindow>();
        window.NextWindow = this;
        window.Show ();
        Hide ();
        Panel.FindPanel<HomePanel>().Hide();
    }

    public void OnClickHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        HelpWindow window = Window.FindWindow<HelpWindow>();
        window.NextWindow = this;
        window.Show ();
        Hide ();
        Panel.FindPanel<HomePanel>().Hide();
    }

    public void OnClickChangeTerminalButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if (pagePool != null) { pagePool.LoadOtherPage(); }
        ChangeTerminalWindow window = Window.FindWindow<ChangeTerminalWindow>();
        window.NextWindow = this;
        window.Show ();
        Hide ();
        Panel.FindPanel<HomePanel>().Hide();
    }

    public void OnClickCacheClearButton()
    {
        Debug.Log("キャッシュクリアボタンタッチ");
    }

    public void OnClickTitleButton()
    {
        // The dialog receives this window and the handler's name as a string, so ReturnToTitle
        // must keep exactly that name.
        HomeDialogWindow.Show(
            string.Empty,
            "タイトル画面に戻りますか",
            HomeDialogWindow.Buttons.YesNo,
            this, "ReturnToTitle"
        );
    }

    // 確認ウインドウ制御
    private void ReturnToTitle(HomeDialogWindow.Result result)
    {
        // Only a Yes result changes scene; any other result does nothing here.
        if (result == HomeDialogWindow.Result.Yes)
        {
            SceneManager.Instance.ChangeScene<TitleScene>(null, true);
        }
    }
    
    /// <summary> 戻るボタンで前のウインドウを表示する </summary>
	public void OnClickBackButton()
	{
        // Shows the home panel again, which the openers above hide.
        Panel.FindPanel<HomePanel>().Show();
		Hide ();
	}
}
