/*
 * Plays the equipment creation effect: one coin per nonzero material count circles the screen, an
 * effect object appears, the screen fades to white and the scene moves to HomeScene with the same
 * parameter. Setup stores the parameter, Loading builds the coins and then hides the scene, and
 * Show starts the timed EffectCoroutine; a touch skips straight to HomeScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 装備作成シーンクラス
/// </summary>
public class EquipCreateScene : Scene
{
    /// <summary>
    /// 素材コインスプライト
    /// </summary>
    [SerializeField]
    private EquipCreateCoin m_CoinSprite;

    /// <summary>
    /// 装備品スプライト
    /// </summary>
    [SerializeField]
    private UISprite m_EquipSprite;

    /// <summary>
    /// 演出用オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject m_EffectObject;

    /// <summary>
    /// 素材コインスプライトリスト
    /// </summary>
    private List<EquipCreateCoin> m_Coins = new List<EquipCreateCoin>();

    /// <summary>
    /// 武器作成のシーンへ渡すパラメータ
    /// </summary>
    private EquipCreateSceneParameter m_Param;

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
        // The as cast yields null for any other parameter type, and Loading then falls back to
        // sample counts.
        m_Param = param as EquipCreateSceneParameter;
    }

    /// <summary>
    /// 画面タッチ時に呼ばれるメソッド
    /// </summary>
    public void OnTouchScreen()
    {
        SceneManager.Instance.ChangeScene<HomeScene>(m_Param);
    }

	/// <summary>
	/// ロード処理コルーチン
	/// </summary>
	/// <param name="loadingScene">ローディングシーンのインスタンス</param>
	/// <returns>IEnumerator（コルーチン）</returns>
	public override IEnumerator Loading(LoadingScene loadingScene)
	{
		// Without a parameter, fixed sample counts let the scene run on its own.
		if (m_Param == null)
		{
			m_Param = new EquipCreateSceneParameter();
			m_Param.CoinsCount = new int[] { 100, 0, 300, 400, 9, 5 };
        }

        // The template is hidden so that its clones start inactive until EffectCoroutine shows
        // them.
        m_CoinSprite.gameObject.SetActive(false);
        
        // Nonzero entries are counted first because the angle between coins depends on the total.
        int count = 0;
        for (int cnt = 0; cnt < m_Param.CoinsCount.Length; cnt++)
        {
            if (m_Param.CoinsCount[cnt] == 0) continue;

            ++count;
        }

        for (int cnt = 0; cnt < m_Param.CoinsCount.Length; cnt++)
        {
            if (m_Param.CoinsCount[cnt] == 0) continue;

            EquipCreateCoin coin = Instantiate(m_CoinSprite) as EquipCreateCoin;
            coin.transform.SetParent(m_CoinSprite.transform.parent, false);

            // Coin i sits at -(360 / count) * i degrees around Z from up, with delay 0.5 + 0.25 *
            // i. The sample counts give 5 coins 72° apart with delays 0.5 to 1.5. The attribute
            // comes from the array index, so a zero entry skips an attribute but leaves no gap in
            // position.
            coin.Setup((Define.ATTRIBUTE)cnt, Quaternion.AngleAxis(-(360f/count) * m_Coins.Count, Vector3.forward) * Vector3.up, 0.5f + m_Coins.Count * 0.25f);

            m_Coins.Add(coin);
        }

        // ローディング完了
        IsLoaded = true;

        // ロードが終わったので非表示
        gameObject.SetActive(false);

        yield break;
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

        SoundManager.PlaySE("武器生成開始");

        yield return new WaitForSeconds(1f);

        m_EffectObject.gameObject.SetActive(true);

        SoundManager.PlaySE("合成");

        // The wait grows with the coin count (5 coins gives 2.25 s), followed by a 1 s white fade
        // and 1.25 s before the scene change.
        yield return new WaitForSeconds(m_Coins.Count * 0.25f + 1f);

        Fade.Instance.Color = Color.white;
        Fade.Instance.FadeOut(1f);

        yield return new WaitForSeconds(1.25f);
        
        SceneManager.Instance.ChangeScene<HomeScene>(m_Param);

        yield return null;
    }
}
