/*
 * Shows one character portrait at one of three horizontal slots and animates it with iTween value
 * tweens for fading in and out, sliding between slots and a short hop. Every animation goes
 * through StartTween, which first removes a running tween of the same kind, so a new fade replaces
 * an unfinished one. m_IsHiding and m_IsRemove carry state from Show, Hide and HideToRemove to the
 * fade-out completion callback, which deactivates the object and destroys it if removal was
 * requested.
 */
using UnityEngine;

/// <summary>
/// ADVシーンキャラクター立ち絵パネルコンポーネント
/// </summary>
public class ADVCharacterPanel : MonoBehaviour
{
	/// <summary>
	/// Values are used as indices into POS_X, so their order must match that array.
	/// </summary>
	public enum POS
	{
		LEFT,
		CENTER,
		RIGHT,
	}

	// 立ち位置のX座標
	private static readonly float[] POS_X = { -220f, 0f, 220f };

	[SerializeField] private UISprite	m_CharacterSprite;

	private bool m_IsRemove;
	private bool m_IsHiding;

	public Color Color
	{
		set
		{
			// Assigning color also replaces alpha, so the current fade alpha is saved and
			// restored.
			float alpha = m_CharacterSprite.alpha;
			m_CharacterSprite.color = value;
			m_CharacterSprite.alpha = alpha;
		}
	}

	public int Depth
	{
		set { m_CharacterSprite.depth = value; }
	}

	/// <summary>
	/// 表示するキャラクターと立ち位置の設定
	/// </summary>
	public void Setup(UIAtlas atlas, string charaId, string face, POS pos)
	{
		m_CharacterSprite.atlas = atlas;
		m_CharacterSprite.spriteName = charaId + "_" + face;
		transform.localPosition = new Vector3(POS_X[(int)pos], transform.localPosition.y, transform.localPosition.z);
	}

	public void Show()
	{
		// This also runs during a fade-out, and clearing both flags cancels the pending deactivate
		// and destroy.
		if (gameObject.activeSelf == false || m_IsHiding)
		{
			m_IsHiding = false;
			m_IsRemove = false;
			gameObject.SetActive(true);
			m_CharacterSprite.alpha = 0.0f;
			StartTween("OnUpdateFadeTween", "OnCompleteShowTween", 0.0f, 1.0f);
		}
	}

	public void Hide()
	{
		// A plain Hide cancels a removal requested earlier.
		m_IsRemove = false;
		if (gameObject.activeSelf == true)
		{
			m_IsHiding = true;
			StartTween("OnUpdateFadeTween", "OnCompleteHideTween", 1.0f, 0.0f);
		}
	}

	/// <summary>
	/// 消してから削除する
	/// </summary>
	public void HideToRemove()
	{
		Hide();
		// Set after Hide because Hide clears it.
		m_IsRemove = true;
		// An inactive panel gets no fade tween, so it is destroyed at once.
		if (gameObject.activeSelf == false)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// 立ち位置を移動する
	/// </summary>
	public void MoveTo(POS pos)
	{
		// Starts from the current x, so an interrupted move continues from where it stopped.
		StartTween("OnUpdateMoveTween", "OnCompleteMoveTween", transform.localPosition.x, POS_X[(int)pos]);
	}

	/// <summary>
	/// 話すときにぴょんと跳ねる
	/// </summary>
	public void Poing()
	{
		// Going from 0 to PI makes Sin rise from 0 to 1 at PI/2 and back to 0.
		StartTween("OnUpdatePoingTween", "OnCompletePoingTween", 0.0f, Mathf.PI);
	}

	private void StartTween(string update, string complete, float from, float to)
	{
		iTween[] components = GetComponents<iTween>();
		for (int i = 0; i < components.Length; ++i)
		{
			// Tweens are named after their update callback, so show and hide share one name and
			// replace each other.
			if (components[i]._name == update)
			{
				Destroy(components[i]);
			}
		}
		iTween.ValueTo(gameObject, iTween.Hash("name", update, "from", from, "to", to, "time", 0.2f, "onupdate", update, "oncomplete", complete, "easetype", iTween.EaseType.easeOutCubic));
	}

	private void OnUpdateFadeTween(float value)
	{
		m_CharacterSprite.alpha = value;
	}
	private void OnCompleteShowTween()
	{
		m_CharacterSprite.alpha = 1.0f;
	}
	private void OnCompleteHideTween()
	{
		m_CharacterSprite.alpha = 0.0f;
		m_IsHiding = false;
		gameObject.SetActive(false);
		if (m_IsRemove)
		{
			Destroy(gameObject);
		}
	}

	private void OnUpdateMoveTween(float value)
	{
		transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
	}
	private void OnCompleteMoveTween()
	{
	}

	private void OnUpdatePoingTween(float value)
	{
		// Moves the child sprite rather than the panel, so the hop does not disturb MoveTo's x
		// tween.
		m_CharacterSprite.transform.localPosition = new Vector3(0, Mathf.Sin(value) * 20f, 0);
	}
	private void OnCompletePoingTween()
	{
		m_CharacterSprite.transform.localPosition = Vector3.zero;
	}
}
