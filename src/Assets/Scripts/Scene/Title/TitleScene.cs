/*
 * Title screen scene. Loading, driven by the loading scene, reads local play data, then loops
 * until a user ID and password exist. It registers a new user when they are missing, otherwise
 * checks the user's status, and shows a retry dialog on failure. It then reloads play data, sends
 * it to the server and, when the active status is 1, runs the save coroutine. Show reads the
 * status fetched there to open a lock, maintenance or terminal-change window. The first screen
 * touch loads play data and opens either the first story scenario or the home scene.
 */
using UnityEngine;
using System.Collections;

public class TitleScene : Scene
{
	[SerializeField]
	private UISprite	m_CharaSprite;

	[SerializeField]
	private UIAtlas[]	m_CharaAtlaes;

    [SerializeField]
    private UILabel m_VersionLael;
	private bool		m_IsTouchedScreen;

	#region MonoBehaviour methods.

	protected override void  Awake()
	{
		base.Awake();

		IsShowLoadingScene	=	true;

		if( m_CharaSprite != null )
		{
			m_CharaSprite.gameObject.SetActive( false );
		}

        if (m_VersionLael != null)
        {
            m_VersionLael.text = "Ver" + VOCADOL.GameSettings.Instance.Version;
        }
	}

	#endregion

	#region Scene methods.

	public override void  Setup( SceneParameter param )
	{
		base.Setup( param );
	}

	protected override void  OnEnable()
	{
		// Cleared on every enable, so the title accepts one touch each time it is shown.
		m_IsTouchedScreen	=	false;
		base.OnEnable();

		m_CharaSprite.gameObject.SetActive( true );
	}

	protected override void  OnShowed()
	{
		base.OnShowed();

		// Starts the theme only when another track is playing, so showing the title again does not
		// restart it.
		if( SoundManager.GetPlayBGM() != "ThemeSong_Short" )
		{
			SoundManager.PlayBGM( "ThemeSong_Short", true );
		}
	}

	void RandomChara()
	{
		// The same index picks both the atlas and the name, so the two lists are paired by
		// position. For example, with 8 atlases and Random.value 0.4, the index is (int)3.2 = 3.
		int index		=	(int)( Random.value * (float)m_CharaAtlaes.Length );

		string[]	charaNames	=	new string[]
		{
			"anon",
			"cul",
			"kanon",
			"kokone",
			"lily",
			"meruri",
			"mizuki",
			"rapisu",
		};

		m_CharaSprite.atlas		=	m_CharaAtlaes[index];
		m_CharaSprite.spriteName	=	"title_chara_"+charaNames[index];
	}

	protected override void  Start()
	{
	}


	protected override void  Update()
	{

	}
	#endregion

	public void OnTouchScreen()
	{
		// Later touches are ignored, so only one scene change starts.
		if(	m_IsTouchedScreen )
		{
			return;
		}
		m_IsTouchedScreen	=	true;

		// ----- ローカルの情報を読み込み -----
		App.Instance.PlayData.Load( string.Empty );

        if (App.Instance.PlayData.IsFirstPlay)
        {
            App.Instance.PlayData.Load(string.Empty);
            // A first-time player goes to item 1 of scenario 1 with backHome set, unless that item
            // is already cleared. If scenario 1 is not found, the player goes home.
            PlayData.ScenarioData scenarioData = App.Instance.PlayData.FindScenarioData(1);
            if (scenarioData != null)
            {
                StorySceneParameter param = new StorySceneParameter();
                param.subScenarioData = scenarioData.FindScenarioItem(1);
                param.ScenarioFileName = param.subScenarioData.BaseSubScenario.ScenarioFiliName;
                param.backHome = true;
                if (param.subScenarioData.IsClear)
                {
                    SceneManager.Instance.ChangeScene<HomeScene>(new SceneParameter());
                }
                else
                {
                    SceneManager.Instance.ChangeScene<StoryScene>(param);
                }
            }
            else
            {
                SceneManager.Instance.ChangeScene<HomeScene>(new SceneParameter());
            }
        }
        else
        {
            SceneManager.Instance.ChangeScene<HomeScene>(new SceneParameter());
        }        
	}

    public void OnTouchChangeDeviceButton()
    {
        DataTakeoverWindow window = Window.FindWindow<DataTakeoverWindow>();
        window.Show();
    }

    #region Scene methods.

	//---------------------------------------------------------------
	// シーン開始時のロード処理(コルーチン)
	//---------------------------------------------------------------
	public override IEnumerator Loading( LoadingScene loadingScene )
	{
		loadingScene.MaxPoint	=	5;
		loadingScene.Point		=	0;

		gameObject.SetActive( true );

		// ----- おためしプレイ用の情報を読み込み -----
		App.Instance.LoadPlayData();

		loadingScene.Point		+=	1;

		// Each pass either registers or checks status. A successful registration restarts the pass
		// with the new credentials, and a nonzero status clears them so the next pass registers
		// again.
		while( true ) {
			bool error = false;

			// ----- IDとパスワードの確認 -----
			if( string.IsNullOrEmpty( App.Instance.PlayData.Info.UserID ) || 
				string.IsNullOrEmpty( App.Instance.PlayData.Info.UserPW ) ) 
			{
				yield return this.StartCoroutine( NetworkProcessor.Instance.RegistUserCoroutine() );

				if( NetworkProcessor.Instance.UserRegistResult == null || 
					string.IsNullOrEmpty( NetworkProcessor.Instance.UserRegistResult.userId ) || 
					string.IsNullOrEmpty( NetworkProcessor.Instance.UserRegistResult.password ) ) 
				{
					error = true;
				}
				else 
				{
					App.Instance.PlayData.Info.UserID = NetworkProcessor.Instance.UserRegistResult.userId;
					App.Instance.PlayData.Info.UserPW = NetworkProcessor.Instance.UserRegistResult.password;

					App.Instance.SavePlayData();

					continue;
				}
			}
			else 
			{
				yield return this.StartCoroutine( NetworkProcessor.Instance.GetUserStatusCoroutine() );

				// ----- おためしプレイの情報を上書きから除外する -----
				if( NetworkProcessor.Instance.UserActiveStatusResult.status != 0 ) {
					App.Instance.PlayData.Info.UserID	=	string.Empty;
					App.Instance.PlayData.Info.UserPW	=	string.Empty;
				}
			}

			if( !string.IsNullOrEmpty( App.Instance.PlayData.Info.UserID ) && 
				!string.IsNullOrEmpty( App.Instance.PlayData.Info.UserPW ) ) 
			{
				break;
			}

			// ----- 通信エラー時 -----
			if( error ) {
				MessageBoxWindow.Show( "サーバーとの通信に失敗しました。\nリトライします。", MessageBoxWindow.Buttons.OK );
				// Waits frame by frame until the dialog closes, then the loop retries.
				while( MessageBoxWindow.ActiveSelf ) {
					yield return null;
				}
			}
		}

		loadingScene.Point	+=	1;

		// Integer division: a MaxPoint of 5 gives 2.
		loadingScene.Point	=	loadingScene.MaxPoint / 2;

		// ----- おためしプレイ用の情報を再読み込み -----
		App.Instance.LoadPlayData();

		yield return this.StartCoroutine( NetworkProcessor.Instance.SendPlayDataCoroutine() );

		loadingScene.Point	+=	1;

		if( NetworkProcessor.Instance.UserActiveStatusResult.activeStatus == 1 ) {
			// ----- 保持していたデータを復元 -----
			yield return this.StartCoroutine( NetworkProcessor.Instance.SavePlayDataCoroutine( App.Instance.SAVEDATA_DIRECTORYNAME, false ) );
		}

		loadingScene.Point	+=	1;

		loadingScene.Point	=	loadingScene.MaxPoint;

		// IsLoaded marks completion, and the object stays inactive until the scene is shown.
		IsLoaded			=	true;
		gameObject.SetActive( false );
	}

	public override void Show()
	{
		base.Show();

		// The checks run in order, so a null status takes precedence over maintenance, and
		// maintenance over account state. An activeStatus of 1 with no maintenance opens no
		// window.
		if( NetworkProcessor.Instance.UserActiveStatusResult == null ) {
			AppLockWindow window = Window.FindWindow<AppLockWindow>();
			window.Setup( "アプリエラー", "アプリが正しく初期化できていません。\nアプリを再起動してもエラーが発生する場合は\nアプリを再インストールしてみてください。" );
			window.Show();
		} else if( NetworkProcessor.Instance.UserActiveStatusResult.maintenance > 0 ) {
			AppLockWindow window = Window.FindWindow<AppLockWindow>();
			window.Setup( "メンテナンス中", "サーバーメンテナンス中です。\nしばらくしてから\n再度お試しください。" );
			window.Show();
		}
		else if( NetworkProcessor.Instance.UserActiveStatusResult.activeStatus >= 2 ) {
			ChangeTerminalCodeWindow window = Window.FindWindow<ChangeTerminalCodeWindow>();
			window.Setup( NetworkProcessor.Instance.UserActiveStatusResult.hash );
            window.Show();
		}
		else if( NetworkProcessor.Instance.UserActiveStatusResult.activeStatus == 0 ) {
			AppLockWindow window = Window.FindWindow<AppLockWindow>();
			window.Setup( "ユーザー無効", "このユーザーデータは無効です。\nアプリをアンインストールしてから\n再インストールしてください。" );
			window.Show();
		}
	}

	#endregion
}
