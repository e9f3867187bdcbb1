/*
 * Plays a scripted story scene: it loads a scenario text from an asset bundle, scans it for the
 * character and background bundles it names, and loads those into dictionaries keyed by short
 * names. Setup stores the parameters, Loading fills m_ScenarioScripts and the asset tables, and
 * Show then starts ScenarioCoroutine over those lines, so Show depends on Loading having run. The
 * coroutine runs one comma-separated command per line and drives the message panel, talk balloon,
 * character panels, fades, sound and save data. Taps and buttons talk to the running coroutine
 * only through the m_WaitOnTap and m_Skip flags. When the lines run out, it changes to HomeScene
 * and passes m_Params, which may carry the collected rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;



public class StoryScene : GameScene
{
    [SerializeField]
    private UITexture m_BGTexture = null;

    [SerializeField]
    private UITexture m_IMGTexture = null;

    [SerializeField]
    private ADVTalkBalloon m_TalkBalloon = null;

    [SerializeField]
    private ADVCharacterPanel m_CharacterPanelOrg = null;

    [SerializeField]
    private ADVMessagePanel m_MessagePanel = null;

    /// <summary>
    /// 文字送りスピード変更ボタン
    /// </summary>
    [SerializeField]
    private UIButton m_WriteSpeedChangeButton = null;

    /// <summary>
    /// スキップボタン
    /// </summary>
    [SerializeField]
    private UIButton m_SkipButton = null;

    /// <summary>
    /// 通常速度表示
    /// </summary>
    private GameObject m_NomalSpeedLabelObj;

    /// <summary>
    /// 早送り速度表示
    /// </summary>
    private GameObject m_FastSpeedLabelObj;

    /// <summary>
    /// 文字送りスピード変更のスプライト
    /// </summary>
    private UISprite m_WriteSpeedChangeButtonSprite;

    /// <summary>
    /// 終了時アニメーション
    /// </summary>
    [SerializeField]
    private GameObject endAnim;

    /// <summary>
    /// Assigned in Setup with an 'as' cast, so it is null for any other parameter type. Loading
    /// replaces a null with a default scenario.
    /// </summary>
    StorySceneParameter m_Params;

    /// <summary>
    /// One slot per screen position, indexed by the integer value of the POS returned by
    /// GetCharacterPos. A null slot means no character is shown there.
    /// </summary>
    ADVCharacterPanel[] m_CharacterPanels = new ADVCharacterPanel[3];
    /// <summary>
    /// キャラクターのアトラス
    /// </summary>
    Dictionary<string, UIAtlas> m_CharacterAtlases = new Dictionary<string, UIAtlas>();
    /// <summary>
    /// Keyed by the bundle file name minus its first character. For example, bundle "adv/bg/b12" is
    /// stored under "12", which is the value a "BG,12" line looks up.
    /// </summary>
    Dictionary<string, Texture> m_BGTextures = new Dictionary<string, Texture>();

    /// <summary>
    /// シナリオ画像
    /// </summary>
    Dictionary<string, Texture> m_ImageTextures = new Dictionary<string, Texture>();

    /// <summary>
    /// Bundle asset path built from the scenario name, e.g. "adv/scenario001-01.txt" for the
    /// default.
    /// </summary>
    string m_ScenarioFileName = string.Empty;
    /// <summary>
    /// Bundle names collected by CheckUseAssets; Loading concatenates all three arrays into one
    /// load list.
    /// </summary>
    string[] m_UseCharacters = null;
    string[] m_UseBGs = null;
    string[] m_UseIMGs = null;

    /// <summary>
    /// Scenario lines with blank lines removed; each line is parsed again by ScenarioCoroutine as
    /// it runs.
    /// </summary>
    string[] m_ScenarioScripts = null;

    /// <summary>
    /// Set by MSG and TALK, which then spin each frame until it is cleared by a tap on finished
    /// text, the skip button, CLEARCHECK or skip mode.
    /// </summary>
    bool m_WaitOnTap = false;

    /// <summary>
    /// When true, scenario waits use a scale of 0.5 and the typewriter shows 80 instead of 40
    /// characters per second. The coroutine reads it at the start of each line, so a toggle takes
    /// effect on the next line.
    /// </summary>
    bool m_TypewriteSpeedUp = false;

    /// <summary>
    /// スキップ
    /// </summary>
    bool m_Skip = false;

    /// <summary>
    /// While true, ScenarioCoroutine ignores every line until it reaches CHECKEND.
    /// </summary>
    bool m_ClearCheck;

    /// <summary>
    /// 一時的に登録するアイテム報酬
    /// </summary>
    List<DropItemData> m_TemporarilyDropItemDatas = new List<DropItemData>();

    /// <summary>
    /// Sets IsShowLoadingScene to false after the base initialisation.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        IsShowLoadingScene = false;
    }

    /// <summary>
    /// Hides the panels until the script shows them. m_CharacterPanelOrg stays hidden because it is
    /// only a template that gets cloned for each position.
    /// </summary>
    protected override void Start()
    {
        m_TalkBalloon.gameObject.SetActive(false);
        m_MessagePanel.gameObject.SetActive(false);
        m_CharacterPanelOrg.gameObject.SetActive(false);
        m_SkipButton.gameObject.SetActive(false);

        m_WriteSpeedChangeButton.normalSprite = "adv_speed1";
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="param">パラメータ</param>
    public override void Setup(SceneParameter param)
    {
        // Skip and rewards are reset for each run. A new list is created instead of clearing the
        // old one, so a list already handed to a previous parameter object through dropItemDatas
        // is left unchanged.
        base.Setup(param);
        //	パラメータ取得
        m_Params = param as StorySceneParameter;

        //スキップフラグをオフ
        m_Skip = false;

        //一時報酬を初期化
        m_TemporarilyDropItemDatas = new List<DropItemData>();

        //速度変更フラグを代入
        m_TypewriteSpeedUp = App.Instance.PlayData.Info.TypeWriterSpeed;
    }

    /// <summary>
    /// ローディング
    /// </summary>
    /// <param name="loadingScene">ローディングシーン</param>
    /// <returns>IEnumerator</returns>
    public override IEnumerator Loading(LoadingScene loadingScene)
    {
        // The GameObject is activated so StartCoroutine can run here, and it is deactivated again
        // once loading ends.
        HideChildren();
        gameObject.SetActive(true);
        IsLoaded = false;

        // Progress starts with a placeholder maximum and is reset to the real asset count once the
        // scenario has been scanned.
        loadingScene.MaxPoint = 10;
        loadingScene.Point = 0;

        //	使用データ初期化
        m_UseCharacters = null;
        m_UseBGs = null;
        m_UseIMGs = null;

        if (m_Params == null)
        {
            m_Params = new StorySceneParameter();
            m_Params.ScenarioFileName = "scenario001-01";
        }
        //	シナリオファイルの読み込み
        {
            // The scenario text comes from the "adv/scenario" bundle, which is unloaded as soon as
            // the text has been read.
            AssetBundlesLoader loader = new AssetBundlesLoader("adv/scenario");
            yield return StartCoroutine(loader.Load());
            AssetBundleRef bundleRef = loader.GetAssetBundle(0);
            m_ScenarioFileName = "adv/" + m_Params.ScenarioFileName + ".txt";
            Object obj = bundleRef.LoadAsset<Object>(m_ScenarioFileName, true);
            bundleRef.UnloadBundle();
            // Splitting on '\n' alone leaves a '\r' on CRLF lines. That is harmless because every
            // field is trimmed before use.
            m_ScenarioScripts = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

            //	シナリオからアセットを取得
            CheckUseAssets(m_ScenarioScripts, out m_UseCharacters, out m_UseBGs, out m_UseIMGs);

        }

        // Characters, backgrounds and images are loaded in that order, and each entry advances the
        // progress by one point.
        List<string> assets = new List<string>();
        assets.AddRange(m_UseCharacters);
        assets.AddRange(m_UseBGs);
        assets.AddRange(m_UseIMGs);

        loadingScene.MaxPoint = assets.Count;
        //	使用アセットを列挙してAssetBundlesLoaderを実行
        for (int i = 0; i < assets.Count; i++)
        {
            AssetBundlesLoader loader = new AssetBundlesLoader(assets[i]);
            // The yield stays outside the try block because C# does not allow yield return inside
            // a try that has a catch clause.
            yield return StartCoroutine(loader.Load());
            try
            {
                AssetBundleRef bundleRef = loader.GetAssetBundle(0);
                if (bundleRef == null)
                    continue;
                // Bundles whose name contains "adv/bg/" are treated as background textures; every
                // other bundle is treated as a character atlas.
                if (bundleRef.bundleName.IndexOf("adv/bg/") >= 0)
                {
                    //	背景
                    string assetName = Path.GetFileNameWithoutExtension(bundleRef.bundleName).Substring(1);
                    Texture tex = bundleRef.LoadAsset<Texture>(assetName, true);
                    if (tex != null)
                    {
                        // Each background texture goes into both tables, so the same name works
                        // for both BG and IMAGE lines.
                        if (!m_BGTextures.ContainsKey(assetName))
                        {
                            m_BGTextures.Add(assetName, tex);
                        }
                        if (!m_ImageTextures.ContainsKey(assetName))
                        {
                            m_ImageTextures.Add(assetName, tex);
                        }
                    }
                }
                else
                {
                    //	キャラクター
                    string assetName = Path.GetFileNameWithoutExtension(bundleRef.bundleName).Substring(1);
                    // Character bundles hold an atlas prefab. For example, bundle "adv/a3" gives
                    // the name "3", loads "3_atlas.prefab" and is stored under "3", which matches
                    // the character field of a CH line.
                    GameObject obj = bundleRef.LoadAsset<GameObject>(assetName + "_atlas.prefab", true);
                    if (obj != null)
                    {
                        UIAtlas atlas = obj.GetComponent<UIAtlas>();
                        if (atlas != null && !m_CharacterAtlases.ContainsKey(assetName))
                        {
                            m_CharacterAtlases.Add(assetName, atlas);
                        }
                    }
                }
                bundleRef.UnloadBundle();
            }
            catch (System.Exception e)
            {
                // A failure is only logged; the loop goes on to the next asset and progress still
                // advances.
                OnError("アセットバンドルの読み込みに失敗しました。 : " + e.Message);
            }
            loadingScene.Point++;
        }

        // Forces the bar to full even when some bundles returned null and were skipped by the
        // continue.
        loadingScene.Point = loadingScene.MaxPoint;
        IsLoaded = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Every error path in this scene ends here, which only writes the text to the log and never
    /// stops the scenario.
    /// </summary>
    void OnError(string error)
    {
        Debug.Log(error);
    }

    /// <summary>
    /// メッセージウィンドウをタップした時の処理
    /// </summary>
    public void OnTouchScreen()
    {
        // The message panel is checked second, so it wins when both are active. The first tap
        // completes the typewriter, and a tap on finished text releases the wait in
        // ScenarioCoroutine.
        ADVMessagePanel targetMessagePanel = null;
        if (m_TalkBalloon.gameObject.activeSelf)
            targetMessagePanel = m_TalkBalloon;
        if (m_MessagePanel.gameObject.activeSelf)
            targetMessagePanel = m_MessagePanel;

        if (targetMessagePanel != null)
        {
            if (targetMessagePanel.TypeWriter.IsFinished)
            {
                m_WaitOnTap = false;
            }
            else
            {
                targetMessagePanel.TypeWriter.FinishEffect();
            }
        }
    }

    /// <summary>
    /// シナリオから使用するアセットを検出
    /// </summary>
    /// <param name="scenario">シナリオ</param>
    /// <param name="characters">使用キャラクター</param>
    /// <param name="backgrounds">使用背景</param>
    void CheckUseAssets(string[] scenario, out string[] characters, out string[] backgrounds, out string[] images)
    {
        // Each line reads as "number, command, arguments". Lines whose first field is not an
        // integer are skipped. A numbered line needs enough fields for the indexes read by its
        // command.
        List<string> chlist = new List<string>();
        List<string> bglist = new List<string>();
        List<string> iglist = new List<string>();

        for (int i = 0; i < scenario.Length; i++)
        {
            string[] sc = scenario[i].Split(",".ToCharArray(), System.StringSplitOptions.None);
            for (int j = 0; j < sc.Length; j++)
            {
                sc[j] = sc[j].Trim();
            }
            int no = 0;
            if (!int.TryParse(sc[0], out no))
                continue;

            //キャラ
            if (sc[1] == "CH")
            {
                //sc[3]が空だったら登録しない
                if (string.IsNullOrEmpty(sc[3]) == false && sc[3] != "0")
                {
                    // Contains keeps each bundle name once, so a character used many times is
                    // loaded once. A character field of "0" or empty means removal and loads
                    // nothing.
                    if (!chlist.Contains("adv/a" + sc[3]))
                        chlist.Add("adv/a" + sc[3]);
                }
            }
            //背景
            else if (sc[1] == "BG")
            {
                //空や0だったら登録しない
                if (string.IsNullOrEmpty(sc[2]) == false && sc[2] != "0")
                {
                    if (!bglist.Contains("adv/bg/b" + sc[2]))
                        bglist.Add("adv/bg/b" + sc[2]);
                }
            }
            //画像
            else if (sc[1] == "IMAGE")
            {
                //空や0だったら登録しない
                if (string.IsNullOrEmpty(sc[2]) == false && sc[2] != "0")
                {

                    // IMAGE names go into the background list, so their textures are loaded by the
                    // background branch of Loading, which also fills m_ImageTextures.
                    if (!bglist.Contains("adv/bg/b" + sc[2]))
                        bglist.Add("adv/bg/b" + sc[2]);
                }
            }
        }
        characters = chlist.ToArray();
        backgrounds = bglist.ToArray();
        images = iglist.ToArray();
    }

    /// <summary>
    /// 表示
    /// </summary>
    public override void Show()
    {
        base.Show();

        // Clears any background, messages and characters from an earlier run before the new script
        // starts.
        m_BGTexture.mainTexture = null;

        m_MessagePanel.Hide(0.0f);
        m_TalkBalloon.Hide(0.0f);
        m_CharacterPanelOrg.Hide();


        if (m_TypewriteSpeedUp == false)
        {
            m_WriteSpeedChangeButton.normalSprite = "adv_speed1";
        }
        else
        {
            m_WriteSpeedChangeButton.normalSprite = "adv_speed2";
        }
        // A default BGM plays until a PLAYBGM line replaces it.
        SoundManager.PlayBGM("探索BGM1", true);
        StartCoroutine(ScenarioCoroutine(m_ScenarioScripts));
    }

    /// <summary>
    /// シナリオの実行
    /// </summary>
    /// <param name="scripts">シナリオデータ</param>
    IEnumerator ScenarioCoroutine(string[] scripts)
    {
        for (int i = 0; i < scripts.Length; i++)
        {
            // waitScale shortens most waits. For example, the 0.15 s pause after a message becomes
            // 0.075 s in fast mode. Waits written as plain constants are not scaled.
            float waitScale = 1.0f;
            //速度変更フラグを確認し数値を代入
            if (m_TypewriteSpeedUp == true)
            {
                waitScale = 0.5f;
            }
            string[] sc = scripts[i].Split(",".ToCharArray(), System.StringSplitOptions.None);
            for (int j = 0; j < sc.Length; j++)
            {
                sc[j] = sc[j].Trim();
            }
            int no = 0;
            // Only lines with an integer first field are run, which matches the filter in
            // CheckUseAssets.
            if (!int.TryParse(sc[0], out no))
                continue;


            Debug.Log(scripts[i]);

            //スキップフラグを確認
            if (m_Skip == true)
            {
                // In skip mode, commands that change state (background, rewards, clears, unlocks,
                // BGM, clear checks) still run, so skipping loses no progress. Display-only
                // commands are dropped. EXIT ends skip mode and then still runs its own branch
                // below. SKIPENDPOINT ends skip mode but has no handler of its own.
                if (sc[1] != "SKIPENDPOINT")
                {
                    //どういう処理を通すのか指定
                    if (sc[1] == "BG" || sc[1] == "ITEM" || sc[1] == "CHAPTERCLEAR" || sc[1] == "STAGECLEAR" ||
                        sc[1] == "CHAPTERUNLOCK" || sc[1] == "STAGEUNLOCK" || sc[1] == "EXPEDITIONUNLOCK" || sc[1] == "MISSIONUNLOCK" ||
                        sc[1] == "CLEARCHECK" || sc[1] == "CHECKEND" ||
                        sc[1] == "PLAYBGM")
                    {
                        m_WaitOnTap = false;
                    }
                    else if (sc[1] == "EXIT")
                    {
                        m_MessagePanel.Hide(0.1f);
                        m_TalkBalloon.Hide(0.1f);
                        m_Skip = false;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    m_MessagePanel.Hide(0.1f);
                    m_TalkBalloon.Hide(0.1f);
                    m_Skip = false;
                }
            }

            // This runs after the skip block, and CHECKEND is on the kept list, so a clear-check
            // section can still be closed while skipping.
            if (m_ClearCheck == true)
            {
                if (sc[1] == "CHECKEND")
                {
                    m_ClearCheck = false;
                }
                else
                {
                    continue;
                }
            }

            // CH fields: position, character key or "0" to remove the character there, and a
            // further argument passed to the panel's Setup.
            if (sc[1] == "CH")
            {
                ADVCharacterPanel.POS pos = GetCharacterPos(sc[2]);
                int p = (int)pos;


                m_TalkBalloon.Hide(0.1f * waitScale);

                if (sc[3] == "0")
                {
                    if (m_CharacterPanels[p] != null)
                    {
                        m_CharacterPanels[p].HideToRemove();
                        m_CharacterPanels[p] = null;
                    }
                }
                else
                {
                    bool first = false;
                    try
                    {
                        // The first appearance at a position clones the template under the same
                        // parent and then pauses 0.3 s, scaled.
                        if (m_CharacterPanels[p] == null)
                        {
                            GameObject o = GameObject.Instantiate(m_CharacterPanelOrg.gameObject) as GameObject;
                            o.transform.SetParent(m_CharacterPanelOrg.transform.parent, false);

                            m_CharacterPanels[p] = o.GetComponent<ADVCharacterPanel>();

                            first = true;
                        }
                        // A key missing from m_CharacterAtlases throws; the exception is caught
                        // and logged, and the line does nothing more.
                        m_CharacterPanels[p].Setup(m_CharacterAtlases[sc[3]], sc[3], sc[4], pos);
                        m_CharacterPanels[p].Show();
                    }
                    catch (System.Exception e)
                    {
                        OnError(e.Message);
                    }

                    if (first)
                    {
                        yield return new WaitForSeconds(0.3f * waitScale);
                    }
                }
            }
            else if (sc[1] == "CHMV")
            {
                // CHMV fields: the position to move from, then the position to move to. Any panel
                // already at the destination is removed, and the slots are updated so the moved
                // panel is found at its new position.
                ADVCharacterPanel.POS target = GetCharacterPos(sc[2]);
                ADVCharacterPanel.POS start = GetCharacterPos(sc[3]);

                int old = (int)target;
                int p = (int)start;

                //	移動
                if (m_CharacterPanels[old] != null)
                {
                    m_CharacterPanels[old].MoveTo(start);

                    if (m_CharacterPanels[p] != null)
                        m_CharacterPanels[p].HideToRemove();

                    m_CharacterPanels[p] = m_CharacterPanels[old];
                    m_CharacterPanels[old] = null;
                }
                yield return new WaitForSeconds(0.3f * waitScale);
            }
            else if (sc[1] == "BG")
            {
                try
                {
                    // An unknown background name is logged and the current background stays.
                    m_BGTexture.mainTexture = m_BGTextures[sc[2]];
                }
                catch (System.Exception e)
                {
                    OnError("指定された背景データが見つかりませんでした : " + e.Message);
                }
            }
            else if (sc[1] == "MSG")
            {
                // MSG shows the field after the command in the message panel, closing any visible
                // talk balloon first. It also re-enables the skip button that OnClickSkipButton
                // disabled.
                if (m_TalkBalloon.gameObject.activeSelf)
                {
                    m_TalkBalloon.Hide(0.1f * waitScale);
                    yield return new WaitForSeconds(0.15f * waitScale);
                }
                if (m_SkipButton.gameObject.activeSelf == false)
                    m_SkipButton.gameObject.SetActive(true);
                m_SkipButton.isEnabled = true;
                // 一文字ずつ速度変更のために文字数を分割
                string messageText = string.Empty;
                char[] stCharArray = sc[3].ToCharArray();
                // A trailing "。" is dropped and each literal backslash-n pair becomes a line
                // break. For example, "Hi\nthere。" is shown as "Hi" and "there" on two lines.
                if (stCharArray[stCharArray.Length - 1].ToString() == "。")
                {
                    for (int t = 0; t < stCharArray.Length - 1; t++)
                    {
                        messageText += stCharArray[t].ToString();
                    }
                    m_MessagePanel.MessageText = messageText.Replace("\\n", "\n");
                }
                else
                {
                    m_MessagePanel.MessageText = sc[3].Replace("\\n", "\n");
                }
                if (m_TypewriteSpeedUp == true)
                {
                    m_MessagePanel.TypeWriter.m_CharsParSecond = 80;
                }
                else
                {
                    m_MessagePanel.TypeWriter.m_CharsParSecond = 40;
                }
                m_MessagePanel.Show(0.1f * waitScale);
                yield return new WaitForSeconds(0.15f * waitScale);

                // The coroutine stays on this line until m_WaitOnTap is cleared, usually by the
                // second tap in OnTouchScreen.
                m_WaitOnTap = true;
                while (m_WaitOnTap)
                {
                    yield return null;
                }
            }
            else if (sc[1] == "TALK")
            {
                // TALK fields: speaker position, text, name, an integer passed to the balloon's
                // Show, and an optional further integer that defaults to 0.
                if ((m_TalkBalloon.gameObject.activeSelf) ||
                    (m_MessagePanel.gameObject.activeSelf))
                {
                    m_TalkBalloon.Hide(0.1f * waitScale);
                    m_MessagePanel.Hide(0.1f * waitScale);
                    yield return new WaitForSeconds(0.15f * waitScale);
                }
                if (m_SkipButton.gameObject.activeSelf == false)
                    m_SkipButton.gameObject.SetActive(true);
                m_SkipButton.isEnabled = true;
                ADVCharacterPanel.POS pos = GetCharacterPos(sc[2]);
                int p = (int)pos;

                for (int j = 0; j < m_CharacterPanels.Length; j++)
                {
                    if (m_CharacterPanels[j] != null)
                    {
                        // The speaker is drawn in front at depth 2 and in white; the other
                        // characters are set to depth 1 and grey.
                        m_CharacterPanels[j].Depth = (p == j ? 2 : 1);

                        if (p == j)
                        {
                            m_CharacterPanels[j].Poing();
                            m_CharacterPanels[j].Color = Color.white;
                        }
                        else
                        {
                            m_CharacterPanels[j].Color = Color.gray;
                        }
                    }
                }

                string talkText = string.Empty;
                char[] stCharArray = sc[3].ToCharArray();
                if (stCharArray[stCharArray.Length - 1].ToString() == "。")
                {
                    for (int t = 0; t < stCharArray.Length - 1; t++)
                    {
                        talkText += stCharArray[t].ToString();
                    }
                    m_TalkBalloon.MessageText = talkText.Replace("\\n", "\n");
                }
                else
                {
                    m_TalkBalloon.MessageText = sc[3].Replace("\\n", "\n");
                }
                m_TalkBalloon.NameText = sc[4];

                if (m_TypewriteSpeedUp == true)
                {
                    m_TalkBalloon.TypeWriter.m_CharsParSecond = 80;
                }
                else
                {
                    m_TalkBalloon.TypeWriter.m_CharsParSecond = 40;
                }

                int underFlg = 0;
                // The seventh field is optional, so older lines with six fields still parse, and
                // an empty value counts as 0.
                if (sc.Length > 6)
                {
                    if (string.IsNullOrEmpty(sc[6]) == false)
                    {
                        underFlg = int.Parse(sc[6]);
                    }
                    else
                    {
                        underFlg = 0;
                    }
                }
                m_TalkBalloon.Show(pos, 0.1f * waitScale, int.Parse(sc[5]), underFlg);
                yield return new WaitForSeconds(0.15f * waitScale);


                m_WaitOnTap = true;
                while (m_WaitOnTap)
                {
                    yield return null;
                }
            }
            else if (sc[1] == "FADE")
            {
                // Any value other than "IN" fades out; the coroutine waits the same 0.5 s, scaled,
                // for the fade to finish.
                m_MessagePanel.Hide(0.1f * waitScale);

                if (sc[2] == "IN")
                {
                    Fade.Instance.FadeIn(0.5f * waitScale);
                }
                else
                {
                    Fade.Instance.FadeOut(0.5f * waitScale);
                }
                yield return new WaitForSeconds(0.5f * waitScale);
            }
            else if (sc[1] == "BGFADE")
            {
                if (sc[2] == "IN")
                {
                    ADVFade.Instance.FadeIn(0.5f * waitScale);
                }
                else
                {
                    ADVFade.Instance.FadeOut(0.5f * waitScale);
                }
                yield return new WaitForSeconds(0.5f * waitScale);
            }
            else if (sc[1] == "ITEM")
            {
                // Rewards are collected only when a sub-scenario is set and not yet cleared, so
                // replays grant nothing. They stay in the temporary list until EXIT hands them
                // over.
                uint itemID = 0;
                int itemAddNum = 0;

                if (m_Params != null)
                {
                    if (m_Params.subScenarioData != null)
                    {
                        if (!m_Params.subScenarioData.IsClear)
                        {
                            itemID = uint.Parse(sc[2]);
                            itemAddNum = int.Parse(sc[3]);
                            m_TemporarilyDropItemDatas.Add(DropItemData.Create(itemID, itemAddNum));

                            Debug.Log("itemAdd");
                            yield return new WaitForSeconds(0.1f);
                        }
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }
            else if (sc[1] == "IMAGE")
            {
                try
                {
                    m_IMGTexture.mainTexture = m_ImageTextures[sc[2]];

                    // The display size follows the texture's orientation: portrait is 640x960,
                    // landscape is 960x640 and square is 960x960. For example, a 1024x512 texture
                    // is shown at 960 wide and 640 high.
                    if (m_ImageTextures[sc[2]].height > m_ImageTextures[sc[2]].width)
                    {
                        m_IMGTexture.height = 960;
                        m_IMGTexture.width = 640;
                    }
                    else if (m_ImageTextures[sc[2]].height < m_ImageTextures[sc[2]].width)
                    {
                        m_IMGTexture.height = 640;
                        m_IMGTexture.width = 960;
                    }
                    else if (m_ImageTextures[sc[2]].height == m_ImageTextures[sc[2]].width)
                    {
                        m_IMGTexture.height = 960;
                        m_IMGTexture.width = 960;
                    }

                    // A missing window or an unknown image name throws; it is caught and logged,
                    // and the 0.25 s wait still follows.
                    ImageViewWindow imageViewWindow = Window.FindWindow<ImageViewWindow>();
                    imageViewWindow.Show();
                }
                catch (System.Exception e)
                {
                    OnError(e.Message);
                }
                yield return new WaitForSeconds(0.25f * waitScale);
            }
            else if (sc[1] == "IMAGEHIDE")
            {
                m_IMGTexture.mainTexture = null;

                ImageViewWindow imageViewWindow = Window.FindWindow<ImageViewWindow>();
                imageViewWindow.Hide();

                yield return new WaitForSeconds(0.25f * waitScale);
            }
            else if (sc[1] == "WAIT")
            {
                // The wait length is given in seconds and scaled. For example, a line "5,WAIT,2"
                // waits 1 s in fast mode.
                float wait = float.Parse(sc[2]);
                yield return new WaitForSeconds(wait * waitScale);
            }
            else if (sc[1] == "SEARCHSTART")
            {
                SceneManager.Instance.ChangeScene<SearchScene>();
                // Deactivating this GameObject stops the coroutines it started, so the run ends
                // here without reaching the HomeScene change.
                gameObject.SetActive(false);

                yield return new WaitForSeconds(0.5f);
            }
            else if (sc[1] == "BATTLESTART")
            {
                SceneManager.Instance.ChangeScene<BattleScene>();
                gameObject.SetActive(false);

                yield return null;
            }
            else if (sc[1] == "CHAPTERCLEAR")
            {
                //  シナリオクリア登録
                App.Instance.PlayData.SetScenarioClear(int.Parse(sc[2]), -1, true);
                yield return new WaitForSeconds(0.3f);
            }
            else if (sc[1] == "STAGECLEAR")
            {
                //  シナリオクリア登録
                App.Instance.PlayData.SetScenarioClear(int.Parse(sc[2]), int.Parse(sc[3]), true);


                //	遷移に使う情報が登録されていない場合は、遷移処理のために情報を登録する
                if (m_Params.subScenarioData == null)
                {
                    PlayData.ScenarioData scenarioData = App.Instance.PlayData.FindScenarioData(int.Parse(sc[2]));
                    if (scenarioData != null)
                    {
                        PlayData.ScenarioData.SubScenarioData s = scenarioData.FindScenarioItem(uint.Parse(sc[3]));
                        m_Params.subScenarioData = s;
                    }
                }
                yield return new WaitForSeconds(0.3f);
            }
            else if (sc[1] == "CHAPTERUNLOCK")
            {
                //  Chapter解放登録
                App.Instance.PlayData.SetScenarioUnlock(int.Parse(sc[2]), -1, true);
                yield return new WaitForSeconds(0.3f);
            }
            else if (sc[1] == "STAGEUNLOCK")
            {
                //  シナリオ解放登録
                App.Instance.PlayData.SetScenarioUnlock(int.Parse(sc[2]), int.Parse(sc[3]), true);
                yield return new WaitForSeconds(0.3f);

            }
            else if (sc[1] == "EXPEDITIONUNLOCK")
            {
                // Takes only an id from the line; both flags are passed as true.
                App.Instance.PlayData.SetExpeditionUnlock(int.Parse(sc[2]), true, true);
                yield return new WaitForSeconds(0.3f);
            }
            else if (sc[1] == "MISSIONUNLOCK")
            {
                App.Instance.PlayData.SetMissionUnlock(int.Parse(sc[2]));
                yield return new WaitForSeconds(0.3f);
            }
            else if (sc[1] == "PLAYBGM")
            {
                //BGMを再生
                SoundManager.PlayBGM(sc[2], bool.Parse(sc[3]));
            }
            else if (sc[1] == "STOPBGM")
            {
                //BGMを停止
                SoundManager.StopBGM();
            }
            else if (sc[1] == "PLAYSE")
            {
                //SEを再生
                SoundManager.PlaySE(sc[2]);
                yield return new WaitForSeconds(0.1f * waitScale);
            }
            else if (sc[1] == "STOPSE")
            {
                //SEを停止
                SoundManager.StopSE();
                yield return new WaitForSeconds(0.1f * waitScale);
            }
            else if (sc[1] == "CLEARCHECK")
            {
                // On a sub-scenario that is already cleared, this starts ignoring lines until
                // CHECKEND and releases any pending tap wait.
                if ((m_Params != null))
                {
                    if (m_Params.subScenarioData != null)
                    {
                        if (m_Params.subScenarioData.IsClear)
                        {
                            m_ClearCheck = true;
                            m_WaitOnTap = false;
                        }
                    }
                }
            }
            else if (sc[1] == "EXIT")
            {
                // Hands over the collected rewards, plays the end animation and BGM, and fades
                // out. The lines after EXIT still run before the final scene change.
                if ((m_Params != null))
                {
                    //報酬を代入
                    m_Params.dropItemDatas = m_TemporarilyDropItemDatas;
                }

                yield return new WaitForSeconds(0.3f);
                endAnim.gameObject.SetActive(true);
                SoundManager.PlayBGM("Battle_勝利", false);
                yield return new WaitForSeconds(3.0f);
                Fade.Instance.FadeOut(0.5f * waitScale);
                yield return new WaitForSeconds(0.5f * waitScale);
            }
        }

        // Reached when every line has run. The parameters, including any rewards set by EXIT, go
        // to HomeScene.
        SceneManager.Instance.ChangeScene<HomeScene>(m_Params, true);
    }

    /// <summary>
    /// "L" maps to LEFT and "C" to CENTER; every other value, including "R" and an empty field,
    /// maps to RIGHT.
    /// </summary>
    ADVCharacterPanel.POS GetCharacterPos(string pos)
    {
        ADVCharacterPanel.POS target = ADVCharacterPanel.POS.CENTER;
        if (pos == "L") target = ADVCharacterPanel.POS.LEFT;
        else if (pos == "C") target = ADVCharacterPanel.POS.CENTER;
        else target = ADVCharacterPanel.POS.RIGHT;
        return target;
    }

    /// <summary>
    /// 文字送りスピード変更ボタンを押した時の処理
    /// </summary>
    public void OnClickWriteSpeedChangeButton()
    {
        //速度変更フラグの有無でスピードを変更する
        if (m_TypewriteSpeedUp == false)
        {
            m_TypewriteSpeedUp = true;
            // The choice is stored in user info and saved, so Setup restores it next time. Text
            // that is already typing keeps its current speed.
            App.Instance.PlayData.Info.TypeWriterSpeed = m_TypewriteSpeedUp;
            m_WriteSpeedChangeButton.normalSprite = "adv_speed2";
        }
        else
        {
            m_TypewriteSpeedUp = false;
            App.Instance.PlayData.Info.TypeWriterSpeed = m_TypewriteSpeedUp;
            m_WriteSpeedChangeButton.normalSprite = "adv_speed1";
        }

        App.Instance.PlayData.SaveUserInfoData();
    }

    /// <summary>
    /// スキップボタンを押した時の処理
    /// </summary>
    public void OnClickSkipButton()
    {
        //スキップフラグをオン　表示物をとる
        m_Skip = true;
        // The button is disabled until the next MSG or TALK re-enables it. All character panels
        // are removed, and any pending tap wait is released so the coroutine reaches skip mode at
        // once.
        m_SkipButton.isEnabled = false;
        for (int i = 0; i < 3; i++)
        {
            if (m_CharacterPanels[i] != null)
            {
                m_CharacterPanels[i].HideToRemove();
                m_CharacterPanels[i] = null;
            }
        }
        m_WaitOnTap = false;
    }
}
