/*
 * Runs a step-by-step exploration screen driven by a tab-separated scenario text. Loading reads
 * the text from an asset bundle, loads the background textures it names, builds a strip of point
 * sprites, and keeps each "Point" line in m_EventContents. Each tap or search-button press runs
 * OnSearchCoroutine, which animates a walk, advances m_WalkStep and hands that step's line to
 * OnNowMapPoint for an item pickup, battle, story, background change, boss or result. Experience,
 * kill counts and drops build up in the m_Temporarily* fields across trips to BattleScene and back
 * through Setup and Show. EndPerformance copies them into m_Params and changes to HomeScene, and
 * the search and menu buttons stay hidden while a step's coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

public class SearchScene : GameScene
{
	[SerializeField]
	private SearchSceneManager m_SearchSceneManager = null;
	[SerializeField]
	private UIPanel m_BGPanel = null;
	[SerializeField]
	private UITexture m_BGTexture = null;
	[SerializeField]
	private UIButton m_SearchButton = null;
	[SerializeField]
	private UIButton m_MenuButton = null;
	[SerializeField]
	private UIButton m_RecoveryMenuYesButton = null;
    [SerializeField]
    private UIScrollView m_MapScrollView = null;
	[SerializeField]
	private GameObject m_MapItemParentObj = null;
	[SerializeField]
	private Animation m_ItemGetPerformanceAnim = null;
	[SerializeField]
	private UnitTeamPanel m_UnitsPanel = null;
	[SerializeField]
	private UnitCharacterPanel m_UnitCharacterPanel = null;
	[SerializeField]
	private UICenterOnChild m_CenterOnChild = null;
	[SerializeField]
	private GameObject m_BattleInAnimObj = null;
	[SerializeField]
	private Animation m_BattleInAnim = null;
	[SerializeField]
	private UILabel m_TittleLabel = null;
	[SerializeField]
	private UILabel m_SubTittleLabel = null;
	[SerializeField]
	private UILabel m_MessageLabel = null;
	[SerializeField]
	private GameObject endAnim;
    [SerializeField]
    private GameObject m_RecoveryBtnInvalidSprite = null;

    [SerializeField]
    private UISprite m_AreaNameBackSprite = null;
    [SerializeField]
    private UILabel m_AreaNameLabel = null;

    /// <summary>
    /// Copy of m_BGPanel made in Start and parented beside it, one depth lower so it draws behind
    /// the original.
    /// </summary>
    private UIPanel m_BGPanelClone;
	private SearchSceneParameter m_Params;
    /// <summary>
    /// Background textures keyed by bundle file name without its first character (for example "12"
    /// for "adv/bg/b12"), which is the form StageBG and CHANGEBG fields use; filled once in
    /// LoadSearchScene.
    /// </summary>
    private Dictionary<string, Texture> m_BGTextures = new Dictionary<string, Texture>();
    /// <summary>
    /// Raw "Point" lines in file order. Index 0 is the first point, and m_WalkStep is incremented
    /// before it is used as an index, so the first search reads index 1.
    /// </summary>
    private List<string> m_EventContents = new List<string>();
    private BattleSceneParameter m_BattleSceneParam;
    /// <summary>
    /// Sibling index of the unit icon last passed to OnClickRecoveryButton, read by the recovery
    /// menu it sets up.
    /// </summary>
    public int ClickUnitIconNum = 0;
    
    private const int WALK_STEP_CYCLE = 5;
    private int m_WalkStep = 0;
    /// <summary>
    /// 1-based index of the point to centre the map on next, advanced in step with m_WalkStep.
    /// </summary>
    private int m_NowMapPoint = 1;
	private string m_MessageText = string.Empty;
    /// <summary>
    /// Background bundle names gathered by CheckUseAssets.
    /// </summary>
    private string[] m_UseBGs;
    /// <summary>
    /// Texture chosen by a CHANGEBG line, applied halfway through ChangeBG.
    /// </summary>
    private Texture m_TemporarilyBgTexture;
    /// <summary>
    /// Banner text for ChangeBG; it keeps its value between changes, so a later CHANGEBG line with
    /// no name shows the previous name.
    /// </summary>
    private string m_AreaNameText = string.Empty;

    private bool m_Pause = false;
	private bool m_ItemGetAnimPlay = false;
    /// <summary>
    /// Set when a story still has to play after a battle; Show runs TalkEvent instead of
    /// re-enabling the buttons when it is set.
    /// </summary>
    private bool m_BattleFlg = false;
    /// <summary>
    /// Set by a BOSS line; when Show runs again with no pending story, it goes straight to
    /// EndPerformance.
    /// </summary>
    private bool m_BossBattleFlg = false;
    /// <summary>
    /// Copied into BattleSceneParameter.LastButtleFlg; cleared when a boss battle is followed by a
    /// story and must return here.
    /// </summary>
    private bool m_HomeBackFlg = false;

    /// <summary>
    /// Last step that is dispatched as an event; a later step ends the search.
    /// </summary>
    private uint m_MaxMapNum;
    private int m_MapIndex;
	/// <summary>
	/// Clear and unlock scenario numbers read from a BOSS line and applied in EndPerformance; they
	/// stay 0 unless a BOSS line sets them.
	/// </summary>
	private int m_ClearLargeNum;
	private int m_ClearSmalleNum;
	private int m_UnlockLargeNum;
	private int m_UnlockSmalleNum;
	/// <summary>
	/// Rewards gathered over the whole search, written into m_Params when leaving for a boss battle
	/// or HomeScene.
	/// </summary>
	private long m_TemporarilyPlayerExp;
    /// <summary>
    /// One entry per team slot; each receives the full experience of every battle.
    /// </summary>
    private long[] m_TemporarilyUnitExp = new long[4];
    /// <summary>
    /// Six counters, added element by element from BattleSceneResult.attrCounts.
    /// </summary>
    private int[] m_TemporarilyKillCounts = new int[6];
    private List<DropItemData> m_TemporarilyDropItemDatas = new List<DropItemData>();
	/// <summary>
	/// Taken from subScenarioData.IsClear in Start. When set, stories are skipped and TALKEVENT
	/// points become battles, both in OnNowMapPoint and in the sprite chosen by LoadSearchScene.
	/// </summary>
	private bool m_ScenarioClearFlg;

	/// <summary>
	/// Battle file names from the RandomBattle line, used for TALKEVENT points in an already
	/// cleared scenario.
	/// </summary>
	private string[] m_RandomBattles;

	/// <summary>
	/// The loading scene is shown only when Scene.FindScene finds no SearchScene.
	/// </summary>
	protected override void	Awake ()
	{
		//use a main scene
		if (Scene.FindScene <SearchScene>() == null)
			IsShowLoadingScene	= true;
		else
			IsShowLoadingScene	= false;
		
		//necessary
		base.Awake ();
	}

	protected override void Start ()
	{
        // The area-name banner starts at full alpha and hidden; ChangeBG shows it and drives its
        // alpha.
        TweenAlpha.Begin(m_AreaNameBackSprite.gameObject, 1f, 1f);
        m_AreaNameBackSprite.gameObject.SetActive(false);
        //start screen
        GameObject copy = (GameObject)GameObject.Instantiate (m_BGPanel.gameObject);//instantiate game object
        m_BGPanelClone = copy.GetComponent <UIPanel> ();
        m_BGPanelClone.transform.SetParent(m_BGPanel.transform.parent, false);
        // One depth below the original, so the clone renders behind the panel that the walk and
        // fade animations move.
        m_BGPanelClone.depth = m_BGPanel.depth - 1;

        m_WalkStep = 0;
        
        //get play data
        PlayData playData = App.Instance.PlayData;
        // Reloads saved player data so the team panel reflects the latest state.
        playData.LoadPlayerData ();
		PlayData.UnitTeam currentTeam = playData.CurrentTeam;
		
		//get first character data
		PlayData.UnitData unitData = currentTeam.FirestUnit;
		// The team panels are filled only when the current team has a first unit.
		if (unitData != null)
		{
			//set current team
            m_UnitsPanel.SetUnitTeam(currentTeam);
            m_UnitCharacterPanel.Setup(unitData.BaseUnit);
		}

		//get scenario clear flag
		if(m_Params.subScenarioData != null)
		{
			m_ScenarioClearFlg = m_Params.subScenarioData.IsClear;
		}

        m_MessageLabel.text = "探索開始";
	}
	
	/// <summary>
	/// While m_ItemGetAnimPlay is set, waits for the item animation to stop, then hides the window
	/// once, clears the flag and shows the pending message.
	/// </summary>
	protected override void Update ()
	{
		//update item get performance
		if (m_ItemGetAnimPlay == true)
            if (!m_ItemGetPerformanceAnim.isPlaying)
            {
                Window.FindWindow<SearchItemGetPerformanceWindow>().Hide();

                m_ItemGetAnimPlay = false;

                m_MessageLabel.text = m_MessageText;
            }
	}

	/// <summary>
	/// A SearchSceneParameter replaces m_Params. Any other parameter only matters when it carries a
	/// BattleSceneResult: the result and previous scene type are copied into the existing m_Params
	/// so Show can add the rewards. Other parameters are ignored.
	/// </summary>
	public override void	Setup (SceneParameter param)
	{
		//check base method
		base.Setup (param);
		//check if we can cast it
		if ((param is SearchSceneParameter))
		{
			//caset it for usage
			m_Params = param as SearchSceneParameter;
		}
		else if(m_Params != null)
		{
			if(param.PrevSceneResult is BattleSceneResult)
			{
				m_Params.PrevSceneResult = param.PrevSceneResult;
                m_Params.PrevSceneType = param.PrevSceneType;
			}
		}
	}
	
	public override IEnumerator Loading (LoadingScene loadingScene)
	{
		// Entered without a parameter, the scene builds fresh parameters and falls back to a fixed
		// scenario name.
		if (m_Params == null)
		{
			m_Params = new SearchSceneParameter ();

			//load play data
			App.Instance.LoadPlayData ();
			PlayData playData = App.Instance.PlayData;

			//set temprary scenario field
			m_Params.ScenarioFileName = "search001-04";
		}

		//hide this scene's children
		HideChildren ();
		
		//make it active
		gameObject.SetActive (true);
		
		//doesnt load yet
		IsLoaded = false;
        
        //loading setup
        loadingScene.MaxPoint = 10;
        loadingScene.Point = 0;
        m_UseBGs = null;

		//load asset file
		AssetBundlesLoader loder = new AssetBundlesLoader ("searchdata", null);        

        // Waits until the "searchdata" bundle has loaded before reading it.
        yield return StartCoroutine(loder.Load());        
        


        AssetBundleRef assetRef = loder.GetAssetBundle(0);

		// Adds the extension when it is missing, so "search001-04" becomes "search001-04.txt".
		if (m_Params.ScenarioFileName.EndsWith (".txt") == false)
			m_Params.ScenarioFileName = m_Params.ScenarioFileName + ".txt";
        // Parses only when no events are stored yet, so returning here from a battle keeps the
        // current map, events and textures.
        if (m_EventContents.Count <= 0)
		{
            yield return StartCoroutine(LoadSearchScene(assetRef, m_Params.ScenarioFileName, loadingScene));
        }

        //unload asset file
        assetRef.UnloadBundle();

        // The increment is overwritten at once by MaxPoint, so the bar always ends full.
        loadingScene.Point++;
        loadingScene.Point = loadingScene.MaxPoint;
        
		//loading end
		IsLoaded = true;
		
		//disable yourself
		gameObject.SetActive (false);		
	}


    /// <summary>
    /// Parses the scenario text, loads the backgrounds it needs, sets titles, the start background,
    /// the map size and the random battles, and creates one map sprite group per "Point" line.
    /// </summary>
    private IEnumerator LoadSearchScene(AssetBundleRef assetRef, string stageFileName, LoadingScene loadingScene)
    {
		//asset load
		UnityEngine.Object o = assetRef.LoadAsset<UnityEngine.Object>("search/" + stageFileName, true);

		//unload asset file
        assetRef.UnloadBundle();

        //don't forget delete carriage return
        string fileString = o.ToString().Replace("\r", string.Empty);//load it

		//cut off in each new line
        string[] stageStrings = fileString.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < stageStrings.Length; i++)
            stageStrings[i] = stageStrings[i].Trim();

        // Textures are loaded only on the first parse and kept for later visits.
        if(m_BGTextures.Count <= 0)
        {
            // Background
            AssetBundlesLoader loader = new AssetBundlesLoader("adv/bg", null);
            yield return StartCoroutine(loader.Load());
            AssetBundleRef bgAssetRef = loader.GetAssetBundle(0);

            //ステージで使用するアセットを調べる
            CheckUseAssets(stageStrings, out m_UseBGs);

            //ステージで使用するアセットを取得しループで
            //マッチしたらアセット情報取りに行く
            List<string> assets = new List<string>();
            assets.AddRange(m_UseBGs);
            
            for (int i = 0; i < assets.Count; i++)
			{
				// Each background sits in its own bundle, loaded one at a time.
				loader = new AssetBundlesLoader(assets[i], null);
                yield return StartCoroutine(loader.Load());
                bgAssetRef = loader.GetAssetBundle(0);
                if (bgAssetRef != null)
                {
                    if (bgAssetRef.bundleName.IndexOf("adv/bg/") >= 0)
                    {
                        // For example "adv/bg/b12" gives "b12" and then "12", the key the scenario
                        // fields use.
                        string assetName = Path.GetFileNameWithoutExtension(bgAssetRef.bundleName).Substring(1);
                        Texture loadedTexture = bgAssetRef.LoadAsset<Texture>(assetName, true);
                        // A texture that failed to load, or a key already present, is skipped.
                        if (loadedTexture != null && m_BGTextures.ContainsKey(assetName) == false)
                        {
                            m_BGTextures.Add(assetName, loadedTexture);
                        }
                    }
                    bgAssetRef.UnloadBundle();
                }
            }
        }
        
        //all list of event
        List<GameObject> itemList = new List<GameObject>();

        int point = loadingScene.Point;
        //Map Outputs
		for (int i = 0; i < stageStrings.Length; ++i) {
			//Delimiter
            string[] ss = stageStrings[i].Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			// Lines starting with '#' are comments; ss[0] is never empty here because empty fields
			// were removed.
			if (ss.Length == 0 || (ss[0][0] == '#')) {
				continue;
			}

			if (ss [0] == "MainTittle") {
				//save main tittle
				m_Params.MainTittleText = ss [1];
				m_TittleLabel.text = ss [1];
			} else if (ss [0] == "SubTittle") {
				//save sub tittle
				m_Params.SubTittleText = ss [1];
				m_SubTittleLabel.text = ss [1];
			} else if (ss [0] == "StageBG") {
                // An unknown key throws; the catch shows the texture keyed "309", which
                // CheckUseAssets always requests, and logs the error.
                try
                {
                    //ステージの背景画像の設定
                    m_BGTexture.mainTexture = m_BGTextures[ss[1]];
                }
                catch(Exception e)
                {
                    m_BGTexture.mainTexture = m_BGTextures["309"];
                    OnError(e.Message);
                }
			} else if (ss [0] == "MaxMapPoint") {
				//save the Max number of map point
				m_MaxMapNum = uint.Parse (ss [1]);
				m_MapIndex = (int)m_MaxMapNum;
			} else if (ss [0] == "RandomBattle") {
				//save the random battle's file
				m_RandomBattles = ss [1].Split (",".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
				if (m_RandomBattles == null) {
					m_RandomBattles = new string[1];
					m_RandomBattles [0] = "battle001-01";
				}
			} else if (ss [0] == "Point") {
				//point setup
				string path = "Prefabs/search/";
				GameObject pref;
				if (ss [1] == "START") {
					pref = Resources.Load (path + "StartPointSprite") as GameObject;
					itemList.Add (pref);
					pref = Resources.Load (path + "BetweenSprite") as GameObject;
					itemList.Add (pref);
				} else if (ss [1] == "ITEMGET") {
					pref = Resources.Load (path + "ItemPointSprite") as GameObject;
					itemList.Add (pref);
					pref = Resources.Load (path + "BetweenSprite") as GameObject;
					itemList.Add (pref);
				} else if (ss [1] == "BATTLE") {
					pref = Resources.Load (path + "BattlePointSprite") as GameObject;
					itemList.Add (pref);
					pref = Resources.Load (path + "BetweenSprite") as GameObject;
					itemList.Add (pref);
				} else if (ss [1] == "TALKEVENT") {
					// In a cleared scenario a TALKEVENT point is drawn as a battle, matching how
					// OnNowMapPoint treats it.
					if (m_ScenarioClearFlg == false) {
						pref = Resources.Load (path + "EventPointSprite") as GameObject;
					} else {
						pref = Resources.Load (path + "BattlePointSprite") as GameObject;
					}
					itemList.Add (pref);
					pref = Resources.Load (path + "BetweenSprite") as GameObject;
					itemList.Add (pref);
				} else if (ss [1] == "RESULT") {
					pref = Resources.Load (path + "StartPointSprite") as GameObject;
					itemList.Add (pref);
				} else if (ss [1] == "NONE") {
					pref = Resources.Load (path + "EventPointSprite") as GameObject;
					itemList.Add (pref);
					pref = Resources.Load (path + "BetweenSprite") as GameObject;
					itemList.Add (pref);
				} else if (ss [1] == "CHANGEBG") {
					pref = Resources.Load (path + "EventPointSprite") as GameObject;
					itemList.Add (pref);
					pref = Resources.Load (path + "BetweenSprite") as GameObject;
					itemList.Add (pref);
				} else if (ss [1] == "BOSS") {
					pref = Resources.Load (path + "BattlePointSprite") as GameObject;
					itemList.Add (pref);
				}

				//save the event contents
				m_EventContents.Add (stageStrings [i]);
			}

			// Yields once per line, so a long scenario is parsed over several frames.
			yield return null;
		}

		//the first events come last
		itemList.Reverse ();

		//spawn a point sprite
		for (int i = 0; i < itemList.Count; ++i) {
			NGUITools.AddChild (m_MapItemParentObj, itemList [i]);
		}

		//re-positioning
		m_MapItemParentObj.GetComponent<UIGrid> ().Reposition ();
        //点進んだぶんだけ進んだ値を入れる
        loadingScene.Point = point + 5;
	}

    /// <summary>
    /// Fills backgrounds with the bundle names named by StageBG lines and CHANGEBG points, plus
    /// "adv/bg/b309", with no duplicates.
    /// </summary>
    private void CheckUseAssets(string[] scenario, out string[] backgrounds)
    {
        List<string> bg = new List<string>();

        bg.Add("adv/bg/b309");
        
        for (int i = 0; i < scenario.Length; ++i)
        {
            // StringSplitOptions.None keeps empty fields, so field positions here can differ from
            // the parser's, which drops them.
            string[] ss = scenario[i].Split("\t".ToCharArray(), StringSplitOptions.None);
            for (int j = 0; j < ss.Length; ++j)
                ss[j] = ss[j].Trim();

            if (ss[0] == "StageBG")
            {
				// Empty values and "0" request no bundle; for example "StageBG\t12" adds
				// "adv/bg/b12".
				if (!string.IsNullOrEmpty (ss [1]) && ss [1] != "0" && !bg.Contains ("adv/bg/b" + ss [1]))
					bg.Add ("adv/bg/b" + ss [1]);
            }
            else if (ss[0] == "Point")
            {
                // For a CHANGEBG point the background is the third field, as in
                // "Point\tCHANGEBG\t12".
                if (ss[1] == "CHANGEBG")
                {
					if (!string.IsNullOrEmpty (ss [2]) && ss [2] != "0" && !bg.Contains ("adv/bg/b" + ss [2]))
						bg.Add ("adv/bg/b" + ss [2]);
                }
            }
            else
            {
                continue;
            }
        } 
        
        backgrounds = bg.ToArray();        
    }

    private void OnError(string error)
    {
        Debug.Log(error);
    }

    /// <summary>
    /// The manager object is destroyed with this scene when the field still refers to it; several
    /// other paths destroy it before changing scene.
    /// </summary>
    protected override void OnDestroy()
	{
		if (m_SearchSceneManager != null)
			Destroy (m_SearchSceneManager.gameObject);
		
		base.OnDestroy();
	}

	/// <summary>
	/// Screen taps and the search button both start the same step; the coroutine hides both buttons
	/// as its first action.
	/// </summary>
	public void OnTouchScreen()
	{
		StartCoroutine (OnSearchCoroutine ());
	}

	public void OnClickSearchButton()
	{
		StartCoroutine (OnSearchCoroutine ());
	}

	/// <summary>
	/// Runs on every entry, including each return from BattleScene. It refreshes the team, resets
	/// the background transform, adds any battle rewards, and then resumes a pending story,
	/// finishes after a boss, or re-enables the buttons.
	/// </summary>
	public override void	Show ()
	{
        //base show
		base.Show ();

        // get play data
        PlayData playData = App.Instance.PlayData;
        playData.LoadPlayerData();
        PlayData.UnitTeam currentTeam = playData.CurrentTeam;

        // get first character data
        PlayData.UnitData unitData = currentTeam.FirestUnit;
        if (unitData != null)
        {
            //set current team
            m_UnitsPanel.SetUnitTeam(currentTeam);
            m_UnitCharacterPanel.Setup(unitData.BaseUnit);
        }

        //panel reset
		m_BGPanel.transform.localPosition = Vector3.zero;
		m_BGPanel.transform.localScale = Vector3.one;
        m_BGPanel.alpha = 1;	

		m_BattleInAnimObj.SetActive (false);

		//bgm play
		SoundManager.PlayBGM ("探索BGM1", true);

		//check prev scene result
		if (m_Params.PrevSceneResult is BattleSceneResult) {
			BattleSceneResult resutl = m_Params.PrevSceneResult as BattleSceneResult;
			//save exp
			m_TemporarilyPlayerExp += resutl.experience;
			//save units exps
            for (int i = 0; i < m_TemporarilyUnitExp.Length; i++)
                m_TemporarilyUnitExp[i] += resutl.experience;
            for (int i = 0; i < m_TemporarilyKillCounts.Length; i++)
                m_TemporarilyKillCounts[i] += resutl.attrCounts[i];
            //バトル勝利ミッションチェック
            App.Instance.PlayData.MissionCheck_WinBattleCount(1);
		}

        //continue the story after the battle
        if (m_BattleFlg) {
            StartCoroutine(TalkEvent());
        } else {
            m_SearchButton.gameObject.SetActive(true);
            m_MenuButton.gameObject.SetActive(true);
            m_RecoveryBtnInvalidSprite.gameObject.SetActive(false);

            // A boss battle has been won and no story follows, so the search ends.
            if (m_BossBattleFlg) {
                m_SearchButton.gameObject.SetActive(false);
                m_MenuButton.gameObject.SetActive(false);
                m_RecoveryBtnInvalidSprite.gameObject.SetActive(true);

                StartCoroutine(EndPerformance());
            }
        }

		//something visible
		IsShowLoadingScene = false;
        //Tutorial
        TutorialData.TutorialListData data = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.SEARCH);
        // Shows the search tutorial until it has been watched.
        if(!data.isWatch)
        {
            TutorialWindow tutorial = Window.FindWindow<TutorialWindow>();
            tutorial.Show();
            tutorial.TutorialSetup(data);
        }
    }

	/// <summary>
	/// Plays one walking step: hides the buttons, scrolls and centres the map on the next point,
	/// zooms and hops the background for one second, then dispatches the next event or ends the
	/// search.
	/// </summary>
	private IEnumerator OnSearchCoroutine()
	{
        m_SearchButton.gameObject.SetActive(false);
        m_MenuButton.gameObject.SetActive(false);
        m_RecoveryBtnInvalidSprite.gameObject.SetActive(true);
        
        //サーチ中表示
        m_MessageLabel.text = "探索中...";

        

		//scale calcultation
		Vector3 startScale = m_BGPanel.transform.localScale;
		// The background grows by 10% over the step.
		Vector3 endScale = m_BGPanel.transform.localScale * 1.1f;

        //文字送り
        m_MapScrollView.Scroll(Time.deltaTime / 0.5f);
        // Each point sits at original child index 2k, which becomes (2n-2)-2k after the reversal,
        // with n events. With n = 4 and m_NowMapPoint = 1 the index is 4+2-2 = 4, the second point
        // sprite, which matches the event m_WalkStep reaches below.
        m_CenterOnChild.CenterOn(m_MapItemParentObj.transform.GetChild(m_EventContents.Count + (m_EventContents.Count - 2) - (m_NowMapPoint * 2)).transform);
        m_NowMapPoint++;

        //footstep se
        SoundManager.PlaySE("探索足音");

		//animation setup
		float effectTime = 1f;
		float time = 0f;
		// Clamping time to effectTime makes the equality check below exact, so the last frame
		// lands on ratio 1.
		while (true) {
			time += Time.deltaTime;		
			if (time >= effectTime)
				time = effectTime;

			//local scale
			float ratio = time / effectTime;
			m_BGPanel.transform.localScale
					= Vector3.Lerp (startScale, endScale, ratio);
            //ピョンピョン
            Vector3 pos = new Vector3(0, Mathf.Sin((ratio) * Mathf.PI * 3) * 20, 0);
            m_BGPanel.transform.localPosition = pos;
			
			if (time == effectTime)
				break;

			yield return null;
		}

		//progress when animation end
		m_WalkStep ++;

		//divided event contents
		string[] ec = m_EventContents [m_WalkStep].Split ("\t".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);

		//show
		if (m_WalkStep <= m_MaxMapNum)
			OnNowMapPoint (ec);
		else
			StartCoroutine (EndPerformance ());

	}

	/// <summary>
	/// Handles one event line by its kind in ec[1]. Each branch either re-enables the buttons
	/// itself or starts a coroutine that does so or leaves the scene. Any exception restores the
	/// buttons and logs the message.
	/// </summary>
	private void OnNowMapPoint(string[] ec)
	{
        try
        {
            //explanation of Event
            if (ec[1] == "ITEMGET")
            {
                try
                {
                    // Number of candidate fields after the kind, that is ec.Length - 2.
                    int num = 0;
                    for (int i = 2; i < ec.Length; i++)
                    {
                        num++;
                    }
                    float[] proArray = new float[num];
                    for (int i = 0; i < num; i++)
                    {
                        // Each candidate is "id,min,max,weight"; a candidate with fewer than four
                        // parts keeps weight 0.
                        string[] ecPro = ec[i + 2].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        if (ecPro.Length >= 4)
                            proArray[i] = float.Parse(ecPro[3]);
                    }

                    // Choose returns an index into the candidates, and 2 is added to turn it back
                    // into a field index. With weights 3 and 1, ec[2] is picked 75% of the time.
                    num = (int)Choose(proArray) + 2;

                    string[] itemIDArray = ec[num].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    int count = 0;
                    // Random.Range with ints excludes the maximum, so "205,1,4,50" gives 1 to 3;
                    // with fewer than four parts the count stays 0.
                    if (itemIDArray.Length >= 4)
                        count = UnityEngine.Random.Range(int.Parse(itemIDArray[1]), int.Parse(itemIDArray[2]));

					bool isNewItem = false;
                    if (m_TemporarilyDropItemDatas.Count <= 0)
                    {
                        m_TemporarilyDropItemDatas.Add(DropItemData.Create(uint.Parse(itemIDArray[0]), count));
                    }
                    else
                    {
                        // IDs 101–999 are matched against ITEM entries and 10001–19999 against
                        // UNIT entries. A match adds the count and stops; otherwise a new entry is
                        // appended below. IDs outside both ranges are always appended.
                        for (int i = 0; i < m_TemporarilyDropItemDatas.Count; i++)
                        {
                            if (101 <= uint.Parse(itemIDArray[0]) && uint.Parse(itemIDArray[0]) < 1000)
                            {
                                if (m_TemporarilyDropItemDatas[i].Type == DropItemData.TYPE.ITEM)
                                {
                                    if (m_TemporarilyDropItemDatas[i].BaseItem.ID == App.Instance.FindItem(uint.Parse(itemIDArray[0])).ID)
                                    {
									    m_TemporarilyDropItemDatas [i].Count += count;
                                        isNewItem = false;
                                        break;
                                    }
								else { isNewItem = true; }
                                }
							else if (i + 1 == m_TemporarilyDropItemDatas.Count)
							{
							    isNewItem = true;
							}
							else { continue; }
                            }
                        else if (10001 <= uint.Parse(itemIDArray[0]) && uint.Parse(itemIDArray[0]) < 20000)
                        {
                            if (m_TemporarilyDropItemDatas[i].Type == DropItemData.TYPE.UNIT)
                            {
                                if (m_TemporarilyDropItemDatas[i].BaseUnit.ID == App.Instance.FindUnit(uint.Parse(itemIDArray[0])).ID)
                                {
								    m_TemporarilyDropItemDatas [i].Count += count;
								    isNewItem = false;
                                    break;
                                }
							else { isNewItem = true; }
                            }
							else if (i + 1 == m_TemporarilyDropItemDatas.Count)
							{
							    isNewItem = true;
							}
							else { continue; }
                        }
                        else
                        {
						isNewItem = true;
                        }
                    }
					if (isNewItem == true) 
					{
						m_TemporarilyDropItemDatas.Add (DropItemData.Create (uint.Parse (itemIDArray [0]), count));
					}
                }

				// The ID range decides whether the message names an item or a unit, and a failed
				// lookup reports that nothing was found.
				uint itemType = uint.Parse(itemIDArray[0]);
                if (101 <= itemType && itemType < 1000)
                {
                    Item item = App.Instance.FindItem(itemType);
                    if (item != null)
                        m_MessageText = "アイテム[" + item.Name + "]を" + count + "個ゲット！";
                    else
                        m_MessageText = "何も見つかりませんでした。";
                }
                else if (10001 <= itemType && itemType < 20000)
                {
                    Unit unit = App.Instance.FindUnit(itemType);
                    if (unit != null)
                        if (unit.JobName == "none")
                            m_MessageText = "ユニット[" + unit.Name + "]を" + count + "体ゲット！";
                        else
                            m_MessageText = "ユニット[" + unit.JobName + " " + unit.Name + "]を" + count + "体ゲット！";
                    else
                        m_MessageText = "何も見つかりませんでした。";
                }
                else
                    m_MessageText = "何も見つかりませんでした。";

                StartCoroutine(ItemGetEvent());
            }
            catch (Exception)
            {
                // The maximum is excluded here as well.
                int count = UnityEngine.Random.Range(int.Parse(ec[3]), int.Parse(ec[4]));

				bool isNewItem = false;
				if (m_TemporarilyDropItemDatas.Count <= 0) {
					m_TemporarilyDropItemDatas.Add (DropItemData.Create (uint.Parse (ec [2]), count));
				} else {
                    for (int i = 0; i < m_TemporarilyDropItemDatas.Count; i++) {
                        if (101 <= uint.Parse(ec[2]) && uint.Parse(ec[2]) < 1000) {
                            if (m_TemporarilyDropItemDatas[i].BaseItem.ID == App.Instance.FindItem(uint.Parse(ec[2])).ID) {
                                m_TemporarilyDropItemDatas[i].Count += count;
                                isNewItem = false;
                                break;
                            }
                        } else if (10001 <= uint.Parse(ec[2]) && uint.Parse(ec[2]) < 20000) {
                            if (m_TemporarilyDropItemDatas[i].BaseUnit.ID == App.Instance.FindUnit(uint.Parse(ec[2])).ID) {
                                m_TemporarilyDropItemDatas[i].Count += count;
                                isNewItem = false;
                                break;
                            }
                        } else {
							isNewItem = true;
                        }
					}
					if (isNewItem == true) {
						m_TemporarilyDropItemDatas.Add (DropItemData.Create (uint.Parse (ec [2]), count));
					}
				}

                // The message is built from FindItem for both ID ranges.
                Item item2 = App.Instance.FindItem(uint.Parse(ec[2]));
                if (item2 != null)
                {
                    if (101 <= item2.ID && item2.ID < 1000)
                        m_MessageText = "アイテム[" + item2.Name + "]を" + count + "個をゲット！";
                    else if (10001 <= item2.ID && item2.ID < 20000)
                        m_MessageText = "ユニット[" + item2.Name + "]を" + count + "体をゲット！";
                }
                else
                    m_MessageText = "何も見つかりませんでした。";

                StartCoroutine(ItemGetEvent());
            }
        }
		else if (ec [1] == "BATTLE") {
			//battle encounter
			m_BattleSceneParam = new BattleSceneParameter ();
			// Winning returns here so the search can continue.
			m_BattleSceneParam.WinNextSceneType = typeof(SearchScene);
			if (ec.Length <= 3) {
				if (ec [2].Contains ("battle")) {
					m_BattleSceneParam.BattleSceneFile = ec [2];
					StartCoroutine (BattleEvent ());
				}
			} else if (ec.Length == 4) {
				if (ec [2].Contains ("battle")) {
					m_BattleSceneParam.BattleSceneFile = ec [2];
					if (m_ScenarioClearFlg == false) {
						StartCoroutine (StoryAndBattleEvent (null, ec [3]));
					} else {
						StartCoroutine (BattleEvent ());
					}
				} else if (ec [2].Contains ("scenario")) {
					m_BattleSceneParam.BattleSceneFile = ec [3];
					if (m_ScenarioClearFlg == false) {
						StartCoroutine (StoryAndBattleEvent (ec [2], null));
					} else {
						StartCoroutine (BattleEvent ());
					}
				}
			} else if (ec.Length == 5) {
				if (m_ScenarioClearFlg == false) {
					m_BattleSceneParam.BattleSceneFile = ec [3];
					StartCoroutine (StoryAndBattleEvent (ec [2], ec [4]));
				} else {
					m_BattleSceneParam.BattleSceneFile = ec [3];
					StartCoroutine (BattleEvent ());
				}
			}
        }
        else if (ec[1] == "TALKEVENT")
        {
			// The story name goes into m_Params before the manager is set up. The drop list passed
			// is the same List object as m_TemporarilyDropItemDatas.
			if (m_ScenarioClearFlg == false) {
				//event story encounter
				m_Params.ScenarioFileName = ec [2];

				m_Params.EventStoryDropItemDatas = m_TemporarilyDropItemDatas;
				//setup scene item
				m_SearchSceneManager.Setup (m_Params);

				StartCoroutine (TalkEvent ());
			} else {
				m_BattleSceneParam = new BattleSceneParameter ();
				// A cleared TALKEVENT with exactly four fields fights the battle in ec[3]; any
				// other length picks a RandomBattle entry, with the upper bound excluded so every
				// index is reachable.
				if (ec.Length > 3 && ec.Length < 5) {
					m_BattleSceneParam.BattleSceneFile = ec [3];
				} else {
					m_BattleSceneParam.BattleSceneFile = m_RandomBattles [UnityEngine.Random.Range (0, m_RandomBattles.Length)];
				}
                StartCoroutine (BattleEvent ());
			}

        }
        else if (ec[1] == "NONE")
        {
            //nothing have
            m_MessageText = "何も見つかりませんでした";
            m_MessageLabel.text = m_MessageText;

            m_SearchButton.gameObject.SetActive(true);
            m_MenuButton.gameObject.SetActive(true);
            m_RecoveryBtnInvalidSprite.gameObject.SetActive(false);
        }
        else if (ec[1] == "CHANGEBG")
        {
            try
            {
                //background change event
				if (m_BGTextures.ContainsKey (ec [2])) {
					m_TemporarilyBgTexture = m_BGTextures [ec [2]];

					if (ec.Length > 3) {
						m_AreaNameText = ec [3];
					}

					m_MessageText = "エリアを移動しました。";

					StartCoroutine (ChangeBG ());
				} else {
					//nothing have
					m_MessageText = "何も見つかりませんでした";
					m_MessageLabel.text = m_MessageText;

					m_SearchButton.gameObject.SetActive (true);
					m_MenuButton.gameObject.SetActive (true);
					m_RecoveryBtnInvalidSprite.gameObject.SetActive (false);
				}

            }
            catch(Exception e)
            {
                m_MessageText = "何も見つかりませんでした";
                m_MessageLabel.text = m_MessageText;

                m_SearchButton.gameObject.SetActive(true);
                m_MenuButton.gameObject.SetActive(true);
                m_RecoveryBtnInvalidSprite.gameObject.SetActive(false);
                OnError(e.Message);
            }            
        }
        else if (ec[1] == "BOSS")
        {
            //boss battle encount
            m_BattleSceneParam = new BattleSceneParameter();
            m_BossBattleFlg = true;
            m_HomeBackFlg = true;
            if (ec.Length <= 5)
            {
                if (ec[2].Contains("battle"))
                {
                    m_BattleSceneParam.BattleSceneFile = ec[2];
                    m_BattleSceneParam.WinNextSceneType = typeof(HomeScene);
					// Without a following story, winning goes to HomeScene, so the manager is
					// destroyed before leaving.
					Destroy (m_SearchSceneManager.gameObject);
					m_ClearLargeNum = int.Parse(ec[3]);
					m_ClearSmalleNum = int.Parse(ec[4]);
					if(ec.Length > 5)
					{
						m_UnlockLargeNum = int.Parse(ec[5]);
						m_UnlockSmalleNum = int.Parse(ec[6]);
					}

					StartCoroutine(BattleEvent());
                }
            }
            else if (ec.Length == 6)
            {
				m_ClearLargeNum = int.Parse(ec[4]);
				m_ClearSmalleNum = int.Parse(ec[5]);
				if(ec.Length > 6)
				{
					m_UnlockLargeNum = int.Parse(ec[6]);
					m_UnlockSmalleNum = int.Parse(ec[7]);
				}
				if (ec[2].Contains("scenario"))
                {
                    m_BattleSceneParam.BattleSceneFile = ec[3];
                    m_BattleSceneParam.WinNextSceneType = typeof(HomeScene);
					if (m_ScenarioClearFlg == false)
					{
						StartCoroutine (StoryAndBattleEvent (ec [2], null));
					}
					else
					{
						Destroy (m_SearchSceneManager.gameObject);
						StartCoroutine (BattleEvent ());
					}
                    
                }
                else if (ec[2].Contains("battle"))
                {
                    m_BattleSceneParam.BattleSceneFile = ec[2];
					// With a story after the boss battle, the win must come back here to play it,
					// so the home-back flag is cleared.
					if (m_ScenarioClearFlg == false)
					{
						m_HomeBackFlg = false;
						m_BattleSceneParam.WinNextSceneType = typeof(SearchScene);
						StartCoroutine (StoryAndBattleEvent (null, ec [3]));
					}
					else
					{
						m_BattleSceneParam.WinNextSceneType = typeof(HomeScene);

						Destroy (m_SearchSceneManager.gameObject);
						StartCoroutine (BattleEvent ());
					}
                    
                }
            }
            else if (ec.Length == 7)
            {
				m_ClearLargeNum = int.Parse(ec[5]);
				m_ClearSmalleNum = int.Parse(ec[6]);
				if(ec.Length > 7)
				{
					m_UnlockLargeNum = int.Parse(ec[7]);
					m_UnlockSmalleNum = int.Parse(ec[8]);
				}
				m_BattleSceneParam.BattleSceneFile = ec[3];
				if (m_ScenarioClearFlg == false)
				{
					m_HomeBackFlg = false;
					m_BattleSceneParam.WinNextSceneType = typeof(SearchScene);
					StartCoroutine (StoryAndBattleEvent (ec [2], ec [4]));
				}
				else
				{
					m_BattleSceneParam.WinNextSceneType = typeof(HomeScene);

					Destroy (m_SearchSceneManager.gameObject);
					StartCoroutine (BattleEvent ());
				}
            }
            // Everything collected so far travels with the battle parameters, so the scene reached
            // after a boss win receives the rewards.
            m_BattleSceneParam.LastButtleFlg = m_HomeBackFlg;
            m_Params.playerEXP = m_TemporarilyPlayerExp;
			m_Params.unitsEXP = m_TemporarilyUnitExp;
            m_Params.KillCounts = m_TemporarilyKillCounts;
			m_Params.dropItemDatas = m_TemporarilyDropItemDatas;
			m_Params.ClearLargeNum = m_ClearLargeNum;
			m_Params.ClearSmallNum = m_ClearSmalleNum;
			// When the parameters carry no sub-scenario, it is looked up from the clear numbers;
			// an unknown large number leaves it null.
			if(m_Params.subScenarioData == null)
			{
				PlayData.ScenarioData data = App.Instance.PlayData.FindScenarioData(m_ClearLargeNum);
				if(data != null)
				{
					PlayData.ScenarioData.SubScenarioData subData = data.FindScenarioItem((uint) m_ClearSmalleNum);
					m_Params.subScenarioData = subData;
				}
			}
            m_BattleSceneParam.SearchParam = m_Params;
        }
        else if(ec[1] == "RESULT")
		{
			//result item
			App.Instance.PlayData.SetScenarioClear(int.Parse(ec[2]), int.Parse(ec[3]), true);
			if(ec.Length >= 6)
			{
				App.Instance.PlayData.SetScenarioUnlock(int.Parse(ec[4]), int.Parse(ec[5]), true);
			}

			StartCoroutine(EndPerformance());
		}
        }
        catch(Exception e)
        {
            m_SearchButton.gameObject.SetActive(true);
            m_MenuButton.gameObject.SetActive(true);
            m_RecoveryBtnInvalidSprite.gameObject.SetActive(false);
            OnError(e.Message);
        }
    }

    /// <summary>
    /// Shows the area banner, fades the background to half alpha over 0.7 s, swaps the texture,
    /// ramps alpha from 0 back to 1 over 0.5 s, then fades the banner out and restores the buttons.
    /// </summary>
    private IEnumerator ChangeBG()
    {
        m_AreaNameBackSprite.gameObject.SetActive(true);
        if(m_AreaNameText == string.Empty)
        {
            // An empty name falls back to a fixed banner text.
            m_AreaNameText = "New Area";
        }
        m_AreaNameLabel.text = m_AreaNameText;
        TweenAlpha ta = m_AreaNameBackSprite.gameObject.GetComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.duration = 1;
        ta.PlayForward();


		float effectTime = 0.7f;
		float time = 0f;
		while (true) {
			time += Time.deltaTime;		
			if (time >= effectTime)
				time = effectTime;

			//opacitiy
			float ratio = time / effectTime;
			// Alpha goes from 1 to 0.5 as the ratio goes from 0 to 1.
			m_BGPanel.alpha = 1 - (ratio * 0.5f);

			if (time == effectTime)
				break;

			yield return null;
		}

        //BGテクスチャ変更
        m_BGTexture.mainTexture = m_TemporarilyBgTexture;

        //panel reset
        m_BGPanel.transform.localPosition = Vector3.zero;
        m_BGPanel.transform.localScale = Vector3.one;


		effectTime = 0.5f;
		time = 0f;
		while (true) {
			time += Time.deltaTime;		
			if (time >= effectTime)
				time = effectTime;

			//表示
			float ratio = time / effectTime;
			// Alpha starts again from near 0 rather than 0.5, so the new texture fades in from
			// almost invisible.
			m_BGPanel.alpha = ratio * 1f;

			if (time == effectTime)
				break;

			yield return null;
		}

        yield return new WaitForSeconds(0.5f);
    
        // Fades the banner out; it is hidden once the 1-second wait below ends.
        TweenAlpha.Begin(m_AreaNameBackSprite.gameObject, 0.5f, 0);
        ta.from = 1;
        ta.to = 0;
        ta.duration = 1;
        ta.PlayForward();


        yield return new WaitForSeconds(1f);
        m_AreaNameBackSprite.gameObject.SetActive(false);



        //sync alpha
        m_BGPanel.alpha = 1;

        m_MessageLabel.text = m_MessageText;

        m_SearchButton.gameObject.SetActive(true);
        m_MenuButton.gameObject.SetActive(true);
        m_RecoveryBtnInvalidSprite.gameObject.SetActive(false);

        yield return null;
    }

	/// <summary>
	/// Shows the item window, plays the chest sound after 0.5 s, waits for the animation to stop,
	/// hides the window, then shows the message and, 0.5 s later, the buttons.
	/// </summary>
	private IEnumerator ItemGetEvent()
	{
        Window.FindWindow<SearchItemGetPerformanceWindow>().Show();
        yield return new WaitForSeconds(0.5f);
        //SE
        SoundManager.PlaySE("探索宝箱Open");        
        // Waits one frame so the animation has started before isPlaying is polled.
        yield return new WaitForEndOfFrame();

        //wait the end of animation
        while (m_ItemGetPerformanceAnim.isPlaying)
            yield return new WaitForEndOfFrame();

        //finish animation
        if (m_ItemGetPerformanceAnim.isPlaying == false)
        {
            Window.FindWindow<SearchItemGetPerformanceWindow>().Hide();
            yield return new WaitForSeconds(0.3f);
            m_MessageLabel.text = m_MessageText;
            yield return new WaitForSeconds(0.5f);
            m_SearchButton.gameObject.SetActive(true);
            m_MenuButton.gameObject.SetActive(true);
            m_RecoveryBtnInvalidSprite.gameObject.SetActive(false);
        }
        
		yield return null;
	}

	/// <summary>
	/// Plays the story prepared in m_Params and waits until the story window closes.
	/// </summary>
	private IEnumerator TalkEvent()
	{
		//Story Start
		m_SearchSceneManager.PlayStoryEvent ();

		// A story after a boss win: its drops are merged and the search ends.
		if (m_BossBattleFlg == true && m_BattleFlg == true) {
			yield return new WaitForSeconds (2f);

			while ((Window.FindWindow<EventStoryWindow> ().gameObject.activeSelf) == true) {
				yield return null;
			}

			m_TemporarilyDropItemDatas.AddRange (m_Params.EventStoryDropItemDatas);
			StartCoroutine (EndPerformance ());

			yield return null;
		} else {
			//hide blank in order to wait disable story window
			yield return new WaitForSeconds (2f);

			//loop story
			while (true) {
				//check disable story window
				if (((Window.FindWindow<EventStoryWindow> ().gameObject.activeSelf)) == false) {
					// Reads as (no boss and no battle) or battle. It excludes only a boss story
					// before its battle, where StoryAndBattleEvent goes on into the fight and the
					// buttons must stay hidden.
					if (m_BossBattleFlg == false && m_BattleFlg == false || m_BattleFlg == true) {
						m_TemporarilyDropItemDatas.AddRange (m_Params.EventStoryDropItemDatas);

						m_SearchButton.gameObject.SetActive (true);
						m_MenuButton.gameObject.SetActive (true);
						m_RecoveryBtnInvalidSprite.gameObject.SetActive (false);
						m_BattleFlg = false;
					}

					break;
				}

				yield return null;
			}
			yield return null;
		}

		yield return null;
	}

	private IEnumerator BattleEvent()
	{
        // Ordinary battles return here on a win and go home on a loss; a boss keeps the targets
        // set in OnNowMapPoint.
        if(m_BossBattleFlg == false)
            m_BattleSceneParam.WinNextSceneType = typeof(SearchScene);
        if (m_BossBattleFlg == false)
            m_BattleSceneParam.LoseNextSceneType = typeof(HomeScene);
		
		//get a file name associated with image
		try	{
            // The battle uses the current background's name; when none is available it uses "309"
            // and logs the exception.
            m_BattleSceneParam.BackGroundImage = Path.GetFileNameWithoutExtension(m_BGTexture.mainTexture.name);
		} catch (Exception e) {
            m_BattleSceneParam.BackGroundImage = Path.GetFileNameWithoutExtension("309");
           
			Debug.Log (e);
		}

		//save title infomation
		m_BattleSceneParam.MainTitle = m_TittleLabel.text;
		m_BattleSceneParam.SubTitle = m_SubTittleLabel.text;

        m_SearchButton.gameObject.SetActive(false);
        m_MenuButton.gameObject.SetActive(false);
        m_RecoveryBtnInvalidSprite.gameObject.SetActive(true);

        //バトルチュートリアル
        TutorialData.TutorialListData tld = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.BATTLE);
        // Shows the battle tutorial until it is watched, polling until it closes, with 0.3 s
        // pauses on each side.
        if (!tld.isWatch)
        {
            TutorialWindow tutorial = Window.FindWindow<TutorialWindow>();
            tutorial.Show();
            tutorial.TutorialSetup(tld);
            yield return new WaitForSeconds(0.3f);
            while (true)
            {
                if (!tutorial.IsShowed)
                {
                    break;
                }
                yield return null;
            }
            yield return new WaitForSeconds(0.3f);
        }

        //enable battle in animation
        SoundManager.StopSE();
        m_BattleInAnimObj.SetActive (true);
		SoundManager.PlaySE ("探索BattleStart");

        // The short wait lets the battle-in animation start before isPlaying is polled.
        yield return new WaitForSeconds(0.1f);

        //wait the end of in animation
        while (m_BattleInAnim.isPlaying)
            yield return new WaitForEndOfFrame();

        //this animation is shorter than battle scene load, so load battlescene in animation 
        if (m_BattleInAnim.isPlaying == false)
        {
            // Counts and saves the battle before the scene changes.
            App.Instance.PlayData.Info.BattlePlayCount++;
            App.Instance.PlayData.SaveUserInfoData();
            SceneManager.Instance.ChangeScene<BattleScene>(m_BattleSceneParam, false);
        }

		yield return null;
	}

	/// <summary>
	/// Optionally plays a story before the battle and queues one for after it, then runs the same
	/// tutorial, animation and scene change as BattleEvent.
	/// </summary>
	private IEnumerator StoryAndBattleEvent (string beforeStory = null, string afterStory = null)
	{
		m_SearchButton.gameObject.SetActive(false);
		m_MenuButton.gameObject.SetActive(false);
		m_RecoveryBtnInvalidSprite.gameObject.SetActive(true);

		if (beforeStory != null) {
			if (m_BossBattleFlg == false) {
				// For a non-boss battle the flag is set here, and TalkEvent clears it again when
				// this story ends.
				m_BattleFlg = true;
			}

			//event story encounter
			m_Params.ScenarioFileName = beforeStory;

			m_Params.EventStoryDropItemDatas = m_TemporarilyDropItemDatas;

            // Tells the story manager that this story belongs to an event.
            m_Params.nowEventStory = true;
			//setup scene item
			m_SearchSceneManager.Setup (m_Params);

			// Waits for the before-story to finish before preparing the battle.
			yield return StartCoroutine (TalkEvent ());
		}


		while (true) {
			if (((Window.FindWindow<EventStoryWindow> ().gameObject.activeSelf)) == false) {
				//get a file name associated with image
				try {
                    m_BattleSceneParam.BackGroundImage = Path.GetFileNameWithoutExtension(m_BGTexture.mainTexture.name);
				} catch (Exception e) {
                    m_BattleSceneParam.BackGroundImage = Path.GetFileNameWithoutExtension("309");
					Debug.Log (e);
				}

				//save title infomation
				m_BattleSceneParam.MainTitle = m_TittleLabel.text;
				m_BattleSceneParam.SubTitle = m_SubTittleLabel.text;

				// With an after-story the win must return here; m_BattleFlg makes Show start
				// TalkEvent with the story set up just below.
				if (afterStory != null) {
					m_BattleSceneParam.WinNextSceneType = typeof(SearchScene);
					m_BattleSceneParam.LoseNextSceneType = typeof(HomeScene);

					m_BattleFlg = true;
					//event story encounter
					m_Params.ScenarioFileName = afterStory;

					//setup scene item
					m_SearchSceneManager.Setup (m_Params);
				} else {
					// A boss battle with no after-story goes straight home on a win, so the
					// manager is destroyed now.
					if (m_BossBattleFlg == true) {
						//destory
						Destroy (m_SearchSceneManager.gameObject);
					}
				}

				//バトルチュートリアル
				TutorialData.TutorialListData tld = App.Instance.PlayData.TutorialData.FindTutorialListData (TutorialData.TUTORIAL_ID.BATTLE);
				if (!tld.isWatch) {
					TutorialWindow tutorial = Window.FindWindow<TutorialWindow> ();
					tutorial.Show ();
					tutorial.TutorialSetup (tld);
					yield return new WaitForSeconds (0.3f);
					while (true) {
						if (!tutorial.IsShowed) {
							break;
						}
						yield return null;
					}
					yield return new WaitForSeconds (0.3f);
				}

				//enable battle in animation
				LoadingWindow.Hide ();
				SoundManager.StopSE ();
				m_BattleInAnimObj.SetActive (true);
				SoundManager.PlaySE ("探索BattleStart");

				yield return new WaitForSeconds (0.1f);

				//wait the end of in animation
				while (m_BattleInAnim.isPlaying)
					yield return new WaitForEndOfFrame ();

				//this animation is shorter than battle scene load, so load battlescene in animation 
				if (m_BattleInAnim.isPlaying == false) {
					App.Instance.PlayData.Info.BattlePlayCount++;
					App.Instance.PlayData.SaveUserInfoData ();
					SceneManager.Instance.ChangeScene<BattleScene> (m_BattleSceneParam, false);
				}
				break;
			}

			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Plays the victory animation and music, waits 3 s, then writes the rewards and clear and
	/// unlock flags and changes to HomeScene.
	/// </summary>
	private IEnumerator EndPerformance()
	{
        endAnim.gameObject.SetActive(true);
        SoundManager.PlayBGM("Battle_勝利", false);

        yield return new WaitForSeconds(3f);

		m_Params.playerEXP = m_TemporarilyPlayerExp;
		m_Params.unitsEXP = m_TemporarilyUnitExp;
        //敵撃破ミッションチェック
        App.Instance.PlayData.MissionCheck_KillEnemy(m_TemporarilyKillCounts);
        m_Params.dropItemDatas = m_TemporarilyDropItemDatas;
		// Uses the clear and unlock numbers a BOSS line set, or their default 0.
		App.Instance.PlayData.SetScenarioClear (m_ClearLargeNum, m_ClearSmalleNum, true);
		App.Instance.PlayData.SetScenarioUnlock (m_UnlockLargeNum, m_UnlockSmalleNum, true);
		if(m_Params.subScenarioData == null)
		{
			PlayData.ScenarioData scenarioData = App.Instance.PlayData.FindScenarioData(m_ClearLargeNum);
			if(scenarioData != null)
			{
				PlayData.ScenarioData.SubScenarioData subScenarioData = scenarioData.FindScenarioItem((uint) m_ClearSmalleNum);
				m_Params.subScenarioData = subScenarioData;
			}
		}
		Destroy (m_SearchSceneManager.gameObject);
		SceneManager.Instance.ChangeScene<HomeScene> (m_Params, true);

		yield return null;
	}

	/// <summary>
	/// Opens the search menu for this scene and pauses time.
	/// </summary>
	public void OnClickMenuButton()
	{
		//Menu Dialog setup
		//if user hit the menu button, pause game
		SearchMenuWindow menu = Window.FindWindow<SearchMenuWindow>();
		menu.Setup(this);
		menu.Show();
		Pause();
	}

	public void OnClickRecoveryButton(SetRecoveryTargetUnit target)
	{
		// Records which unit icon was pressed, by its position among its siblings.
		ClickUnitIconNum = target.RecoveryTargetUnit.gameObject.transform.GetSiblingIndex();
       
        SEARecoveryMenuWindow recMenu = Window.FindWindow<SEARecoveryMenuWindow>();
        recMenu.Setup(this);
        recMenu.Show();
    }

	public void Pause()
	{
		m_Pause = true;
		// A time scale of 0 stops Time.deltaTime-driven loops and WaitForSeconds, freezing every
		// running step.
		Time.timeScale = 0f;

        m_MenuButton.gameObject.SetActive(false);
    }

	public void Resume()
	{
		m_Pause = false;
		Time.timeScale = 1f;

        m_MenuButton.gameObject.SetActive(true);
    }

	/// <summary>
	/// Normal time is restored before leaving, since Pause may have set the scale to 0.
	/// </summary>
	public void Retire()
	{
		//pause
		m_Pause = true;
		Time.timeScale = 1f;

		Destroy (m_SearchSceneManager.gameObject);
		SceneManager.Instance.ChangeScene <HomeScene> (null, true);
	}


    /// <summary>
    /// Returns an index picked in proportion to the weights. For [3, 1] the total is 4: a random
    /// point of 3.5 fails 3.5 &lt; 3, becomes 0.5, then passes 0.5 &lt; 1, so the result is 1.
    /// </summary>
    private float Choose(float[] probs)
    {
        float total = 0;

        foreach (float elem in probs)
        {
            total += elem;
        }

        float randomPoint = UnityEngine.Random.value * total;

        for (int i = 0; i < probs.Length; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        // Reached when the point equals the total, since Random.value can return 1, or when every
        // weight is 0; the last index is returned.
        return probs.Length - 1;
    }
}
