/*
 * Shows a progress bar while the app checks its version with the server, brings asset bundles up
 * to date and loads the game's master tables into App, then moves on to the scene type given to
 * Setup. Show starts CheckVersionCoroutine. That coroutine either stops the app for maintenance or
 * a required update, or calls AssetBundlesManager.CheckUpdate with three progress callbacks and an
 * error callback. The progress callbacks write m_Point and m_MaxPoint, and Update turns them into
 * a smoothly scaled bar through Value. On completion the gamedata bundle is requested, and
 * OnCompleteGetGameData parses its text assets, unloads the bundle and changes scene, so Setup
 * must have run before then.
 */
using UnityEngine;
using System.IO;
using Ionic.Zip;
using System.Collections;

/// <summary>
/// マスターデータ取得中シーンクラス
/// </summary>
public class DownloadingScene : Scene
{
	/// <summary>
	/// プログレスバースプライト
	/// </summary>
	[SerializeField]
	private UISprite m_ProgressBarSprite;

	/// <summary>
	/// テキストラベル
	/// </summary>
	[SerializeField]
	private UILabel m_TextLabel;

	/// <summary>
	/// プログレスバーのプロパティ値
	/// </summary>
	private int m_MinPoint;

	/// <summary>
	/// プログレスバーのプロパティ値
	/// </summary>
	private int m_MaxPoint = 100;

	/// <summary>
	/// プログレスバーのプロパティ値
	/// </summary>
	private int m_Point;
	
	/// <summary>
	/// 次のシーンのタイプ
	/// </summary>
	private System.Type m_NextScene;

	/// <summary>
	/// プログレスバーの最大値
	/// </summary>
	public int MaxPoint
	{
		// Keeps the maximum strictly above the minimum so the range is never empty; with the
		// minimum at 0, setting 0 or -3 stores 1.
		set
		{
			m_MaxPoint = value;
			if (m_MaxPoint <= m_MinPoint)
			{
				m_MaxPoint = m_MinPoint + 1;
			}
		}

		get
		{
			return m_MaxPoint;
		}
	}

	/// <summary>
	/// プログレスバーの値
	/// </summary>
	public int Point
	{
		// Clamps into the range [minimum, maximum]; with 0 and 100, setting 150 stores 100 and
		// setting -5 stores 0.
		set
		{
			m_Point = value;
			if (m_Point < m_MinPoint)
			{
				m_Point = m_MinPoint;
			}
			if (m_Point > m_MaxPoint)
			{
				m_Point = m_MaxPoint;
			}
		}

		get
		{
			return m_Point;
		}
	}

	/// <summary>
	/// プログレスバーの値（100%なら1.0）
	/// </summary>
	public float Value
	{
		get
		{
			// The ratio is the point divided by the span, so point 25 with span 0 to 100 gives
			// 0.25. A span of zero can reach here because the callbacks below write the fields
			// directly, and in that case the bar is reported as full.
			if (m_MaxPoint - m_MinPoint > 0)
			{
				return (float)m_Point / (float)(m_MaxPoint - m_MinPoint);
			}
			return 1.0f;
		}
	}

	/// <summary>
	/// Awake
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		IsShowLoadingScene = false;
	}

	/// <summary>
	/// OnEnable
	/// </summary>
	protected override void OnEnable()
	{
		// Sets the bar straight to the current ratio on enable, so it does not ease in from
		// whatever scale it had before.
		m_ProgressBarSprite.transform.localScale = new Vector3(Value, 1.0f, 1.0f);
	}

	/// <summary>
	/// OnDisable
	/// </summary>
	protected override void OnDisable()
	{
	}

	/// <summary>
	/// Update
	/// </summary>
	protected override void Update()
	{
		// Below full, the bar eases toward the target with Slerp at t = deltaTime * 10, about 0.17
		// per frame at 60 fps, so jumps in the count look smooth; at full it snaps to scale one so
		// easing never leaves it short.
		if (Value < 1.0f) {
			Vector3 scale = new Vector3 (Value, 1.0f, 1.0f);
			m_ProgressBarSprite.transform.localScale = Vector3.Slerp (m_ProgressBarSprite.transform.localScale, scale, UnityEngine.Time.deltaTime * 10.0f);
		} else {
			m_ProgressBarSprite.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// シーンの遷移直後に呼ばれるメソッド
	/// </summary>
	public override void Show()
	{
		// シーンを即座に表示する（フェードインは行われない）
		ShowImmediate();

		StartCoroutine(CheckVersionCoroutine());
	}

	private IEnumerator CheckVersionCoroutine()
	{
		m_TextLabel.text = "バージョンを確認しています...";

		// AppVersionResult is read only after this request coroutine has finished.
		yield return StartCoroutine(NetworkProcessor.Instance.GetAppVersionCoroutine());

		// Maintenance is checked before the update flag, so during maintenance the store is never
		// opened.
		if (NetworkProcessor.Instance.AppVersionResult.maintenance != 0)
		{
			// メンテナンス中
			MessageBoxWindow.Show(
				"サーバーメンテナンス中です。\nしばらくしてから再度お試しください。",
				MessageBoxWindow.Buttons.OK,
				null,
				string.Empty);

			// Polls each frame until the message box closes, so quitting or opening the store
			// happens only after the player presses OK.
			while (MessageBoxWindow.ActiveSelf)
			{
				yield return null;
			}

			Application.Quit();
		}
		else if (NetworkProcessor.Instance.AppVersionResult.update)
		{
			// バージョンアップ
			MessageBoxWindow.Show(
				"新しいバージョンがリリースされています\nストアに移動します。",
				MessageBoxWindow.Buttons.OK,
				null,
				string.Empty);

			while (MessageBoxWindow.ActiveSelf)
			{
				yield return null;
			}

			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");

			Application.Quit();
		}
		else
		{
			m_TextLabel.text = "サーバーからデータをダウンロードしています...";

			string appVersion = NetworkProcessor.Instance.AppVersionResult.version;
			int revision = NetworkProcessor.Instance.AppVersionResult.revision;

			// When the server's version string differs from the local one, the local version and
			// the local revision are sent together, so a revision is never paired with a version
			// it did not come from.
			if (appVersion != VOCADOL.GameSettings.Instance.Version)
			{
				appVersion = VOCADOL.GameSettings.Instance.Version;
				revision = VOCADOL.GameSettings.Instance.Revision;
			}

			// Each callback receives (count, total); only the completion callback goes on to
			// InitGameData, and any failure lands in OnError.
			AssetBundlesManager.Instance.CheckUpdate(appVersion, revision,
				new AssetBundlesManager.CheckUpdateDelegate(OnStartCheckUpdate),
				new AssetBundlesManager.CheckUpdateDelegate(OnProcessCheckUpdate),
				new AssetBundlesManager.CheckUpdateDelegate(OnCompleteCheckUpdate),
				new AssetBundlesManager.ErrorDelegete(OnError));
		}
	}

	/// <summary>
	/// パラメータを格納
	/// </summary>
    /// <param name="sceneType">シーンの型</param>
	public void Setup(System.Type sceneType)
	{
		// Read only by the final scene change in OnCompleteGetGameData, so it has to be set before
		// the download finishes.
		m_NextScene = sceneType;
	}

	/// <summary>
	/// マスターデータzipのチェックを開始前に呼ばれるメソッド
	/// </summary>
	/// <param name="count">更新中のファイル数</param>
	/// <param name="total">更新対象の全ファイル数</param>
	private void OnStartCheckUpdate(int count, int total)
	{
		// Writes the fields directly, bypassing the MaxPoint and Point clamps; a total of 0 leaves
		// a zero span, which Value reports as full.
		m_MaxPoint = total;
		m_Point = 0;
	}

	/// <summary>
	/// マスターデータzipのチェック中に呼ばれるメソッド
	/// </summary>
	/// <param name="count">更新中のファイル数</param>
	/// <param name="total">更新対象の全ファイル数</param>
	private void OnProcessCheckUpdate(int count, int total)
	{
		m_Point = count;
	}

	/// <summary>
	/// マスターデータzipのチェック完了後に呼ばれるメソッド
	/// </summary>
	/// <param name="count">更新中のファイル数</param>
	/// <param name="total">更新対象の全ファイル数</param>
	private void OnCompleteCheckUpdate(int count, int total)
	{
        // With nothing to update, maximum 1 and point 1 give a full bar; otherwise the final count
        // is shown, for example 7 of 7 giving 1.0.
        if (total == 0)
        {
            m_MaxPoint = 1;
            m_Point = m_MaxPoint;
        }
        else
        {
            m_Point = count;
        }

		InitGameData();
	}

	private void OnError(string error)
	{
		// The dialog is given this game object and "OnRetry" as its button handler, so pressing OK
		// leads to the restart below.
		MessageBoxWindow.Show("エラーが発生しました。\n電波状況の良い場所で再度お試し下さい。\n", MessageBoxWindow.Buttons.OK, gameObject, "OnRetry");
	}

	private void OnRetry()
	{
		// Loads build scene index 0, restarting from the first scene and therefore repeating the
		// whole version check.
		Application.LoadLevel(0);
	}

	private void InitGameData()
	{
		string[] infos = new string[]{
			"gamedata",
		};

		AssetBundlesManager.Instance.GetAssetBundleRef(
			infos, 
			new AssetBundlesManager.EventDelegate(OnCompleteGetGameData),
			new AssetBundlesManager.ErrorDelegete(OnError));
	}

	private void OnCompleteGetGameData(AssetBundleRef[] assetBundleRefs)
	{
		// Anything other than exactly one bundle ref goes to the same error dialog and retry path.
		if (assetBundleRefs.Length != 1)
		{
			OnError("ゲームデータがありません");
			return;
		}

		UnityEngine.Object obj;

		obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/profiles.txt");

		// Each table follows the same pattern: split on '\n' dropping empty entries, clear the App
		// table, skip lines whose first character is '#', then create one record per remaining
		// line. Clearing first makes a reload replace the data instead of appending to it.
		string[] lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		App.Instance.ClearProfile();
		for (int cnt = 0; cnt < lines.Length; cnt++)
		{
			string line = lines[cnt];

			if (string.IsNullOrEmpty(line)) continue;
			if (line.IndexOf("#") == 0) continue;;

			Profile profile = Profile.Create(line);

			App.Instance.AddProfile(profile);
		}

		obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("units/units.txt");

		lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		App.Instance.ClearAllDefaultUnits();
		for (int cnt = 0; cnt < lines.Length; cnt++)
		{
			string line = lines[cnt];
			
			if (string.IsNullOrEmpty(line)) continue;
			if (line.IndexOf("#") == 0) continue;;
			
			Unit unit =  Unit.Create(line);

			App.Instance.AddDefaultUnit(unit);
		}

		obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/items.txt");

		lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		App.Instance.ClearAllDefaultItems();
		for (int cnt = 0; cnt < lines.Length; cnt++)
		{
			// Trim removes the '\r' left at the end of CRLF lines after splitting on '\n'; the
			// profile and unit lines above are passed on untrimmed.
			string line = lines[cnt].Trim();
			
			if (string.IsNullOrEmpty(line)) continue;
			if (line.IndexOf("#") == 0) continue;;
			
			Item item = Item.Create(line);
			App.Instance.AddDefaultItem(item);
		}

		obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/specialskills.txt");
		
		lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		App.Instance.ClearAllDefaultSkills();
		for (int cnt = 0; cnt < lines.Length; cnt++)
		{
			string line = lines[cnt].Trim();
			
			if (string.IsNullOrEmpty(line)) continue;
			if (line.IndexOf("#") == 0) continue;;
			
			SpecialSkill specialSkill = SpecialSkill.Create(line);
			App.Instance.AddSpecialSkill(specialSkill);
		}

		obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/skills.txt");

		lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		App.Instance.ClearAllDefaultSkills();
		for (int cnt = 0; cnt < lines.Length; cnt++)
		{
			string line = lines[cnt].Trim();
			
			if (string.IsNullOrEmpty(line)) continue;
			if (line.IndexOf("#") == 0) continue;;
			
			Skill skill = Skill.Create(line);
			App.Instance.AddDefaultSkill(skill);
		}

		obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/equips.txt");

		lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		App.Instance.ClearAllDefaultEquips();
		for (int cnt = 0; cnt < lines.Length; cnt++)
		{
			string line = lines[cnt].Trim();
			
			if (string.IsNullOrEmpty(line)) continue;
			if (line.IndexOf("#") == 0) continue;;
			
			Equip equip = Equip.Create(line);
			App.Instance.AddDefaultEquipo(equip);
		}

		obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/scenarios.txt");

		lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		App.Instance.ClearAllDefaultScenarios();
		// Lines before the section header tested below create top-level scenarios; from that
		// header on, every line is a sub-scenario.
		bool isP = true;
		for (int cnt = 0; cnt < lines.Length; cnt++)
		{
			string line = lines[cnt].Trim();
			
			if (string.IsNullOrEmpty(line)) continue;
			// Tested before the '#' skip because the header itself starts with '#'. Each
			// sub-scenario is attached to the Scenario found by its ScenarioID, so parent lines
			// must come earlier in the file.
			if (line.IndexOf("#小項目") == 0) isP = false;
			if (line.IndexOf("#") == 0) continue;;
			
			if (isP)
			{
				Scenario scenario = Scenario.Create(line);
				App.Instance.AddDefaultScenario(scenario);
			}
			else
			{
				Scenario.SubScenario subscenario = Scenario.SubScenario.Create(line);
				Scenario pScenario = App.Instance.FindScenario(subscenario.ScenarioID);
				pScenario.AddItem(subscenario);
			}
		}

        obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/expeditions.txt");

        lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        App.Instance.ClearDefaultExpedition();
        for (int cnt = 0; cnt < lines.Length; cnt++)
        {
            string line = lines[cnt].Trim();

            if (string.IsNullOrEmpty(line)) continue;
            if (line.IndexOf("#") == 0) continue; ;

            Expedition expe = Expedition.Create(lines[cnt]);
            // Expedition, mission, player-exp and reward lines whose Create returns null are
            // dropped without an error.
            if (expe != null)
            {
                App.Instance.AddDefaultExpedition(expe);
            }
        }

        obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/missions.txt");

        lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        App.Instance.ClearDefaultMission();
        for (int cnt = 0; cnt < lines.Length; cnt++)
        {
            string line = lines[cnt].Trim();

            if (string.IsNullOrEmpty(line)) continue;
            if (line.IndexOf("#") == 0) continue; ;

            Mission mission = Mission.Create(line);
            if (mission != null)
            {
                App.Instance.AddDefaultMission(mission);
            }
        }

        obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/playerexptable.txt");

        lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        App.Instance.ClearPlayExpTable();
        for (int cnt = 0; cnt < lines.Length; cnt++)
        {
            string line = lines[cnt].Trim();

            if (string.IsNullOrEmpty(line)) continue;
            if (line.IndexOf("#") == 0) continue; ;

            PlayerExp exp = PlayerExp.Create(line);
            if (exp != null)
            {
                App.Instance.AddPlayerExpTable(exp);
            }
        }

        obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/unitexptables.txt");

        App.Instance.UnitExpTable.Clear();
        // The unit exp table is cleared and then parses the whole text with its own Load instead
        // of the line loop.
        App.Instance.UnitExpTable.Load(obj.ToString());

        obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/unitstrengtheingtables.txt");

        // "\r\n".ToCharArray() splits on either character, so CRLF endings produce only empty
        // pieces, which RemoveEmptyEntries discards; that is why these lines need no Trim or empty
        // check.
        lines = obj.ToString().Split("\r\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        App.Instance.ClearUnitStrengtheingTables();
        for (int cnt = 0; cnt < lines.Length; cnt++)
        {
            if (lines[cnt].IndexOf("#") == 0) continue; ;

            UnitStrengtheingTable strengthingTable = UnitStrengtheingTable.Create(lines[cnt]);
            if (strengthingTable != null)
            {
                // Each index line names a detail file under base/unitstrengtheing/; a table is
                // added only when that file loads, and every non-'#' line of it becomes one
                // StrengtheingData.
                obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/unitstrengtheing/" + strengthingTable.FileName);

                if (obj != null)
                {
                    string[] contents = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                    for (int cnt2 = 0; cnt2 < contents.Length; cnt2++)
                    {
                        string line = contents[cnt2].Trim();

                        if (line.IndexOf("#") == 0) continue; ;

                        UnitStrengtheingTable.StrengtheingData data = UnitStrengtheingTable.StrengtheingData.Create(line);
                        
                        strengthingTable.Add(data);
                    }

                    App.Instance.AddUnitStrengtheingTable(strengthingTable);
                }
            }
        }

        obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/rewards.txt");

        lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        App.Instance.ClearRewardData();
        for (int cnt = 0; cnt < lines.Length; cnt++)
        {
            string line = lines[cnt].Trim();

            if (string.IsNullOrEmpty(line)) continue;
            if (line.IndexOf("#") == 0) continue; ;

            Reward reward = Reward.Create(line);
            if (reward != null)
            {
                App.Instance.AddRewardData(reward);
            }
        }

        obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/gachatables.txt");

        lines = obj.ToString().Split("\r\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        App.Instance.ClearGachaTables();
        for (int cnt = 0; cnt < lines.Length; cnt++)
        {
            if (lines[cnt].IndexOf("#") == 0) continue; ;

            GachaTable gachaTable = GachaTable.Crate(lines[cnt]);
            if (gachaTable != null)
            {
                // Same index pattern for gacha: the rate file under base/gacha/ must load for the
                // table to be added, while the explanation file (name plus ".txt") is optional.
                obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/gacha/" + gachaTable.FileName);

                if (obj != null)
                {
                    string[] contents = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                    for (int cnt2 = 0; cnt2 < contents.Length; cnt2++)
                    {
                        string line = contents[cnt2].Trim();

                        if (line.IndexOf("#") == 0) continue; ;

                        GachaTable.GachaRate data = GachaTable.GachaRate.Create(line);
                        
                        gachaTable.AddRate(data);
                    }

                    obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/gacha/" + gachaTable.ExplanationFileName + ".txt");

                    if (obj != null)
                    {
                        string explanationText = obj.ToString().ToString();
                        
                        gachaTable.GachaExplanationText = explanationText;
                    }

                    App.Instance.AddGachaTable(gachaTable);
                }
            }
        }

		// ショップ
		obj = assetBundleRefs[0].LoadAsset<UnityEngine.Object>("base/shopitems.txt");
		
		lines = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		App.Instance.ShopItemClearAll();
		for (int cnt = 0; cnt < lines.Length; cnt++)
		{
			if (lines[cnt].IndexOf("#") == 0) continue;
			
			ShopItem shop = ShopItem.Create(lines[cnt]);
			App.Instance.AddShopItem(shop);
		}

		// Unloaded only after every asset above has been read from it.
		assetBundleRefs[0].UnloadBundle();

		SceneManager.Instance.ChangeScene(m_NextScene);
	}
}
