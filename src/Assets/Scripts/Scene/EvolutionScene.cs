/*
 * Plays the evolution effect: material coins circle the pre-evolution card, an effect appears, the
 * evolved card and a text effect follow, then the screen fades to white and the scene moves to
 * HomeScene. Loading builds the coins, starts card atlas loads where missing, waits for both
 * atlases and assigns the sprites, then hides the scene. Show starts the timed EffectCoroutine,
 * and a touch skips straight to HomeScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 進化ムービークラス
/// </summary>
public class EvolutionScene : Scene
{
	/// <summary>
	/// 素材コインスプライト
	/// </summary>
	[SerializeField]
	private EquipCreateCoin m_CoinSprite;
	
	/// <summary>
	/// エフェクトオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject m_EffectObject;

	/// <summary>
	/// 進化前のユニットスプライト
	/// </summary>
	[SerializeField]
	private UISprite m_PreEvoUnitSprite;

	/// <summary>
	/// 進化後のユニットスプライト
	/// </summary>
	[SerializeField]
	private UISprite m_PostEvoUnitSprite;

	/// <summary>
	/// 進化エフェクトのスプライト
	/// </summary>
	[SerializeField]
	private GameObject m_EffectString;

	/// <summary>
	/// 素材コインスプライトリスト
	/// </summary>
	private List<EquipCreateCoin> m_Coins = new List<EquipCreateCoin>();
	
	/// <summary>
	/// 進化シーンのパラメータ
	/// </summary>
	private EvolutionSceneParameter m_Param;

	/// <summary>
	/// Awake
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		//　ローディング画面非表示に変更
		IsShowLoadingScene = false;
	}
	
	/// <summary>
	/// パラメータを格納
	/// </summary>
	/// <param name="param">パラメータ</param>
	public override void Setup(SceneParameter param)
	{
		base.Setup(param);
		// The as cast yields null for other parameter types, and Loading then builds a sample
		// parameter.
		m_Param = param as EvolutionSceneParameter;
	}
	
	/// <summary>
	/// 画面タッチ時に呼ばれるメソッド
	/// </summary>
	public void OnTouchScreen()
	{
		SceneManager.Instance.ChangeScene<HomeScene>(m_Param);
	}

	public override IEnumerator Loading(LoadingScene loadingScene)
	{
		// Activated during loading so the coroutines started here can run on this object; it is
		// hidden again at the end.
		gameObject.SetActive(true);
				
		if (m_Param == null)
		{
			// Fallback: loads play data and uses the first owned unit as both the base and the
			// evolved unit, with sample coin counts.
			App.Instance.LoadPlayData();

			m_Param = new EvolutionSceneParameter();
			m_Param.CoinsCount = new int[] { 100, 0, 300, 400, 9, 5 };
			m_Param.BaseUnitData = App.Instance.PlayData.Units[0];
			m_Param.EvolutionUnitData = App.Instance.PlayData.Units[0];
		}
		
		if (m_Param.BaseUnitData.BaseUnit.Atlas == null)
		{
			StartCoroutine(m_Param.BaseUnitData.BaseUnit.LoadResourceCoroutine(Unit.LOADATLAS.CARD, null));
		}

		// When both units share an ID, only the base unit's load is started.
		if (m_Param.EvolutionUnitData.BaseUnit.ID != m_Param.BaseUnitData.BaseUnit.ID && m_Param.EvolutionUnitData.BaseUnit.Atlas == null) {
			StartCoroutine(m_Param.EvolutionUnitData.BaseUnit.LoadResourceCoroutine(Unit.LOADATLAS.CARD, null));
		}
		
		m_CoinSprite.gameObject.SetActive(false);
		
		int count = 0;
		for (int cnt = 0; cnt < m_Param.CoinsCount.Length; cnt++)
		{
			if (m_Param.CoinsCount[cnt] == 0) continue;
			
			++count;
		}
		
		for (int cnt = 0; cnt < m_Param.CoinsCount.Length; cnt++)
		{
			if (m_Param.CoinsCount[cnt] == 0) continue;
			
			// Keeps the template inactive so each clone starts hidden until EffectCoroutine.
			if (m_CoinSprite.gameObject.activeSelf) {
					m_CoinSprite.gameObject.SetActive(false);
			}
			EquipCreateCoin coin = Instantiate(m_CoinSprite) as EquipCreateCoin;
			coin.transform.SetParent(m_CoinSprite.transform.parent, false);

			// Same circular layout as equipment creation: 72° steps and delays 0.5, 0.75 and so on
			// for the sample counts.
			coin.Setup((Define.ATTRIBUTE)cnt, Quaternion.AngleAxis(-(360f/count) * m_Coins.Count, Vector3.forward) * Vector3.up, 0.5f + m_Coins.Count * 0.25f);
			
			m_Coins.Add(coin);
		}
		
		// Polls each frame until both atlases exist; the sprites below are assigned only after
		// that.
		while (m_Param.BaseUnitData.BaseUnit.Atlas == null || m_Param.EvolutionUnitData.BaseUnit.Atlas == null)
		{
			yield return null;
		}

		m_PreEvoUnitSprite.atlas = m_Param.BaseUnitData.BaseUnit.Atlas;
		// The sprite name is the unit ID followed by "_20", so ID 12 gives "12_20".
		m_PreEvoUnitSprite.spriteName = m_Param.BaseUnitData.BaseUnit.ID+"_20";
		
		m_PostEvoUnitSprite.atlas = m_Param.EvolutionUnitData.BaseUnit.Atlas;
		m_PostEvoUnitSprite.spriteName = m_Param.EvolutionUnitData.BaseUnit.ID+"_20";
		
		// Both cards and the text effect stay hidden until the effect timeline reveals them.
		m_PreEvoUnitSprite.gameObject.SetActive(false);
		m_PostEvoUnitSprite.gameObject.SetActive(false);
		m_EffectString.gameObject.SetActive(false);

		IsLoaded = true;

		// ロードが終わったので非表示
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 画面が表示されるたびに呼ばれるメソッド
	/// </summary>
	public override void Show()
	{
		base.Show();

		StartCoroutine(EffectCoroutine());
	}
	
	/// <summary>
	/// 演出を行うコルーチン
	/// </summary>
	/// <returns>IEnumerator（コルーチン）</returns>
	private IEnumerator EffectCoroutine()
	{
		for (int cnt = 0; cnt < m_Coins.Count; cnt++)
		{
			m_Coins[cnt].gameObject.SetActive(true);
		}
		
		m_EffectObject.gameObject.SetActive(false);
		m_PreEvoUnitSprite.gameObject.SetActive(true);

		SoundManager.PlaySE("武器生成開始");
		
		yield return new WaitForSeconds(1f);
		
		m_EffectObject.gameObject.SetActive(true);

		SoundManager.PlaySE("合成");
		
		// Timeline with 5 coins: 1 s, then 2.25 s, then 1 s before the evolved card and its sound,
		// 0.5 s before the text effect, 2 s, a 0.5 s white fade and 1.25 s before HomeScene.
		yield return new WaitForSeconds(m_Coins.Count * 0.25f + 1f);

		yield return new WaitForSeconds(1f);
		m_PostEvoUnitSprite.gameObject.SetActive(true);

		SoundManager.PlaySE("合成大成功");

		yield return new WaitForSeconds(0.5f);
		m_EffectString.gameObject.SetActive(true);

		yield return new WaitForSeconds(2f);
				
		Fade.Instance.Color = Color.white;
		Fade.Instance.FadeOut(0.5f);
		
		yield return new WaitForSeconds(1.25f);

		SceneManager.Instance.ChangeScene<HomeScene>(m_Param);
		
		yield return null;
	}
}
