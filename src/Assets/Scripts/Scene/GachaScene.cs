/*
 * Runs the gacha reveal: one letter per drawn unit appears, then the letters open one at a time
 * from last to first, each with a rarity sound and a wait for a tap, before the scene moves to
 * HomeScene. Units come from a GachaSceneParameter given to Setup, and Loading draws ten random
 * units when none are set. Loading starts each unit's card atlas load and reports progress; Show
 * starts GachaCoroutine, and OnTouchScreen sets the m_WaitOnTap flag that the coroutine waits on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガチャシーンクラス
/// </summary>
public class GachaScene : GameScene
{
	/// <summary>
	/// カードのスプライト
	/// </summary>
	[SerializeField]
	private GachaUnitCard m_GachaUnitCard;
	
	/// <summary>
	/// 背景のスプライト
	/// </summary>
	[SerializeField]
	private UISprite m_BG1Sprite;

	/// <summary>
	/// 背景のスプライト
	/// </summary>
	[SerializeField]
	private UISprite m_BG2Sprite;

	/// <summary>
	/// 封筒のオリジナルプレハブ
	/// </summary>
	[SerializeField]
	private GachaLetter m_LetterOrg;

	private PlayData.UnitData[] m_Units;

	/// <summary>
	/// GachaSceneのパラメータ
	/// </summary>
	private GachaSceneParameter m_Param;

	private int m_GachaStep;

	private int m_GachaUnitCounter;

	private bool m_WaitOnTap;

	/// <summary>
	/// Awake
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		IsShowLoadingScene = false;
		// The template is hidden so that only its clones are ever shown.
		if (m_LetterOrg != null) m_LetterOrg.gameObject.SetActive(false);
	}

	/// <summary>
	/// ロード処理実装
	/// </summary>
	/// <param name="loadingScene">ローディングシーンのインスタンス</param>
	/// <returns>IEnumerator（コルーチン）</returns>
	public override IEnumerator Loading(LoadingScene loadingScene)
	{
		yield return new WaitForSeconds(0.6f);

		// Fallback when Setup supplied no units: ten random units drawn from all units, duplicates
		// allowed.
		if (m_Units == null || m_Units.Length == 0)
		{
			int n = 10;
			m_Units = new PlayData.UnitData[n];

			Unit[] units = App.Instance.GetUnitAll();

			for (int i = 0; i < n; i++)
			{
				// Random.value can return 1.0, and the 0.0001 offset keeps the index below Length:
				// with 50 units, 1.0 gives 49.995 and index 49, while 0 gives -0.005, which the
				// int cast truncates to 0.
				int u = (int)((Random.value-0.0001f) * units.Length);

				m_Units[i] = new PlayData.UnitData(units[u]);
			}
		}

		HideChildren();
		gameObject.SetActive(true);

		IsLoaded = false;

		loadingScene.MaxPoint = m_Units.Length;
		loadingScene.Point = 0;
		
		for (int cnt = 0; cnt < m_Units.Length; cnt++)
		{
			// Loads are started but not awaited, so the progress bar reaches its maximum as soon
			// as every load has begun.
			StartCoroutine(m_Units[cnt].BaseUnit.LoadResourceCoroutine(Unit.LOADATLAS.CARD, null));

			loadingScene.Point++;
		}

		loadingScene.Point = loadingScene.MaxPoint;

		IsLoaded = true;
	}

	/// <summary>
	/// 画面タッチ時に呼ばれるメソッド
	/// </summary>
	public void OnTouchScreen()
	{
		// Consumed by GachaCoroutine, which clears the flag before each wait.
		if (!m_WaitOnTap) m_WaitOnTap = true;
	}

	/// <summary>
	/// パラメータを格納
	/// </summary>
	/// <param name="param">パラメータ</param>
	public override void Setup(SceneParameter param)
	{
		GachaSceneParameter gparam = param as GachaSceneParameter;
		m_Param = gparam;

		// For any other parameter type, m_Units keeps its previous value.
		if (gparam != null)
		{
			m_Units = gparam.Units;
		}
	}

	/// <summary>
	/// 画面が表示されるたびに呼ばれるメソッド
	/// </summary>
	public override void Show()
	{
		base.Show();

		StartCoroutine(GachaCoroutine());
	}

	/// <summary>
	/// ガチャの演出を行うコルーチン
	/// </summary>
	/// <returns>IEnumerator（コルーチン）</returns>
	private IEnumerator GachaCoroutine()
	{
		SoundManager.PlayBGM("GachaBGM", true);

		m_BG1Sprite.gameObject.SetActive(true);
		
		GachaLetter[] letters = new GachaLetter[m_Units.Length];

		for (int cnt = 0; cnt < letters.Length; cnt++)
		{
			if (m_LetterOrg.gameObject.activeSelf) m_LetterOrg.gameObject.SetActive(false);
			// Clones are made while the template is inactive, so each letter stays hidden until
			// the reveal loop turns it on 0.1 s after the previous one.
			letters[cnt] = Instantiate(m_LetterOrg) as GachaLetter;
			letters[cnt].transform.SetParent(m_LetterOrg.transform.parent, false);
			letters[cnt].name = m_Units[cnt].BaseUnit.ID.ToString();

			letters[cnt].Setup(m_Units[cnt], cnt);
		}

		yield return new WaitForSeconds(2f);

		for (int cnt = 0; cnt < letters.Length; cnt++)
		{
			letters[cnt].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			SoundManager.PlaySE("GachaCard登場");
		}

		yield return new WaitForSeconds(1f);

		// Letters open in reverse order, from the last drawn unit down to the first.
		for (int cnt = letters.Length-1; cnt >= 0; cnt--)
		{
			letters[cnt].OpenLetterEffect();

			yield return new WaitForSeconds(0.5f);

			string[] ses = {
				"Gacha_N_Get", "Gacha_R_Get", "Gacha_HRSR_Get", "Gacha_HRSR_Get", "Gacha_UR_Get"
			};

			// Rarity is cast to an index into this five-entry table; indices 2 and 3 share the
			// same clip.
			SoundManager.PlaySE(ses[(uint)m_Units[cnt].BaseUnit.Rarity]);

			yield return new WaitForSeconds(0.5f);

			// Cleared here so that a tap made earlier does not skip this letter.
			m_WaitOnTap = false;
			while (!m_WaitOnTap)
			{
				yield return null;
			}
			
			// The first letter, which opens last, stays visible until the scene changes.
			if (cnt != 0) letters[cnt].gameObject.SetActive(false);
		}

		Fade.Instance.Color = Color.black;
				
		SceneManager.Instance.ChangeScene<HomeScene>(m_Param);
	}
}
