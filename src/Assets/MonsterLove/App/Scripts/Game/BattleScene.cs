/*
 * Runs one battle between the player's current team and up to four enemies read from a stage text
 * file. Loading fills in debug parameters when Setup gave none, parses the stage file from the
 * "battledata" bundle, and waits until every unit has both atlases loaded. It then clones the
 * hidden unit template into each team. Show starts BattleSceneCoroutine, which repeats rounds of
 * arranging, special attacks and normal attacks until one team's TotalHP is zero and no coin is
 * spent to continue. Pause, Resume, Retire and the speed toggle all share Time.timeScale, which
 * Show and Hide reset to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ImageLayerName = ADVImageLayer.ADVImageLayerType;

/// <summary>
/// Holds the scene types to open after a win or a loss, the stage file name and the player's units.
/// </summary>
public class BattleSceneInitData
{
	public Type WinNextSceneType;
	public Type LoseNextSceneType;

	public string BattleSceneFile = string.Empty;
	public List<PlayData.UnitData> PlayerUnits = new List<PlayData.UnitData>();
}

public class BattleScene : GameScene
{
	[SerializeField]
	private BattleSceneResult m_SceneResult = new BattleSceneResult();
	[SerializeField]
	private BattleUnit m_BattleUnitOrg = null;

	[SerializeField]
	private BattleTeam m_PlayerTeam = null;
	[SerializeField]
	private BattleTeam m_EnemyTeam = null;

	[SerializeField]
	private GameObject m_BattleUI = null;

	[SerializeField]
	private GameObject m_BattleStartEffectObject = null;
	[SerializeField]
	private SpecialAttackEffectObject m_SpecialAttackEffectObject = null;
	[SerializeField]
	private GameObject m_YouWinObject = null;
	[SerializeField]
	private GameObject m_YouLoseObject = null;
	
	[SerializeField]
	private BattleTeamStatus m_PlayersStatus = null;
	[SerializeField]
	private BattleTeamStatus m_EnemiesStatus = null;
	
	[SerializeField]
	private UIButton m_MenuButton = null;
	[SerializeField]
	private UIToggle m_AutoManualToggle = null;
	[SerializeField]
	private UIToggle m_SpeedToggle = null;
	
	[SerializeField]
	private GameObject m_CanDragIconObject = null;

	[SerializeField]
	private BattleAttrDominance m_AttrDominance = null;

	[SerializeField]
	private MeshRenderer m_BgRenderer = null;

	private BattleSceneParameter m_InitData;

	private bool m_Pause;
	private bool m_AutoMode;
	private bool m_Speed2X;

	private STATUS m_Status;

	private enum STATUS
	{
		OPENING,
		READY,
		FIGHT,
		ENDING,
	}

	/// <summary>
	/// Default music for the fight phase. A "bgm" line in the stage file replaces it before
	/// BattleSceneCoroutine plays it.
	/// </summary>
	private string m_BattleBGM = "BattleBGM";

	protected override void Awake()
	{
		base.Awake();
		IsShowLoadingScene = true;
		// The rest of the UI is only touched when the start effect is assigned, so all these
		// references are expected to be assigned together.
		if (m_BattleStartEffectObject != null)
		{
			m_BattleStartEffectObject.gameObject.SetActive(false);
			m_YouWinObject.gameObject.SetActive(false);
			m_YouLoseObject.gameObject.SetActive(false);
			m_MenuButton.gameObject.SetActive(false);
			m_AutoManualToggle.gameObject.SetActive(false);
			m_SpeedToggle.gameObject.SetActive(false);
			m_BattleUI.SetActive(false);
			m_CanDragIconObject.SetActive(false);
			m_BattleUnitOrg.gameObject.SetActive(false);
		}
	}
	
	protected override void Start()
	{
	}

	protected override void Update()
	{
	}

	public override void Setup(SceneParameter initData)
	{
		var battleInitData = initData as BattleSceneParameter;
		m_InitData = battleInitData;
	}

	public override IEnumerator Loading(LoadingScene loadingScene)
	{
		yield return new WaitForSeconds(0.6f);

		PlayData playData = App.Instance.PlayData;

		// 入力パラメータNULLならデバッグ用
		if (m_InitData == null)
		{
			m_InitData = new BattleSceneParameter();
			App.Instance.LoadPlayData();
			m_InitData.BattleSceneFile = "battle001-01.txt";
			m_InitData.MainTitle = "マリアちゃん誘拐事件";
			m_InitData.SubTitle = "マリアちゃん誘拐事件";
			m_InitData.BackGroundImage = "001";
			// 使わないユニットだけ非表示
			m_BattleUnitOrg.gameObject.SetActive(false);
			
			m_InitData.WinNextSceneType = typeof(SearchScene);
			m_InitData.LoseNextSceneType = typeof(HomeScene);
			m_InitData.LastButtleFlg = false;
		}

		HideChildren();
		gameObject.SetActive(true);
		
		IsLoaded = false;
		// Progress runs from 0 to 10. The bundle load adds 1, LoadBattleScene raises it to that
		// value plus 5 (here 6), and the end of loading jumps straight to 10.
		loadingScene.MaxPoint = 10;
		loadingScene.Point = 0;

		AssetBundlesLoader loader = new AssetBundlesLoader("battledata");
		yield return StartCoroutine(loader.Load());
		loadingScene.Point++;
		AssetBundleRef assetRef = loader.GetAssetBundle(0);

		// battle stage file
		if (m_InitData.BattleSceneFile.EndsWith(".txt") == false)
		{
			// Appending the extension lets "battle001-01" and "battle001-01.txt" both resolve to
			// "battle/battle001-01.txt".
			m_InitData.BattleSceneFile = m_InitData.BattleSceneFile + ".txt";
		}
		yield return StartCoroutine(LoadBattleScene(assetRef, m_InitData.BattleSceneFile, loadingScene));

		// The bundle is unloaded only after LoadBattleScene has read the stage file and every
		// enemy file from it.
		assetRef.UnloadBundle();

		// Player
		int count = 0;
		// count is the number of non-null slots. Their resource loads run in parallel and are not
		// awaited one by one.
		for (int i = 0; i < playData.CurrentTeam.Units.Length; i++)
		{
			if (playData.CurrentTeam.Units[i] == null)
				continue;
			
			StartCoroutine(playData.CurrentTeam.Units[i].BaseUnit.LoadResourceCoroutine());
			count++;
		}
		
		// Polls once per frame until each counted unit has both Atlas and CharaAtlas. With an
		// empty team count is 0 and the loop exits on its first pass.
		while (true)
		{
			int c = 0;

			for (int i = 0; i < playData.CurrentTeam.Units.Length; i++)
			{
				if (playData.CurrentTeam.Units[i] == null)
					continue;

				if (
					playData.CurrentTeam.Units[i].BaseUnit.Atlas != null &&
					playData.CurrentTeam.Units[i].BaseUnit.CharaAtlas != null)
				{
					c++;
				}
			}

			if (c == count)
			{
				break;
			}

			yield return null;
		}

		// Only the first non-null slot becomes leader. The slot index i is passed on, so empty
		// slots keep their positions.
		bool leader = true;
		for (int i = 0; i < playData.CurrentTeam.Units.Length; i++)
		{
			if (playData.CurrentTeam.Units[i] == null)
				continue;

			if (m_BattleUnitOrg.gameObject.activeSelf)
				m_BattleUnitOrg.gameObject.SetActive(false);

			GameObject obj = GameObject.Instantiate(m_BattleUnitOrg.gameObject) as GameObject;
			var bu = obj.GetComponent<BattleUnit>();
			bu.Setup(m_PlayerTeam, playData.CurrentTeam.Units[i], i, false, leader);
			leader = false;
			
			// A player unit that arrives with 0 HP starts this battle with 1 HP.
			if (playData.CurrentTeam.Units[i].HP <= 0)
			{
				playData.CurrentTeam.Units[i].HP = 1;
			}
		}

		loadingScene.Point = loadingScene.MaxPoint;
		IsLoaded = true;

		// タイトル設定
		BattleMenuWindow w = Window.FindWindow<BattleMenuWindow>();
		w.Title = m_InitData.MainTitle;
		w.SubTitle = m_InitData.SubTitle;

		// Rewinds the opening background animation to time 0 and makes it the default clip; it is
		// not played here.
		Animation anim = m_BgRenderer.GetComponent<Animation>();
		AnimationState animst = anim["BattleStartEffectBg"];
		anim.clip = animst.clip;
		animst.time = 0.0f;
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Stage file format: each line is trimmed and split on tabs, and a first field starting with
	/// '#' is skipped. "stage" names the background, "bgm" names the music, and "enemy &lt;id&gt;
	/// &lt;level&gt;" adds an enemy. Enemy files are loaded from the same bundle, so it must still
	/// be loaded.
	/// </summary>
	private IEnumerator LoadBattleScene(AssetBundleRef assetRef, string stageFileName, LoadingScene loadingScene)
	{
		UnityEngine.Object o = assetRef.LoadAsset<UnityEngine.Object>("battle/" + stageFileName);
		string[] stageStrings = o.ToString().Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < stageStrings.Length; i++)
			stageStrings[i] = stageStrings[i].Trim();
			
		AssetBundlesLoader stageLoader = null;
		string stageBgName = string.Empty;
		List<PlayData.UnitData> enemies = new List<PlayData.UnitData>();
		
		int n = loadingScene.Point;
		
		int enemyCount = 0;
		for (int i = 0; i < stageStrings.Length; i++)
		{
			string[] ss = stageStrings[i].Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (ss.Length > 0)
			{
				// ss[0] cannot be empty because RemoveEmptyEntries drops empty fields, so ss[0][0]
				// exists.
				if (ss[0][0] == '#')
				{
					continue;
				}
				else
				if (ss[0] == "stage")
				{
					stageBgName = ss[1];
				}
				else
				if (ss[0] == "bgm")
				{
					// Two Japanese music names are mapped to asset names; any other name is used
					// as written.
					m_BattleBGM = ss[1];
					// とりあえず日本語対応
					if (m_BattleBGM == "バトルBGM")
					{
						m_BattleBGM = "BattleBGM";
					}
					else
					if (m_BattleBGM == "バトルボスBGM")
					{
						m_BattleBGM = "Battle_BossBGM";
					}
				}
				else
				if (ss[0] == "enemy")
				{
					int nn = 0;
					// Only a nonzero integer ID is loaded, and only while fewer than 4 enemies
					// have been accepted; anything else adds a null placeholder. Example: "enemy
					// 12 1", "enemy 0 1", "enemy 15 2" gives [A, null, B] with enemyCount 2, and B
					// goes to slot 2.
					if (int.TryParse(ss[1], out nn) && nn != 0 && enemyCount < 4)
					{
						o = assetRef.LoadAsset<UnityEngine.Object>("battle/" + ss[1] + ".txt");
						PlayData.UnitData enemy = LoadEnemy(o.ToString(), ss[1], ss[2]);
						if (enemy != null)
						{
							StartCoroutine(enemy.BaseUnit.LoadResourceCoroutine());
						}
						
						enemies.Add(enemy);
						
						enemyCount++;
					}
					else
					{
						enemies.Add(null);
					}
				}
			}
		}
		
		if (string.IsNullOrEmpty(stageBgName))
		{
			// With no "stage" line, the background named in the scene parameters is used.
			stageBgName = m_InitData.BackGroundImage;
		}
		
		// The bundle name is the prefix plus the name, so "001" becomes "adv/bg/b001". It loads
		// without being awaited here, alongside the enemy resources.
		stageLoader = new AssetBundlesLoader("adv/bg/b" + stageBgName);
		StartCoroutine(stageLoader.Load());

		// Polls each frame until the number of enemies with both atlases equals enemyCount,
		// advancing progress by one per ready enemy in the meantime.
		while (true)
		{
			int c = 0;	
			for (int i = 0; i < enemies.Count; i++)
			{
				if (enemies[i] != null &&
					enemies[i].BaseUnit.Atlas != null &&
					enemies[i].BaseUnit.CharaAtlas != null)
				{
					c++;
				}
			}
			
			// すべてできたら終了
			if (c == enemyCount)
			{
				bool leader = true;
				for (int i = 0; i < enemies.Count; i++)
				{
					// No more than four slots are placed, even when placeholders make the list
					// longer.
					if (i >= 4)
						break;
                    
					if (enemies[i] != null)
					{
						if (m_BattleUnitOrg.gameObject.activeSelf)
							m_BattleUnitOrg.gameObject.SetActive(false);

						GameObject obj = GameObject.Instantiate(m_BattleUnitOrg.gameObject) as GameObject;
						var bu = obj.GetComponent<BattleUnit>();
						bu.Setup(m_EnemyTeam, enemies[i], i, true, leader);
						leader = false;
					}
				}
				
				break;
			}
			
			loadingScene.Point = n + c;
			
			yield return null;
		}
        
		// Waits for the background bundle, takes the texture named after the stage, puts it on the
		// background material, then unloads the bundle.
		if (!string.IsNullOrEmpty(stageBgName))
		{
			while (stageLoader != null)
			{
				if (stageLoader.GetAssetBundle(0) != null)
				{
					Texture2D bg = stageLoader.GetAssetBundle(0).LoadAsset<Texture2D>(stageBgName);
					m_BgRenderer.material.mainTexture = bg;
					stageLoader.GetAssetBundle(0).UnloadBundle();
					break;
				}

				yield return null;
			}
		}
		
		loadingScene.Point = (n + 5);
	}

	/// <summary>
	/// Enemy file rows are tab-separated: level, MaxHP, DEF, STR, DEX, SPD, LUC, special skill ID
	/// and Exp. The first row whose level field equals unitLevel is used. Returns null when unitID
	/// is not a uint; if no row matches, the stats stay as the constructor set them.
	/// </summary>
	private PlayData.UnitData LoadEnemy(string enemyString, string unitID, string unitLevel)
	{
		// Splitting on the characters of "\r\n" breaks on either one, and RemoveEmptyEntries drops
		// the blank piece between \r and \n.
		string[] enemyStrings = enemyString.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		if (enemyString.Length == 1)
		{
			enemyStrings = enemyString.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		}

		for (int i = 0; i < enemyStrings.Length; i++)
		{
			enemyStrings[i] = enemyStrings[i].Trim();
		}

		uint monsterID = 0;
		if (uint.TryParse(unitID, out monsterID) == false)
		{
			return null;
		}

		PlayData.UnitData enemy = new PlayData.UnitData(App.Instance.FindUnit(monsterID));
		if (enemy == null)
		{
			return null;
		}
		
		for (int i = 0; i < enemyStrings.Length; i++)
		{
			string[] strs = enemyStrings[i].Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (strs[0] == unitLevel)
			{
				enemy.UnitID = enemy.BaseUnit.ID;
				enemy.MaxHP = int.Parse(strs[1]);
				enemy.HP = enemy.MaxHP;
				enemy.DEF = int.Parse(strs[2]);
				enemy.STR = int.Parse(strs[3]);
				enemy.DEX = int.Parse(strs[4]);
				enemy.SPD = int.Parse(strs[5]);
				enemy.LUC = int.Parse(strs[6]);
				int n = int.Parse(strs[7]);
				SpecialSkill[] ss = App.Instance.GetSpecialSkillAll();
				for (int j = 0; j < ss.Length; j++)
				{
					if ((int)ss[j].ID ==  n)
					{
						enemy.SpecialSkill = ss[j];
						break;
					}
				}
				// Exp is parsed as a double and then truncated, so "120.0" gives 120.
				enemy.Exp = (ulong)(double.Parse(strs[8]));
				break;
			}
		}
		
		return enemy;
	}

	/// <summary>
	/// Leaves the battle straight for HomeScene.
	/// </summary>
	public void OnTouchScreen()
	{
		SceneManager.Instance.ChangeScene<HomeScene>();
	}

	/// <summary>
	/// Releasing the press ends the player's arrangement phase, which lets BattleSceneCoroutine
	/// move on to the fight.
	/// </summary>
	public void OnPress(bool press)
	{
		if (press == false && m_PlayerTeam.CanDrag == true)
			m_PlayerTeam.CanDrag = false;
	}

	/// <summary>
	/// Every showing resets speed to 1x and starts a new battle coroutine from the opening.
	/// </summary>
	public override void Show()
	{
		base.Show();
		Time.timeScale = 1.0f;
		
		m_Status = STATUS.OPENING;
		StartCoroutine(BattleSceneCoroutine());
	}

	public override void Hide()
	{
		base.Hide();
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Player units left at 0 HP are set to 1 before the base class finishes hiding.
	/// </summary>
	protected override void OnHided()
	{
		for (int i = 0; i < m_PlayerTeam.Units.Length; i++)
		{
			if (m_PlayerTeam.Units[i] != null && m_PlayerTeam.Units[i].UnitData.HP == 0)
			{
				m_PlayerTeam.Units[i].UnitData.HP = 1;
			}
		}

		base.OnHided();
	}

	public void InitTeam(PlayData.UnitData[] units, GameObject parentObj)
	{
		for (int i = 0; i < units.Length; i++)
		{
		}
	}

	/// <summary>
	/// Each pass of the outer loop is one round: arrange, special attacks, normal attacks, then the
	/// win or lose checks. The loop ends on a win, on a loss with no coin, or when a continue is
	/// declined.
	/// </summary>
	private IEnumerator BattleSceneCoroutine()
	{
		// Playerチームが登場
		m_EnemyTeam.Arrival(0.75f);
		m_PlayerTeam.Arrival(1.25f);

		// シーンの状態を更新
		m_Status = STATUS.OPENING;

		// メンバーのHP・敵味方のステータスを表示
		m_PlayerTeam.ShowUnitStatus(true);
		m_EnemyTeam.ShowUnitStatus(true);
		m_PlayersStatus.Setup(m_PlayerTeam);
		m_EnemiesStatus.Setup(m_EnemyTeam);
		
		SoundManager.PlayBGM("Battle_開始", false);
		
		m_BattleUI.SetActive(true);

		// A 2-second opening, then a 2-second start effect, run before the fight music and
		// controls appear.
		yield return new WaitForSeconds(2);

		// 戦闘開始
		m_BattleStartEffectObject.gameObject.SetActive(true);

		yield return new WaitForSeconds(2);

		SoundManager.PlayBGM(m_BattleBGM, true);

		m_MenuButton.gameObject.SetActive(true);
		m_AutoManualToggle.gameObject.SetActive(true);
		m_SpeedToggle.gameObject.SetActive(true);
		
		while (true)
		{
			// シーンの状態を更新
			m_Status = STATUS.READY;

			// Enemyチームの能力に合わせて自動的に動かす
			StartCoroutine(AutoMoveTeam(m_EnemyTeam, m_PlayerTeam));
			
			// プレイヤーが編成
			if (m_AutoMode == false)
			{
				// Manual arranging is offered only when auto mode is off.
				m_PlayerTeam.CanDrag = true;
				m_CanDragIconObject.SetActive(true);
				m_AttrDominance.Show(m_PlayerTeam, m_EnemyTeam);
			}

			// プレイヤーが編成しなくなるまで待つ
			while (m_PlayerTeam.CanDrag == true || m_EnemyTeam.CanDrag == true)
			{
				// The drag hint is hidden as soon as the player starts dragging.
				if (m_PlayerTeam.IsDragging && m_CanDragIconObject.activeSelf)
				{
					m_CanDragIconObject.SetActive(false);
				}
				
				yield return null;
			}
			
			m_CanDragIconObject.SetActive(false);
					
			yield return new WaitForSeconds(0.5f);

			m_AttrDominance.Hide();
			
			// プレイヤーの編成を完了
			m_PlayerTeam.CanDrag = false;
			// OnDragEnd runs only after CanDrag is cleared, so no further drags start while the
			// arrangement is being finalised.
			m_PlayerTeam.OnDragEnd();
			
			yield return new WaitForSeconds(0.5f);
			
			// シーンの状態を更新
			m_Status = STATUS.FIGHT;
			
			
			// 攻撃するユニットを探して指定時間を超えたら行動してもらう
			// パーティが全滅するか指定時間に達するまで繰り返す
			
			
			List<BattleUnit> allUnits = new List<BattleUnit>();
			// Units from both teams act in one shared order. Empty slots are removed first.
			allUnits.AddRange(m_PlayerTeam.Units);
			allUnits.AddRange(m_EnemyTeam.Units);
			
			for (int i = allUnits.Count - 1; i >= 0; i--)
			{
				if (allUnits[i] == null)
				{
					allUnits.RemoveAt(i);
				}
			}
			
			List<BattleUnit> specialUnits = new List<BattleUnit>();
			List<BattleUnit> attackUnits = new List<BattleUnit>();
			
			for (int i = 0; i < allUnits.Count; i++)
			{
				if (allUnits[i] == null)
				{
					continue;
				}

				if (allUnits[i].IsDead)
				{
					continue;
				}
				
				// 必殺技を発動できるキャラをチェック
				if (allUnits[i].SkillAttackMaxCount > 0 && allUnits[i].SkillAttackCount == allUnits[i].SkillAttackMaxCount)
				{
					// Units whose skill counter has reached a maximum above 0 go in the special
					// list. They stay in attackUnits too, so they also make a normal attack this
					// round.
					specialUnits.Add(allUnits[i]);
				}
				
				attackUnits.Add(allUnits[i]);
			}
			
			
			// The comparison sorts by ascending SPD: with SPD 30 and 50, the unit with 30 acts
			// first.
			specialUnits.Sort(delegate(BattleUnit a, BattleUnit b){
				return a.SPD - b.SPD;
			});

			attackUnits.Sort(delegate(BattleUnit a, BattleUnit b){
				return a.SPD - b.SPD;
			});
			
			
			// 必殺技を発動できるキャラから必殺技の演出
			
			for (int i = 0; i < specialUnits.Count; i++)
			{
				// ディレイしていたらスキップ
				if (specialUnits[i].IsDelay())
				{
					continue;
				}

				if (specialUnits[i] == null)
				{
					continue;
				}

				if (specialUnits[i].IsDead || specialUnits[i].UnitData.HP == 0)
				{
					continue;
				}
				
				BattleTeam unitTeam = m_PlayerTeam;
				BattleTeam targetTeam = m_EnemyTeam;
				
				if (specialUnits[i].IsEnemy)
				{
					unitTeam = m_EnemyTeam;
					targetTeam = m_PlayerTeam;
				}

				if (targetTeam.Units.Length == 0)
				{
					continue;
				}
				
				SoundManager.PlaySE("Battle_Skill発動1");

				m_SpecialAttackEffectObject.Effect(specialUnits[i]);
				
				// The 1.5-second special effect plays before SpecialAttack is applied.
				yield return new WaitForSeconds(1.5f);

				specialUnits[i].SpecialAttack(unitTeam, targetTeam);
				
				// Each attack is waited out frame by frame, so actions never overlap.
				while (specialUnits[i].IsAttack == true)
				{
					yield return null;
				}
				
				// The counter is reset only after the special attack has finished.
				specialUnits[i].SkillAttackCount = 0;
				
				m_PlayerTeam.UpdateStatusEffect(false);
				m_EnemyTeam.UpdateStatusEffect(false);

				// Remaining specials are skipped once either team's TotalHP reaches 0.
				if (m_PlayerTeam.TotalHP == 0 || m_EnemyTeam.TotalHP == 0)
				{
					break;
				}
			}


			// SkillAttackCount が 必殺技が発動する回数と同じになったらカウントを 0 に戻して必殺技を発動


			// 必殺技を発動できるキャラをチェックして無かったら通常攻撃へ進む
			
			
			if (m_PlayerTeam.TotalHP > 0 && m_EnemyTeam.TotalHP > 0)
			{
				for (int i = 0; i < attackUnits.Count; i++)
				{
					// ディレイしていたらスキップ
					if (attackUnits[i].IsDelay())
					{
						continue;
					}
					
					if (attackUnits[i] == null)
					{
						continue;
					}

					if (attackUnits[i].IsDead || attackUnits[i].UnitData.HP == 0)
					{
						continue;
					}
					
					BattleUnit targetUnit = null;
					BattleTeam targetTeam = null;
					
					if (attackUnits[i].IsEnemy == false)
					{
						targetTeam = m_EnemyTeam;
					}
					else
					{
						targetTeam = m_PlayerTeam;
					}

					// The target is chosen by the attacker's own team. A null target skips the
					// attacker without adding to its counter.
					targetUnit = attackUnits[i].Team.FindTarget(attackUnits[i], targetTeam);
					
					if (targetUnit == null)
					{
						continue;
					}
					
					attackUnits[i].Attack(targetUnit);
					
					// Each normal attack adds 1. With SkillAttackMaxCount 3, the third attack
					// brings the counter to 3, and the special fires at the start of the next
					// round.
					attackUnits[i].SkillAttackCount++;
					
					while (attackUnits[i].IsAttack == true)
					{
						yield return null;
					}
					
					m_PlayerTeam.UpdateStatusEffect(false);
					m_EnemyTeam.UpdateStatusEffect(false);
					
					if (m_PlayerTeam.TotalHP == 0 || m_EnemyTeam.TotalHP == 0)
					{
						break;
					}
				}
			}
			
			m_PlayerTeam.UpdateStatusEffect(true);
			m_EnemyTeam.UpdateStatusEffect(true);

			// The enemy team is checked first, so if both teams reach 0 HP together the battle
			// counts as won.
			if (m_EnemyTeam.TotalHP == 0)
			{
				break;
			}
			
			if (m_PlayerTeam.TotalHP == 0)
			{
				// Spending one coin revives every non-null player unit and starts a new round.
				// Having no coin, or declining, ends the battle as a loss.
				if (App.Instance.PlayData.GetItemCount(Define.COIN_ID) > 0)
				{
					BattleContinueWindow w = Window.FindWindow<BattleContinueWindow>();
					w.Setup(this, App.Instance.PlayData.GetItemCount(Define.COIN_ID));
					w.Show();

					while (w.IsShowed)
					{
						yield return null;
					}

					if (w.ResultYes)
					{
						App.Instance.PlayData.ItemIncrease(Define.COIN_ID, -1, true);
						for (int i = 0; i < m_PlayerTeam.Units.Length; i++)
						{
							if (m_PlayerTeam.Units[i] == null)
							{
								continue;
							}

							m_PlayerTeam.Units[i].Revival();
						}
					}
					else
					{
						break;
					}
				}
				else
				{
					break;
				}
			}
		}

		// シーンの演出準備
		m_MenuButton.gameObject.SetActive(false);
		m_AutoManualToggle.gameObject.SetActive(false);
		m_SpeedToggle.gameObject.SetActive(false);
		
		Time.timeScale = 1.0f;

		m_PlayerTeam.HideStatusEffect();
		m_EnemyTeam.HideStatusEffect();

		if (m_EnemyTeam.TotalHP == 0)
		{
			SoundManager.PlayBGM("Battle_勝利", false);
			m_YouWinObject.gameObject.SetActive(true);
			
			// シーンの結果
			m_SceneResult.enemies = 0;
			m_SceneResult.experience = 0;
			
			// Counts every enemy slot that is not null, sums its Exp truncated to int, and tallies
			// enemies per attribute by the attribute's enum value.
			for (int i = 0; i < m_EnemyTeam.Units.Length; i++)
			{
				if (m_EnemyTeam.Units[i] != null)
				{
					m_SceneResult.enemies++;
					m_SceneResult.experience += (int)m_EnemyTeam.Units[i].UnitData.Exp;
					
					// 敵の属性ごとの数を計算
					m_SceneResult.attrCounts[(int)m_EnemyTeam.Units[i].UnitData.BaseUnit.Attribute]++;
				}
			}
			
			yield return new WaitForSeconds(1.0f);

			Animation anim = m_BgRenderer.GetComponent<Animation>();
			AnimationState animst = anim["BattleWinEffectBg"];
			animst.time = 0.0f;
			anim.clip = animst.clip;
			anim.Play();

			yield return new WaitForSeconds(3.0f);

			// On the last battle, the experience is added to the player and to each unit entry in
			// SearchParam. Kill counts are merged, missions are checked, the scenario is marked
			// clear, and SearchParam is passed to the next scene.
			if (m_InitData.LastButtleFlg)
			{
				// 後片付け
				m_InitData.SearchParam.playerEXP += m_SceneResult.experience;
				for (int i = 0; i < m_InitData.SearchParam.unitsEXP.Length; i++)
				{
					m_InitData.SearchParam.unitsEXP[i] += m_SceneResult.experience;
				}
				for(int i = 0; i < m_InitData.SearchParam.KillCounts.Length; ++i)
				{
					m_InitData.SearchParam.KillCounts[i] += m_SceneResult.attrCounts[i];
				}

				//ミッションチェック
				App.Instance.PlayData.MissionCheck_KillEnemy(
					m_InitData.SearchParam.KillCounts
				);

				// バトルを進んだ所をとっておく
				
				App.Instance.PlayData.SetScenarioClear(m_InitData.SearchParam.ClearLargeNum, m_InitData.SearchParam.ClearSmallNum, true);

				SceneManager.Instance.ChangeScene(m_InitData.WinNextSceneType, m_InitData.SearchParam);
			}
			else
			{
				SceneManager.Instance.ChangeScene(m_InitData.WinNextSceneType);
			}
		}
		else
		if (m_PlayerTeam.TotalHP == 0)
		{
			SoundManager.PlayBGM("Battle_敗北", false);
			m_YouLoseObject.gameObject.SetActive(true);
			
			yield return new WaitForSeconds(3.0f);
			
			SceneManager.Instance.ChangeScene(m_InitData.LoseNextSceneType);
		}
	}

	/// <summary>
	/// Opens the battle menu and pauses.
	/// </summary>
	public void OnClickMenuButton()
	{
		BattleMenuWindow w = Window.FindWindow<BattleMenuWindow>();
		w.Setup(this);
		w.Show();
		Pause();
	}

	/// <summary>
	/// A timeScale of 0 also freezes the WaitForSeconds delays in the battle coroutine until
	/// Resume.
	/// </summary>
	public void Pause()
	{
		m_Pause = true;
		Time.timeScale = 0.0f;
		m_MenuButton.gameObject.SetActive(false);
		m_AutoManualToggle.gameObject.SetActive(false);
		m_SpeedToggle.gameObject.SetActive(false);
	}
	
	public void Resume()
	{
		m_Pause = false;
		// Restores whichever speed the toggle last chose.
		Time.timeScale = m_Speed2X == true ? 2 : 1;
		m_MenuButton.gameObject.SetActive(true);
		m_AutoManualToggle.gameObject.SetActive(true);
		m_SpeedToggle.gameObject.SetActive(true);
	}
	
	public void Retire()
	{
		m_Pause = true;
		// Speed is restored before leaving, because timeScale stays 0 after Pause.
		Time.timeScale = m_Speed2X == true ? 2 : 1;
		SceneManager.Instance.ChangeScene(m_InitData.LoseNextSceneType);
	}
	
	/// <summary>
	/// Chooses the unit with the highest STR among those above 20% of MaxHP, or among all units if
	/// none qualify. It then picks the target slot where CalcDamage is highest and shifts the team
	/// one step every 0.5 seconds until the chosen unit's index lines up with that slot. Example: p
	/// 0 and tp 2 give two shifts of +215.
	/// </summary>
	private IEnumerator AutoMoveTeam(BattleTeam team, BattleTeam target)
	{
		int p = -1;
		
		for (int i = 0; i < team.UnitsLayout.Length; i++)
		{
			if (team.UnitsLayout[i] != null &&
				team.UnitsLayout[i].UnitData.HP > team.UnitsLayout[i].UnitData.MaxHP * 0.2f)
			{
				if (p < 0 ||
					team.UnitsLayout[p].UnitData.STR < team.UnitsLayout[i].UnitData.STR)
				{
					p = i;
				}
			}
		}
		
		if (p < 0)
		{
			for (int i = 0; i < team.UnitsLayout.Length; i++)
			{
				if (team.UnitsLayout[i] != null)
				{
					if (p < 0 ||
						team.UnitsLayout[p].UnitData.STR < team.UnitsLayout[i].UnitData.STR)
					{
						p = i;
					}
				}
			}			
		}
		
		if (p < 0)
		{
			yield break;
		}
		
		int max = -1;
		int tp = -1;
		
		for (int i = 0; i < target.UnitsLayout.Length; i++)
		{
			if (team.UnitsLayout[p] == null || target.UnitsLayout[i] == null)
			{
				continue;
			}
			
			BattleUnit.UnitDamage damage = BattleUnit.CalcDamage(team.UnitsLayout[p], target.UnitsLayout[i]);
			if (tp < 0 || damage.damage > max)
			{
				tp = i;
				max = damage.damage;
			}
		}
		
		{
			
			team.CanDrag = true;
			
			int mov = tp - p;

			while (mov != 0)
			{
				if (mov == 0)
					break;
				
				int n = mov / Mathf.Abs(mov);
				
				mov -= n;

				// Local positions are saved before ShiftingMembers and written back after it, so
				// each unit's transform stays where it was through the shift.
				Vector3[] ps = new Vector3[team.Units.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					if (team.Units[i] != null)
					{
						ps[i] = team.Units[i].transform.localPosition;
					}
				}				
				
				team.ShiftingMembers(n * 215);
				
				for (int i = 0; i < ps.Length; i++)
				{
					if (team.Units[i] != null)
					{
						team.Units[i].transform.localPosition = ps[i];
					}
				}
				
				yield return new WaitForSeconds(0.5f);
			}
			
			team.CanDrag = false;
		}
	}
	
	/// <summary>
	/// Switching auto mode ends any player arrangement that is in progress.
	/// </summary>
	public void OnChangeValue_AutoManualToggle(UIToggle toggle)
	{
		if (m_AutoMode != toggle.value)
		{
			m_AutoMode = toggle.value;
			
			m_PlayerTeam.CanDrag = false;
		}
	}
	
	public void OnChangeValue_SpeedToggle(UIToggle toggle)
	{
		if (m_Speed2X != toggle.value)
		{
			m_Speed2X = toggle.value;
			// The new speed applies at once. Resume and Retire read the same flag.
			Time.timeScale = m_Speed2X == true ? 2 : 1;
		}
	}

	public override SceneResult GetSceneResult()
	{
		return m_SceneResult;
	}
}
