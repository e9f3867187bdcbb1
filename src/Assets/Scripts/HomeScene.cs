/*
 * Runs the home screen. Setup stores the scene parameter. Loading reads it to prepare play data,
 * unit icons and server presents behind the loading screen, so Setup must run before Loading. Show
 * calls Setting, which consumes the parameter and uses PrevSceneType to pick the result or list
 * window to open on return from another scene. ShowFirstDialog chains the startup dialogs through
 * close callbacks until it reaches the tutorial. The OnClick handlers load a page through
 * HomePagePool, then show a window and hide or show the home panel around it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class HomeScene : MainScene
{
	// ユニットサムネイル、もしくは3Dモデルを変更するパネルクラス.
	[SerializeField]
	private UnitCharacterPanel m_UnitCharacterPanel = null;
	// ホームボタン、ユニットボタンが配置してあるパネルクラス.
	[SerializeField]
	private HomePanel m_HomePanel = null;

	// シーン移動のパラメータ.
	private SceneParameter m_SceneParam = null;
	private bool m_SkipLoadingScene = false;
	private bool m_IsLoadError = false;

	// コンストラクタ.
	public HomeScene () : base()
	{
	}

	/// <summary>
	/// Shows the loading scene only when Scene.FindScene finds no HomeScene yet; when one already
	/// exists, this instance loads without it.
	/// </summary>
	protected override void Awake ()
	{
		if ( Scene.FindScene<HomeScene>() == null )
		{
			IsShowLoadingScene = true;
		}else{
			HomeScene homescene = Scene.FindScene<HomeScene>();	//Loadingを挟めばサーバー問い合わせも可能
			IsShowLoadingScene = false;
		}

		base.Awake();
	}

	protected override void Start ()
	{
	}

	/// <summary>
	/// Refreshes the teams every time the object is enabled, including the SetActive(true) inside
	/// Loading, which comes after LoadPlayData.
	/// </summary>
	protected override void OnEnable ()
	{
		base.OnEnable ();

		Refresh();
	}

	// パラメータをセットアップ.
	public override void Setup (SceneParameter param)
	{
		base.Setup (param);

		m_SceneParam = param;
	}

	// シーンを出現させる.
	public override void Show ()
	{
		// 表示にかかる処理.
		base.Show ();

		// シーン移動のパラメータ.
		Setting();
	}

	/// <summary>
	/// PowerUpScene fades out to white before returning here, so resetting the fade colour to black
	/// undoes that for later fades.
	/// </summary>
	protected override void OnShowed ()
	{
		// 表示が完了した際の処理.
		base.OnShowed ();
		
		// フェードの色をリセットする.
		Fade.Instance.Color = Color.black;
		
		// ヘッダーを更新する.
		Panel.FindPanel<MainHeaderPanel>().Refresh();
	}

	/// <summary>
	/// Starts the named track only when a different track, or none, is playing, so returning from a
	/// scene that leaves it running does not restart it.
	/// </summary>
	private void PlayBGM()
	{
		if(SoundManager.GetPlayBGM() != "ホームBGM")
		{
			SoundManager.PlayBGM("ホームBGM", true);
		}
	}

	/// <summary>
	/// Branches on the type of the scene that handed control back and opens that scene's follow-up
	/// UI. For example, a return from PowerUpScene reloads the unit page and shows
	/// UnitPoweUpResultWindow with the status and unit data. The PowerUp branch dereferences its
	/// cast directly, so that scene must pass a PowerUpSceneParameter. The other branches check
	/// their cast before use.
	/// </summary>
	private void Setting()
	{
		// NOTE: ここでm_SceneParamをローカル変数で確保しているのは、
		// ダイアログが複数重なった時に毎回値を消す処理が入ると
		// ツッコミどころが多くなってしまって、不具合が出そうなので。
		SceneParameter param = m_SceneParam;
		// Cleared before any window opens, so a later Show without a new Setup takes the null
		// branch and only plays BGM.
		m_SceneParam = null;

		if ( param == null )
		{
			// No parameter: only the BGM starts, with no windows and no startup dialogs.
			PlayBGM();
		}
		else if ( param.PrevSceneType == typeof(TitleScene) )
		{
			// First arrival from the title closes every window, makes sure the home panel is
			// visible and starts the startup dialog chain.
			PlayBGM();
			// ウィンドウを閉じる.
			Window.HideAll ();
			// ホームパネルを表示する.
			ShowHomePanle();
			
			// 最初の各ダイアログ.
			this.ShowFirstDialog();
		}
		else if( param.PrevSceneType == typeof(PowerUpScene) )
		{
			PlayBGM();
			// Uses the same deferred unit-page load as the Evolution and EquipCreate branches.
			var pagePool = PagePool.FindPagePool<HomePagePool>();
			if ( pagePool != null )
			{
				pagePool.LoadUnitPage();
			}
			
			// UnitPoweUpResultWindowの表示
			PowerUpSceneParameter param2 = param as PowerUpSceneParameter;
			UnitPoweUpResultWindow resultWindow = Window.FindWindow<UnitPoweUpResultWindow>();
			// Status is 0 for success and 1 for great success, the values PowerUpScene uses to
			// pick its clip and effect.
			resultWindow.Setup( param2.Status, param2.BeforeUnitData, param2.TargetUnitData, param2.MaterialUnitDatas );
			resultWindow.Show();
		}
		else if( param.PrevSceneType == typeof(EvolutionScene) )
		{
			PlayBGM();
			// ユニットリストの要素を生成する際に、ロードをスキップしていた分を、ここで生成する.
			var pagePool = PagePool.FindPagePool<HomePagePool>();
			if ( pagePool != null )
			{
				pagePool.LoadUnitPage();
			}
			var evolutionSceneParameter = param as EvolutionSceneParameter;
			// Without an EvolutionSceneParameter, this branch only loads the unit page and plays
			// BGM.
			if ( evolutionSceneParameter!=null )
			{
				HideHomePanel();
				UnitDetailWindow detailWindow = Window.FindWindow<UnitDetailWindow>();
				detailWindow.SetUnitData( evolutionSceneParameter.EvolutionUnitData, UnitDetailWindow.MODE.STATUS );
				// Gives the detail window the unit list window as its NextWindow, and shows the
				// detail window over a hidden home panel.
				detailWindow.NextWindow = Window.FindWindow<UnitListWindow>();
				detailWindow.Show();
			}
		}
		else if( param.PrevSceneType == typeof(EquipCreateScene) )
		{
			PlayBGM();
			// ユニットリストの要素を生成する際に、ロードをスキップしていた分を、ここで生成する.
			var pagePool = PagePool.FindPagePool<HomePagePool>();
			if ( pagePool != null )
			{
				pagePool.LoadUnitPage();
			}
			Window.FindWindow<EquipCreateWindow>().Show();	// 元に戻すのは作成画面のほうで

			// EquipCreateResultWindowの表示.
			EquipCreateResultWindow window = Window.FindWindow<EquipCreateResultWindow>();
			// The result window is shown even when the cast fails; in that case SetEquips is not
			// called.
			var equipCreateParam = param as EquipCreateSceneParameter;
			if ( equipCreateParam != null )
			{
				window.SetEquips( equipCreateParam.Equips );
			}
			window.Show();
		}
		else if( param.PrevSceneType == typeof(SearchScene) )
		{
			// オペレーション記録ボタンの画像をロードする.
			var pagePool = PagePool.FindPagePool<HomePagePool>();
			if ( pagePool != null )
			{
				pagePool.LoadOperationPage();
			}
			// OperationResultWindowの表示
			OperationResultWindow window = Window.FindWindow<OperationResultWindow>();
			var param2 = param as SearchSceneParameter;
			// BGM is played only when the cast fails. With a SearchSceneParameter the result
			// window opens and this branch makes no BGM call.
			if ( param2 != null )
			{
				window.Setup( param2.subScenarioData, param2.dropItemDatas.ToArray(), param2.PlayerUnits.ToArray(), param2.unitsEXP, param2.playerEXP, false );
				window.Show();
			}
			else
			{
				PlayBGM();
			}
		}
		else if( param.PrevSceneType == typeof(StoryScene) )
		{
			#region OperationResultWindowをここにコピー
			// オペレーション記録ボタンの画像をロードする.
			var pagePool = PagePool.FindPagePool<HomePagePool>();
			if ( pagePool != null )
			{
				pagePool.LoadOperationPage();
			}
			// OperationResultWindowの表示.
			OperationResultWindow window = Window.FindWindow<OperationResultWindow>();
			var param2 = param as StorySceneParameter;
			// There are three outcomes. With drops and skipResult, the items go straight into play
			// data, which is saved before the dialog chain. With drops and no skip, the result
			// window opens. With no drops, the result screen is skipped and either the home panel
			// or the scenario's subsection list is shown.
			if ( param2 != null )
			{
				if ( 0 < param2.dropItemDatas.Count )
				{
					if (param2.skipResult)
					{
						// No result window is shown on this path, so the drops are granted and
						// saved here. IsFirstPlay is also cleared before saving.
						App.Instance.PlayData.ItemIncreaseFromDropItems(param2.dropItemDatas.ToArray(), true);
						App.Instance.PlayData.IsFirstPlay = false;
						App.Instance.PlayData.Save(string.Empty);

						ShowFirstDialog();
					}
					else
					{
						// Story results carry only drops, so the unit list, unit EXP and player
						// EXP are passed as null, null and 0, together with backHome.
						window.Setup( param2.subScenarioData, param2.dropItemDatas.ToArray(),null,null,0, param2.backHome);
						window.Show();
					}
				}
				else
				{
					if ( ! param2.skipResult )
					{
                        var subScenarioData = param2.subScenarioData;
						if ( subScenarioData != null && subScenarioData.ParentScenario != null ) {
							// When the parent scenario reports IsClearAllOtherThanEx, the home
							// panel is shown; otherwise the parent's subsection window opens over
							// a hidden home panel.
							if ( subScenarioData.ParentScenario.IsClearAllOtherThanEx() )
							{
								Panel.FindPanel<HomePanel>().Show();
							}
							else
							{
								OperationSubsectiosWindow subsectiosWindow = Window.FindWindow<OperationSubsectiosWindow>();
								subsectiosWindow.SetData( subScenarioData.ParentScenario );
								subsectiosWindow.Show();
								HomePanel homePanel = Panel.FindPanel<HomePanel>();
								if ( homePanel != null )
									homePanel.Hide();
							}
						}
					}
					PlayBGM();
				}
			}
			else
			{
				PlayBGM();
				// 最初の各ダイアログ.
				this.ShowFirstDialog();
			}
			#endregion
		}
		else if( param.PrevSceneType == typeof(BattleScene) )
		{
			// A battle return is expected to carry a SearchSceneParameter and is handled the same
			// way as the SearchScene branch.
			var pagePool = PagePool.FindPagePool<HomePagePool>();
			if ( pagePool != null )
			{
				pagePool.LoadOperationPage();
			}
			// OperationResultWindow
			OperationResultWindow resultWindow = Window.FindWindow<OperationResultWindow>();
			var param2 = param as SearchSceneParameter;
			if ( param2 != null )
			{
				resultWindow.Setup( param2.subScenarioData, param2.dropItemDatas.ToArray(), param2.PlayerUnits.ToArray(), param2.unitsEXP, param2.playerEXP, false );
				resultWindow.Show();
			}
			else
			{
				PlayBGM();
			}
		}
		else if( param.PrevSceneType == typeof(GachaScene) )
		{
			// A gacha return reopens the gacha window, with its page loaded, over a hidden home
			// panel.
			var pagePool = PagePool.FindPagePool<HomePagePool>();
			if ( pagePool != null )
			{
				pagePool.LoadGachaPage();
			}
			Window.FindWindow<GachaWindow>().Show();
			HideHomePanel();
			PlayBGM();
		}
		else
		{
			// Any other previous scene gets the same treatment as a title return, but without
			// closing windows or forcing the home panel.
			PlayBGM();
			// 最初の各ダイアログ.
			this.ShowFirstDialog();
		}
		
		// パラメータをnullにしておく.
		m_SceneParam = null;
	}

	/// <summary>
	/// Shows at most one startup dialog per call. The dialog re-enters this method when it is
	/// dismissed, and the flag cleared before showing it stops the same dialog from coming back.
	/// The order is: the old-data notice (converted data on first play), then the server present
	/// notice, then save and tutorial. Example: with converted data and a pending present, the
	/// calls run notice, present, tutorial.
	/// </summary>
	public void ShowFirstDialog()
	{
		if ( App.Instance.PlayData.IsOldDataConvert && App.Instance.PlayData.IsFirstPlay )
		{
			HomeDialogWindow.Show ( string.Empty, "旧データから一部データを\n引き継ぎました。", HomeDialogWindow.Buttons.OK,
			                null, null );
			// Registers this method to run after the dialog hides, which moves the chain to its
			// next step.
			HomeDialogWindow.SetHideAfterMethod( this.ShowFirstDialog );
			
			// Cleared and saved before the next call, so the re-entry falls through to the present
			// check.
			App.Instance.PlayData.IsFirstPlay = false;
			App.Instance.SavePlayData();
		}
		else if ( App.Instance.PlayData.Info.IsServerPresent )
		{
			// Cleared before the dialog opens, so the re-entry from the OK callback reaches the
			// final branch.
			App.Instance.PlayData.Info.IsServerPresent = false;
			// The OK callback is given as a method name string and must match
			// OnServerPresentDialogOKButton below.
			HomeDialogWindow.Show ( "プレゼントが届きました", "プレゼントBOXにプレゼントが\n届きました", HomeDialogWindow.Buttons.OK,
			                this, "OnServerPresentDialogOKButton" );
		}
		else
		{
			// Last step of the chain: saves play data and shows the home tutorial if it has not
			// been watched.
			App.Instance.PlayData.IsFirstPlay = false;
			App.Instance.PlayData.Save(string.Empty);
			this.ShowTutorial();
		}
	}
	private void OnServerPresentDialogOKButton( HomeDialogWindow.Result r )
	{
		ShowFirstDialog();
	}
	
	private void ShowTutorial()
	{
		TutorialData.TutorialListData tutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.HOME);
		// Nothing happens once the home tutorial is marked as watched; otherwise the window is
		// shown and then set up with the entry.
		if(tutorialListData.isWatch == false)
		{
			TutorialWindow window = Window.FindWindow<TutorialWindow>();
			window.Show();
			window.TutorialSetup(tutorialListData);
		}
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
	}

	// ユニットチームの更新
	public void Refresh()
	{
		PlayData playData = App.Instance.PlayData;
		// Returns quietly when no play data exists yet. Otherwise every team in PlayData.Team gets
		// TeamUnitRefresh.
		if ( null == playData )
			return;

		PlayData.UnitTeam[] teams = playData.Team;
		foreach ( PlayData.UnitTeam team in teams )
		{
			team.TeamUnitRefresh();
		}
	}

	// ロード.
	public override IEnumerator Loading (LoadingScene loadingScene)
	{
		// Runs behind the loading screen and advances its Point through 2, 4, 5, 6, 8, then
		// MaxPoint. With the default MaxPoint of 100, the bar's Value goes 0.02, 0.04, 0.05, 0.06,
		// 0.08, 1.0. The scene object is active only inside this coroutine; it ends with IsLoaded
		// true and the object hidden until Show.
		IsLoaded = false;
		loadingScene.Point = 2;		//タイトルからの補正
		yield return null;
		
		HideChildren();

		// PlayDataをロード.
		App.Instance.LoadPlayData();

		// Activating the object here, after LoadPlayData, triggers OnEnable, which refreshes the
		// teams against the freshly loaded data.
		gameObject.SetActive (true);
		loadingScene.Point = 4;
		yield return new WaitForSeconds (1.0f);
		loadingScene.Point = 5;	//ユニット前の進捗
		
		// Unit icons are loaded only once; later visits skip the coroutine.
		if ( App.Instance.IsLoadedUnitIcons() == false )
		{
			yield return StartCoroutine( App.Instance.LoadUnitIcon() );
		}
		loadingScene.Point = 6;	//ユニット後の進捗
		
		// Reads the parameter stored by Setup, so it must not be null here. Presents are synced
		// only on arrival from the title or a story.
		if ( m_SceneParam.PrevSceneType == typeof(TitleScene)
		     || m_SceneParam.PrevSceneType == typeof(StoryScene) )
		{
			//gotPresents ... ゲーム内で受取済のプレゼントID
			int[] gotPresents = App.Instance.PlayData.GettingServerPresentIntIDs();
			
			// Sends the IDs already received in game. The reply is read from
			// NetworkProcessor.CheckPresentResult once the coroutine finishes.
			yield return StartCoroutine(NetworkProcessor.Instance.CheckPresentCoroutine(gotPresents));
			WebAPI.ApiCheckPresentResult check_present_result = NetworkProcessor.Instance.CheckPresentResult;
			// Only status 0 with at least one present changes data. Any other status leaves
			// presents and flags untouched.
			if ( check_present_result.status == 0 )
			{	//サーバーからプレゼントを取得
				if ( 0 < check_present_result.presents.Length )
				{
					WebAPI.PresentData[] presents = check_present_result.presents;
					bool hit = false;

					for( int i=0; i<presents.Length; i++ )
					{
			 			// Each present whose pid is not yet recorded is marked as received and
			 			// added to the in-game present box. hit becomes true if at least one was
			 			// new.
			 			if ( ! App.Instance.PlayData.IsGetServerPresent((uint)presents[i].pid) )
						{	//ゲーム未取得なら
							//プレゼントをゲームに取得済みにする
							App.Instance.PlayData.SetServerPresentDataIsGet((uint)presents[i].pid,true,false);
							//プレゼントを取得(サーバーではなくゲーム内データに)
							App.Instance.PlayData.AddPresentDataFromServer((uint)presents[i].item_id, presents[i].item_count,
							                                               presents[i].title, presents[i].message, false);
			            	hit = true;
			            }
			        }
			        // The flag is only ever raised here. A pending notice from an earlier pass
			        // survives a pass with no new presents, until ShowFirstDialog clears it.
			        if ( ! App.Instance.PlayData.Info.IsServerPresent )
					{
			            App.Instance.PlayData.Info.IsServerPresent = hit;
					}
			        // Both present stores are saved only when the server returned at least one
			        // present.
			        App.Instance.PlayData.SaveUserServerPresentData();			//サーバーから受け取ったプレゼント信号
					App.Instance.PlayData.SaveUserPresentData();				//取得したゲーム内プレゼント
				}
			}
		}
		
		loadingScene.Point = 8;
		yield return null;
		
		// Runs after the play data has loaded, because it reads the current team from it.
		UpdateHomeCharaPanel ();
		yield return null;
		
		// 最大値まで進捗を進める.
		loadingScene.Point = loadingScene.MaxPoint;
		IsLoaded = true;
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Feeds the first unit of the current team to both the character panel and the home panel. If
	/// there is no current team or no first unit, the panels keep what they showed before.
	/// </summary>
	public void UpdateHomeCharaPanel()
	{
		PlayData playData = App.Instance.PlayData;
		PlayData.UnitTeam currentTeam = playData.CurrentTeam;
		PlayData.UnitData currentUnit = null;
		if ( currentTeam != null ) {
			currentUnit = currentTeam.FirestUnit;
		}
		
		// NOTE:
		// いまのユニットのサムネイルを取得して、ホームシーンに埋め込む.
		if ( currentUnit != null ) {
			m_UnitCharacterPanel.Setup( currentUnit.BaseUnit );
			m_HomePanel.SetHomeUnit( currentUnit.BaseUnit );
		}
	}

	private void OnLoadRetryOK( MessageBoxWindow.Result result )
	{
		m_IsLoadError = false;
	}

	/// <summary>
	/// Shows the home panel only when it exists and is inactive; HideHomePanel mirrors this for
	/// hiding.
	/// </summary>
	private void ShowHomePanle()
	{
		HomePanel panel = Panel.FindPanel<HomePanel>();
		if (panel != null && panel.gameObject.activeSelf == false)
		{
			panel.Show();
		}
	}

	public void HideHomePanel()
	{
		HomePanel panel = Panel.FindPanel<HomePanel>();
		if (panel != null && panel.gameObject.activeSelf == true)
		{
			panel.Hide();
		}
	}

	// ホームボタンおしたとき
	public void OnClickHomeButton()
	{
		// Closes every window and returns to the home panel.
		Window.HideAll();
		ShowHomePanle();
	}

	// ユニットボタンおしたとき
	public void OnClickUnitButton()
	{
		// NOTE: ウインドウを開く前に、画像をロードする.
		PagePool.FindPagePool<HomePagePool>().LoadUnitPage();
		// The page load and panel hide run before the open check, so pressing the button while the
		// unit window is open still does both.
		Panel.FindPanel<HomePanel>().Hide();

		UnitWindow unitWindow = Window.FindWindow<UnitWindow>();
		// Returns early when the window is already open, so HideAll does not close it.
		if (unitWindow.gameObject.activeSelf)
			return;

		Window.HideAll();
		// 表示にかかる処理.
		unitWindow.Show();
	}

	// ショップボタンおしたとき
	public void OnClickShopButton()
	{
		// Unlike the unit button, the home panel is hidden only when the shop window was not
		// already open.
		PagePool.FindPagePool<HomePagePool>().LoadShopPage();

		ShopWindow shopWindow = Window.FindWindow<ShopWindow>();
		if (shopWindow.gameObject.activeSelf)
			return;

		Window.HideAll();
		// 表示にかかる処理.
		shopWindow.Show();
		Panel.FindPanel<HomePanel>().Hide();
	}
    
    // ガチャボタンおしたとき
    public void OnClickGachaButton()
    {
        PagePool.FindPagePool<HomePagePool>().LoadGachaPage();

        // Hides the home panel before the open check, so the panel goes away even when the gacha
        // window is already up.
        HideHomePanel();

        GachaWindow gachaWindow = Window.FindWindow<GachaWindow>();
        if (gachaWindow.gameObject.activeSelf)
            return;

        Window.HideAll();
		// 表示にかかる処理.
		gachaWindow.Show();
		Panel.FindPanel<HomePanel>().Hide();
    }

	// その他ボタンおしたとき
	public void OnClickEtcButton()
	{
		// Follows the same pattern as the shop button: load the page, skip if already open,
		// otherwise close all windows, show, hide the panel.
		PagePool.FindPagePool<HomePagePool>().LoadOtherPage();

		EtcWindow etcWindow = Window.FindWindow<EtcWindow>();
		if (etcWindow.gameObject.activeSelf)
			return;

		Window.HideAll();
		// 表示にかかる処理.
		etcWindow.Show();
		Panel.FindPanel<HomePanel>().Hide();
	}

	/// <summary>
	/// The present, operation, mission, event and expedition windows open over a visible home
	/// panel, and no HideAll is called first.
	/// </summary>
	public void OnClickPresentButton()
	{
		PagePool.FindPagePool<HomePagePool>().LoadPresentPage();
		ShowHomePanle();

		PresentWindow presentWindow = Window.FindWindow<PresentWindow>();
		presentWindow.Show();
	}

	// オペレーションボタンおしたとき
	public void OnClickOperationButton()
	{
		// NOTE: ウインドウを開く前に、画像をロードする.
		PagePool.FindPagePool<HomePagePool>().LoadOperationPage();

		ShowHomePanle();
		
		OperationSelectWindow window = Window.FindWindow<OperationSelectWindow>();
		// NORMAL mode here; the event button and special operation button open the same window in
		// EVENT mode.
		window.Setup(OperationSelectWindow.MODE.NORMAL);
		window.Show();
	}

	// ミッションボタンおしたとき
	public void OnClickMissionButton()
	{
		PagePool.FindPagePool<HomePagePool>().LoadMissionPage();

		ShowHomePanle();

		MissionSelectWindow missionSelectWindow = Window.FindWindow<MissionSelectWindow>();
		missionSelectWindow.Show();
	}

	// イベントボタンおしたとき
	public void OnClickEventButton()
	{
		ShowHomePanle();
		
		OperationSelectWindow window = Window.FindWindow<OperationSelectWindow>();
		window.Setup(OperationSelectWindow.MODE.EVENT);
		window.Show();
	}

	// イベントガチャバナーをおしたとき
	public void OnClickEventGachaBanner()
	{
		// Only ensures the home panel is visible; no window is opened.
		ShowHomePanle();
	}

	// 遠征ボタンおしたとき
	public void OnClickExpeditionButton()
	{
		// NOTE: ウインドウを開く前に、画像をロードする.
		PagePool.FindPagePool<HomePagePool>().LoadExpeditionPage();

		ShowHomePanle();
		
		ExpeditionWindow window = Window.FindWindow<ExpeditionWindow>();
		window.Show();
	}
	
	// ボス挑戦ボタンおしたとき
	public void OnClickSpecialOperation()
	{
		// Opens the event operation list without touching the home panel or other windows.
		PagePool.FindPagePool<HomePagePool>().LoadOperationPage();
		OperationSelectWindow window = Window.FindWindow<OperationSelectWindow>();
		window.Setup(OperationSelectWindow.MODE.EVENT);
		window.Show();
	}
}
