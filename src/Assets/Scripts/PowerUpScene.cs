/*
 * Plays the unit power-up effect. Setup stores the PowerUpSceneParameter, Loading waits for the
 * card atlases and unit icons and clones one material sprite per non-null material, and Show
 * starts EffectCoroutine. The end of the coroutine and OnTouchScreen both return to HomeScene with
 * the same parameter, which HomeScene uses to open the result window. Status selects success (0)
 * or great success (1) for the animation clip, sound and effect string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region PowerUpScene
public class PowerUpScene : Scene
{
	#region Enum
	#endregion	// Enum

	#region Constants
	#endregion	// Constants
	
	#region Serialize
	#endregion	// Serialize
	
	#region Variables

	private PowerUpSceneParameter m_Param = null;
	
	[SerializeField]
	private PowerUpMaterialUnit m_MaterialUnitSprite = null;
	
	[SerializeField]
	private GameObject m_EffectObject = null;

	// 強化前ユニットスプライト.
	[SerializeField]
	private UISprite m_PrePowerUpUnitSprite = null;
	
	// 強化後ユニットスプライト.
	[SerializeField]
	private UISprite m_PostPoserUpUnitSprite = null;
	
	// 強化効果、文字列テクスチャ.
	[SerializeField]
	private GameObject[] m_EffectStrings = null;
	private List<PowerUpMaterialUnit> m_MaterialUnits = new List<PowerUpMaterialUnit>();

	#endregion	// Variables

	#region Functions

	#region MonoBehaviour functions
	
	protected override void Awake ()
	{
		base.Awake ();

		// NOTE: ロードする際にフェードを発生させない.
		this.IsShowLoadingScene = false;
	}

	public override void Setup(SceneParameter param)
	{
		base.Setup(param);
        m_Param = param as PowerUpSceneParameter;
	}

	public void OnTouchScreen()
	{
		// ホームシーンに戻る.
		SceneManager.Instance.ChangeScene<HomeScene>(m_Param, true);
	}
	
	// ロード.
	public override IEnumerator Loading (LoadingScene loadingScene)
	{
		gameObject.SetActive(true);

		// NOTE: もし値が入っていなかったら、値を入れておく.
		if (m_Param == null)
		{
			// When no parameter was given, builds a sample one with status 1 and the first owned
			// unit in every slot, so play data must contain at least one unit.
			App.Instance.LoadPlayData();
			m_Param = new PowerUpSceneParameter();
			m_Param.Status = 1;
            m_Param.BeforeUnitData  = App.Instance.PlayData.Units[0];
            m_Param.TargetUnitData  = App.Instance.PlayData.Units[0];
            m_Param.MaterialUnitDatas = new PlayData.UnitData[] {
                App.Instance.PlayData.Units[0]
                , App.Instance.PlayData.Units[0]
                , App.Instance.PlayData.Units[0]
                , App.Instance.PlayData.Units[0]
                , App.Instance.PlayData.Units[0]
            };
		}
		if( m_Param.BeforeUnitData.BaseUnit.Atlas == null )
		{
            this.StartCoroutine(m_Param.BeforeUnitData.BaseUnit.LoadResourceCoroutine(Unit.LOADATLAS.CARD, null));
		}
		// When both sides are the same unit ID, only the before unit's atlas is requested. The
		// loads run in parallel and the loop below polls once per frame until both atlases and the
		// icons are ready.
		if( m_Param.BeforeUnitData.UnitID != m_Param.TargetUnitData.UnitID )
		{
            if ( m_Param.TargetUnitData.BaseUnit.Atlas == null )
			{
				this.StartCoroutine(m_Param.TargetUnitData.BaseUnit.LoadResourceCoroutine(Unit.LOADATLAS.CARD, null));
			}
		}
		if( App.Instance.IsLoadedUnitIcons() == false )
		{
			this.StartCoroutine( App.Instance.LoadUnitIcon() );
		}
		// 読み込み完了まで待つ.
		while ( (m_Param.BeforeUnitData.BaseUnit.Atlas == null)
			|| ( m_Param.TargetUnitData.BaseUnit.Atlas == null )
			|| ( App.Instance.IsLoadedUnitIcons() == false ) )
		{
			yield return null;
		}

		{
			// NOTE: 素材になるユニット獲得.
			m_MaterialUnitSprite.gameObject.SetActive( false );
			// Counts the non-null materials first so the clones' angles split the full circle
			// evenly among them.
			int count = 0;
			for ( int i=0; i<m_Param.MaterialUnitDatas.Length; i++ )
				if ( m_Param.MaterialUnitDatas[i] != null )
					count++;
			for ( int i=0; i<m_Param.MaterialUnitDatas.Length; i++ )
			{
				if ( m_Param.MaterialUnitDatas[i] == null )
				{
					continue;
				}
                // The template is kept inactive, so the clones start hidden until EffectCoroutine
                // activates them.
                if (m_MaterialUnitSprite.gameObject.activeSelf)
                {
                    m_MaterialUnitSprite.gameObject.SetActive( false );
                }
                PowerUpMaterialUnit materialUnit = Object.Instantiate<PowerUpMaterialUnit>( m_MaterialUnitSprite );
                materialUnit.transform.SetParent( m_MaterialUnitSprite.transform.parent, false );
                // The index is the number of clones made so far, so null slots leave no gaps.
                // Direction is up rotated by -360/count*index about z; with 4 materials that gives
                // up, right, down, left. The third argument runs 0.5, 0.75, 1.0, 1.25.
                materialUnit.Setup( m_Param.MaterialUnitDatas[i].UnitID,
                                    Quaternion.AngleAxis( -360.0f/count*m_MaterialUnits.Count, Vector3.forward ) * Vector3.up,
                                    0.5f + m_MaterialUnits.Count * 0.25f );
                m_MaterialUnits.Add( materialUnit );
            }
        }
		
		m_PrePowerUpUnitSprite.atlas = m_Param.BeforeUnitData.BaseUnit.Atlas;
        m_PrePowerUpUnitSprite.spriteName = m_Param.BeforeUnitData.BaseUnit.ID + "_20";
		m_PostPoserUpUnitSprite.atlas = m_Param.TargetUnitData.BaseUnit.Atlas;
        m_PostPoserUpUnitSprite.spriteName = m_Param.TargetUnitData.BaseUnit.ID + "_20";

		// Both portraits and every effect string stay hidden until EffectCoroutine reveals them in
		// sequence.
		m_PrePowerUpUnitSprite.gameObject.SetActive(false);
		m_PostPoserUpUnitSprite.gameObject.SetActive(false);
		for ( int i=0; i<m_EffectStrings.Length; i++ )
		{
			m_EffectStrings[i].gameObject.SetActive(false);
		}
		IsLoaded = true;
		gameObject.SetActive(false);
	}
	
	// シーンを表示する.
	public override void Show ()
	{
		// 表示にかかる処理.
		base.Show ();

		// NOTE: ここから演出開始.
		this.StartCoroutine(this.EffectCoroutine());
	}
	
	/// <summary>
	/// Timeline with 4 materials: at 0 s the materials and before portrait appear; at 1 s the
	/// effect starts. After waits of 2 s (4*0.25+1) and 1 s, the after portrait appears at 4 s. The
	/// effect string follows at 4.5 s, the white fade at 6.5 s and the scene change at 7.75 s.
	/// </summary>
	private IEnumerator EffectCoroutine()
	{
		for ( int i=0; i<m_MaterialUnits.Count; i++ )
		{
			m_MaterialUnits[i].gameObject.SetActive(true);
		}
		
        m_EffectObject.gameObject.SetActive(false);
		m_PrePowerUpUnitSprite.gameObject.SetActive(true);

		SoundManager.PlaySE("武器生成開始");

		yield return new WaitForSeconds(1.0f);
		
		m_EffectObject.gameObject.SetActive(true);
		
		SoundManager.PlaySE("合成");
		
		// NOTE: マテリアルのユニットが集結するのを待つ
		yield return new WaitForSeconds(m_MaterialUnits.Count*0.25f + 1.0f);

		yield return new WaitForSeconds(1.0f);

		Animation anim = m_PostPoserUpUnitSprite.GetComponent<Animation>();
		string[] animClips = new string[] { "強化成功Unit", "強化大成功Unit" };
		// Status indexes both this two-entry clip array and m_EffectStrings, so it must be 0 or 1.
		AnimationState animst = anim[animClips[m_Param.Status]];
		// Sets the chosen state's clip as the Animation's default clip before the object is
		// activated.
		anim.clip = animst.clip;
		
		this.m_PostPoserUpUnitSprite.gameObject.SetActive(true);

		if (m_Param.Status == 0)
		{
			SoundManager.PlaySE("合成成功");
		}
		else
		{
			SoundManager.PlaySE("合成大成功");
		}
	
		yield return new WaitForSeconds(0.5f);
		
		m_EffectStrings[m_Param.Status].gameObject.SetActive(true);
		
		yield return new WaitForSeconds(2.0f);
		
		// Fades out to white; HomeScene.OnShowed sets the fade colour back to black.
		Fade.Instance.Color = Color.white;
		Fade.Instance.FadeOut(0.5f, null);

		// 0.5秒じゃあ白すぎてホームの画面構成が見えない
		yield return new WaitForSeconds(1.25f);
		// ホームシーンに戻る.
		SceneManager.Instance.ChangeScene<HomeScene>(m_Param, true);
		
		yield return null;
	}
	
	#endregion	// MonoBehaviour functions
	
	#endregion	// Functions
}
#endregion	// PowerUpScene
