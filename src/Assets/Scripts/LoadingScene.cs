/*
 * Loading screen shown while another scene loads. The loading scene sets Point, which is clamped
 * between MinPoint and MaxPoint, and Update eases the progress bar's x scale toward Value every
 * frame. Show resets progress and picks a random default unit that has full resources, a profile
 * and is not an enemy. LoadUnitCharacterCoroutie then loads its small character atlas and starts
 * an iTween whose per-step callback slides and fades the portrait and info box in. OnDisable
 * clears the labels and OnHided drops the atlas.
 */
using System.Collections;
using UnityEngine;

#region LoadingScene
// ロード中に表示されるシーン.
public class LoadingScene : Scene
{
    #region Enum

    #endregion	// Enum

    #region Variables

    // プログレスバーのスプライト.
    [SerializeField]
    private UISprite m_ProgressBarSprite = null;

    // キャラ紹介の、キャラクター表示用のスプライト.
    [SerializeField]
    private UISprite m_UnitSprite = null;

    [SerializeField]
    private UISprite m_UnitSpriteShadow = null;

    // キャラ紹介の、キャラクター名.
    [SerializeField]
    private UILabel m_UnitNameLabel = null;

	// キャラ紹介の、キャラクターメッセージ.
	[SerializeField]
	private UILabel m_UnitMessageLabel = null;

	[SerializeField]
	private UIPanel m_UnitInfoBoxPanel = null;
	
	// NOTE:
	// 補正座標.
	private Vector3 m_UnitSpritePos;
	private Vector3 m_UnitInfoBoxPos;

    // ロード完了値.
    private int m_MaxPoint = 100;

    // ロード完了最低値。帰還したら０に戻し、MaxPoint以上にすること.
    private int m_MinPoint = 0;

    // ロード進行度の割合.
    private int m_Point = 0;

    // 次に表示するシーンの設定.
    private Scene m_NextScene = null;

    // ロード中にキャラ紹介するキャラクター.
    private Unit m_MessageUnit = null;

    #endregion	// Variables

    #region Functions

    #region Propertys

    // ロード完了値.
    public int MaxPoint
    {
        get { return m_MaxPoint; }

        // Keeps MaxPoint above MinPoint so the Value denominator is never zero. For example, with
        // MinPoint 0, setting 0 stores 1.
        set
        {
            m_MaxPoint = value;

            if (m_MaxPoint <= m_MinPoint)
            {
                m_MaxPoint = m_MinPoint + 1;
            }
        }
    }

    // ロード進行度の割合.
    public int Point
    {
        get { return m_Point; }

        // Clamps into the range; with the defaults, 150 stores 100 and -5 stores 0.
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
    }

    // ロード割合の、0.0 ~ 1.0.
    public float Value
    {
        // MinPoint is subtracted only from the denominator. With Min 0 and Max 100, Point 8 gives
        // 0.08.
        get { return (float)m_Point / (float)(m_MaxPoint - m_MinPoint); }
    }

    #endregion

    #region MonoBehaviour functions

    /// <summary>
    /// Stores the resting local positions before anything moves them; OnUnitUpdateTween lerps from
    /// offsets back to these.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
		
		// アニメーション補正値.
		m_UnitSpritePos = m_UnitSprite.transform.localPosition;
		m_UnitInfoBoxPos = m_UnitInfoBoxPanel.transform.localPosition;
		
        // ユニット紹介を透過度0%にしておく.
        m_UnitSprite.alpha = 0.0f;

        m_UnitInfoBoxPanel.alpha = 0.0f;

        // 読み込みシーンのシーンは、フェードイン・アウトを入れない.
        IsShowLoadingScene = false;
    }

    /// <summary>
    /// Snaps the bar to the current Value on enable instead of easing from its old width.
    /// </summary>
    protected override void OnEnable()
    {
        // プログレスバーの横幅を設定.
        this.m_ProgressBarSprite.transform.localScale = new Vector3(this.Value, 1.0f, 1.0f);
    }

    protected override void OnDisable()
    {
        m_UnitNameLabel.text = string.Empty;
        m_UnitMessageLabel.text = string.Empty;
    }

    /// <summary>
    /// Slerps with t = deltaTime * 10. At 60 fps t is about 0.17, so the bar closes roughly a sixth
    /// of the remaining gap each frame. Once Value reaches 1.0, it snaps to full width.
    /// </summary>
    protected override void Update()
    {
        if (this.Value < 1.0f)
        {
            // 進捗ポイント分、プログレスバーを進める.
            var scale = new Vector3(this.Value, 1.0f, 1.0f);
            this.m_ProgressBarSprite.transform.localScale =
                Vector3.Slerp(
                    this.m_ProgressBarSprite.transform.localScale,
                    scale,
                    Time.deltaTime * 10.0f);
        }
        else
        {
            // プログレスバーを完了状態にしておく.
            this.m_ProgressBarSprite.transform.localScale = Vector3.one;
        }
    }

    // シーンを表示する.
    public override void Show()
    {
        // 見えないようにする.
        this.ShowImmediate();

        // ポイントを０にしておく.
        this.m_Point = 0;

        // NOTE: メッセージ表示するユニットを選択する.
        {
            int count = App.Instance.DefaultUnitsCount;
            // Keeps drawing until a unit qualifies, so at least one default unit must have full
            // resources and a profile and must not be an enemy.
            while (true)
            {
                // Subtracting 0.00001 keeps a Random.value of 1.0 below count. With count 50, 1.0
                // gives 49.9995, which truncates to 49. A value of 0 gives a tiny negative number
                // that truncates to 0.
                int id = (int)((Random.value - 0.00001f) * count);
                this.m_MessageUnit = App.Instance.GetUnit(id);

                // ユニットのリソースが満たしているかどうか.
                if (this.m_MessageUnit.IsFullLength == false
                    || string.IsNullOrEmpty(this.m_MessageUnit.Profile)
                    || this.m_MessageUnit.IsEnemy)
                {
                    continue;
                }

                break;
            }
        }

        // プログレスバーの横幅を設定.
        this.m_ProgressBarSprite.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

        // ユニット紹介を透過度0%にしておく.
        this.m_UnitSprite.alpha = 0.0f;

        this.m_UnitInfoBoxPanel.alpha = 0.0f;

        // 走行中のiTweenを削除する.
        var itweens = this.GetComponents<iTween>();
        if (itweens != null)
        {
            for (int i = 0; i < itweens.Length; ++i)
            {
                Destroy(itweens[i]);
            }
        }

        // NOTE: ユニットのリソースを取ってくる.
        if (this.m_MessageUnit != null)
        {
            this.StartCoroutine(this.LoadUnitCharacterCoroutie());
        }
    }

    // スプライトの画像を読み込み、ロード画面に表示するキャラクターをフェードインさせる
    private IEnumerator LoadUnitCharacterCoroutie()
    {
        // Waits for the small character atlas before any sprite references it.
        yield return this.StartCoroutine(this.m_MessageUnit.LoadResourceCoroutine(Unit.LOADATLAS.CHARA_SMALL, null));

        this.m_UnitSprite.atlas = this.m_MessageUnit.CharaSmallAtlas;
        this.m_UnitSprite.spriteName = this.m_MessageUnit.ID + "_10";
        this.m_UnitSprite.alpha = 0.0f;

        this.m_UnitSpriteShadow.atlas = this.m_MessageUnit.CharaSmallAtlas;
        this.m_UnitSpriteShadow.spriteName = this.m_MessageUnit.ID + "_10";
        // The shadow uses the same sprite and appears at 0.25 alpha at once, while the main sprite
        // stays at 0 until the tween fades it in.
        this.m_UnitSpriteShadow.alpha = 0.25f;

		this.m_UnitNameLabel.text = this.m_MessageUnit.Name;
		this.m_UnitMessageLabel.text = this.m_MessageUnit.Profile;
        this.m_UnitInfoBoxPanel.alpha = 0.0f;
        
        // NOTE: 走行中のiTweenを完全に削除する.
        var itweens = this.GetComponentsInChildren<iTween>();
        for( int i=0; i<itweens.Length; i++ )
        {
            Destroy( itweens[i] );
        }
        
        // NOTE: キャラクターをフェードインさせる.
        iTween.ValueTo(
            this.gameObject,
            iTween.Hash(
                "from", 0,
                "to", 1,
                "delay", 0.1f,
                "time", 0.5f,
                "onupdate", "OnUnitUpdateTween",
                "easetype", iTween.EaseType.easeOutCubic));
    }

    // ロードが失敗した際の処理.
    private void OnErrorLoadResource(string error)
    {
        Debug.Log(error);
    }

    // ロード中に、キャラクター紹介を、左から表示されるアニメーションさせる。アルファ値についても.
    private void OnUnitUpdateTween(float value)
    {
		// スプライトをスライドさせる
		Vector3 target_pos = this.m_UnitSpritePos + new Vector3(-50.0f, 0.0f, 0.0f);
		this.m_UnitSprite.transform.localPosition = Vector3.Lerp(target_pos, this.m_UnitSpritePos, value);

		target_pos = this.m_UnitInfoBoxPos + new Vector3(50.0f, 0.0f, 0.0f);
		this.m_UnitInfoBoxPanel.transform.localPosition = Vector3.Lerp(target_pos, this.m_UnitInfoBoxPos, value);

        this.m_UnitSpriteShadow.transform.localPosition = Vector3.Lerp(new Vector3(10.0f, 0.0f, 0.0f), new Vector3(30.0f, 0.0f, 0.0f), value);

		// NOTE: アルファ値を調整する.
		this.m_UnitSprite.alpha = value;
		this.m_UnitInfoBoxPanel.alpha = value;
    }

    // シーンが非表示になった際の処理.
    protected override void OnHided()
    {
        // Drops the atlas reference on hide; the next Show assigns it again after reloading.
        this.m_UnitSprite.atlas = null;

        base.OnHided();
    }

    #endregion	// MonoBehaviour functions

    #endregion	// Functions
}
#endregion	// LoadingScene
