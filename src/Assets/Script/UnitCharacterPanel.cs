/*
 * Shows a unit's character art, fading it in and switching between full body and bust-up on click.
 * Setup only records the unit and hides the sprites; loading starts in OnEnable, so the unit must
 * be set before the object is enabled. The coroutine loads atlases through
 * Unit.LoadResourceCoroutine, assigns sprites, then starts iTween tweens whose string-named
 * callbacks drive position and alpha. m_CanSwitch blocks clicks while a tween runs.
 */
using UnityEngine;
using System.Collections;

public class UnitCharacterPanel : UnityEngine.MonoBehaviour {
	
	/// <summary>
	/// ユニット
	/// </summary>
	private Unit m_Unit = null;
	
	/// <summary>
	/// ボディのスプライト
	/// </summary>
	[SerializeField]
	private UISprite m_BodySprite = null;
	/// <summary>
	/// 影のスプライト
	/// </summary>
	[SerializeField]
	private UISprite m_ShadowSprite = null;
	/// <summary>
	/// 表示のスプライト
	/// </summary>
	[SerializeField]
	private UISprite m_BodySpriteS = null;
	/// <summary>
	/// 影のスプライト
	/// </summary>
	[SerializeField]
	private UISprite m_ShadowSpriteS = null;
	
	/// <summary>
	/// 基準座標
	/// </summary>
	private Vector3 m_BasePos;
	
	/// <summary>
	/// 切替可能か
	/// </summary>
	private bool m_CanSwitch = false;
	
	/// <summary>
	/// ロード中か
	/// </summary>
	private bool m_IsLoading = false;
	
	/// <summary>
	/// 拡大しているか
	/// </summary>
	private bool m_Zoom = true;
	
	/// <summary>
	/// Keeps the placed position as the end point of the slide-in; the bodies stay active but
	/// transparent, so fades only touch alpha.
	/// </summary>
	void Awake() {
		m_BasePos = transform.localPosition;
		
		m_BodySprite.gameObject.SetActive(true);
		m_BodySprite.alpha = 0;
		if (m_BodySpriteS != null) {
			m_BodySpriteS.gameObject.SetActive(true);
			m_BodySpriteS.alpha = 0;
		}
	}
	
	/// <summary>
	/// If the new unit has the same ID, nothing happens, so a fade already running is not
	/// restarted. Otherwise, running tweens are destroyed so their callbacks stop raising alpha on
	/// the hidden sprites.
	/// </summary>
	public void Setup(Unit unit) {
		if (unit == null)
			return;
		
		// 既に同じユニットが設定されていれば何もしない
		if (m_Unit != null && unit.ID == m_Unit.ID)
			return;
		
		iTween[] itweens = this.GetComponents<iTween>();
		if (itweens != null) {
			for (int i = 0; i < itweens.Length; i++)
				Destroy(itweens[i]);
		}
			
		// アルファを0にしておく
		m_BodySprite.alpha = 0;
		if (m_BodySpriteS != null)
			m_BodySpriteS.alpha = 0;
		
		m_Unit = unit;
	}
	
	void OnEnable() {
		// 表示状態になったらロードを開始する
		if (m_Unit != null && !m_IsLoading) {
			// Set before starting, so another enable during the load does not start a second
			// coroutine.
			m_IsLoading = true;
			StartCoroutine(LoadUnitCharacterCoroutie());
		}
	}
	
	void OnDisable() {
		Release();
	}
	
	void OnDestroy() {
		Release();
	}
	
	/// <summary>
	/// Also calls ReleaseResource on the unit, so the next OnEnable loads its atlases again.
	/// </summary>
	private void Release() {
		if (m_BodySprite != null)
			m_BodySprite.atlas = null;
		
		if (m_ShadowSprite != null)
			m_ShadowSprite.atlas = null;
		
		if (m_BodySpriteS != null)
			m_BodySpriteS.atlas = null;
		
		if (m_ShadowSpriteS != null)
			m_ShadowSpriteS.atlas = null;
		
		if (m_Unit != null)
			m_Unit.ReleaseResource();
		
		this.StopAllCoroutines();
		
		m_IsLoading = false;
	}
	
	/// <summary>
	/// ユニットを生成
	/// </summary>
	private IEnumerator LoadUnitCharacterCoroutie() {
		m_BodySprite.alpha = 0;
		m_ShadowSprite.alpha = 0;
		m_Zoom = true;
		
		// 切替不可にしておく
		m_CanSwitch = false;
		
		// リソースを読み込む
		if (m_Unit.CharaAtlas == null) {
			// If the character atlas is still null after loading, the panel stays hidden and
			// m_IsLoading is cleared so a later enable can retry.
			yield return StartCoroutine(m_Unit.LoadResourceCoroutine(Unit.LOADATLAS.CHARA));
			if (m_Unit.CharaAtlas == null) {
				m_IsLoading = false;
				yield break;
			}
		}
		
		if (m_BodySprite != null) {
			m_BodySprite.atlas = m_Unit.CharaAtlas;
			// For ID 123, body and shadow use sprite 123_00, and the bust-up pair below uses
			// 123_10 from the small atlas.
			m_BodySprite.spriteName = m_Unit.ID + "_00";	// 株のみ読み込む
			m_BodySprite.alpha = 0;
		}
		
		if (m_ShadowSprite != null) {
			m_ShadowSprite.atlas = m_Unit.CharaAtlas;
			m_ShadowSprite.spriteName = m_Unit.ID + "_00";	// 株のみ読み込む
		}
		
		if (m_BodySpriteS != null) {
			// CharaSmallAtlas stays null for units that are not full-length, and OnUnitFinishTween
			// then leaves switching disabled.
			yield return StartCoroutine(m_Unit.LoadResourceCoroutine(Unit.LOADATLAS.CHARA_SMALL));
			
			m_BodySpriteS.atlas = m_Unit.CharaSmallAtlas;
			m_BodySpriteS.spriteName = m_Unit.ID + "_10";	// バストアップ
			m_BodySpriteS.alpha = 0;
		}
		
		if (m_ShadowSpriteS != null) {
			m_ShadowSpriteS.atlas = m_Unit.CharaSmallAtlas;
			m_ShadowSpriteS.spriteName = m_Unit.ID + "_10";	// バストアップ
		}
		
		yield return null;
		
		iTween[] itweens = this.GetComponentsInChildren<iTween>();
		for (int i = 0; i < itweens.Length; i++)
			Destroy(itweens[i]);
		
		// iTween calls the handlers on this GameObject by name, so renaming them breaks the
		// animation.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"delay", 0.1f,
			"time", 0.5f,
			"onupdate", "OnUnitUpdateTween",
			"oncomplete", "OnUnitFinishTween",
			"easetype", iTween.EaseType.easeOutCubic
		));
		
		m_IsLoading = false;
	}
	
	/// <summary>
	/// 読み込みでエラーが発生した場合
	/// </summary>
	/// <param name="error">Error.</param>
	private void OnErrorLoadResource(string error) {
		Debug.Log(error);
	}
	
	private void OnUnitUpdateTween(float value) {
		// At value 0.5, the panel sits 25 units left of its base, the shadow is at x 20, the body
		// alpha is 0.5 and the shadow alpha is 0.15.
		Vector3 basePos = m_BasePos + new Vector3(-50f, 0, 0);
		transform.localPosition = Vector3.Lerp(basePos, m_BasePos, value);
		m_ShadowSprite.transform.localPosition = Vector3.Lerp(new Vector3(10, 0, 0), new Vector3(30, 0, 0), value);
		m_BodySprite.alpha = value;
		m_ShadowSprite.alpha = value * 0.3f;
	}
	
	/// <summary>
	/// Snaps to the end state; clicks are enabled only when a bust-up sprite with an atlas exists.
	/// </summary>
	private void OnUnitFinishTween() {
		Vector3 basePos = m_BasePos + new Vector3(-50f, 0, 0);
		transform.localPosition = m_BasePos;
		m_ShadowSprite.transform.localPosition = new Vector3(30, 0, 0);
		m_BodySprite.alpha = 1;
		m_ShadowSprite.alpha = 0.3f;
		
		// 切替可能に
		if (m_BodySpriteS != null && m_BodySpriteS.atlas != null)
			m_CanSwitch = true;
	}
	
	/// <summary>
	/// ユニット画像が選択されたときの操作
	/// </summary>
	public void OnClick() {
		if (!m_CanSwitch)
			return;
		
		if (m_BodySpriteS == null || m_ShadowSpriteS == null) {
			// 切替するスプライトが無い場合は何もしない
			return;
		}
		
		iTween[] itweens = this.GetComponentsInChildren<iTween>();
		for (int i = 0; i < itweens.Length; i++)
			Destroy(itweens[i]);
		
		// m_Zoom true shows the full body, so the first click after loading crossfades to the
		// bust-up.
		m_Zoom = !m_Zoom;
		// 切替不可にしておく
		m_CanSwitch = false;
		
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", 0.5f,
			"onupdate", "OnUnitZoomUpdateTween",
			"oncomplete", "OnUnitZoomFinishTween",
			"easetype", iTween.EaseType.easeOutCubic
		));
	}
	
	private void OnUnitZoomUpdateTween(float value) {
		// The two alphas always sum to 1, so one sprite fades in as the other fades out.
		float v1 = m_Zoom ? value : 1f - value;
		float v2 = m_Zoom ? 1f - value : value;
		
		m_BodySprite.alpha = v1;
		m_BodySpriteS.alpha = v2;
	}
	
	private void OnUnitZoomFinishTween() {
		float v1 = m_Zoom ? 1 : 0;
		float v2 = m_Zoom ? 0 : 1;
		m_BodySprite.alpha = v1;
		m_BodySpriteS.alpha = v2;
		
		// 切替可能に
		m_CanSwitch = true;
	}
	
}
