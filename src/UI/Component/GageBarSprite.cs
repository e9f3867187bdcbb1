/*
 * Sets the UISprite's width to its width at Awake times V, clamped to 0–1 and truncated: V 0.5 on
 * a 200-wide sprite gives 100.
 */
using UnityEngine;

/// <summary>
/// 値(0～1)に合わせて幅を変えるゲージのスプライト
/// </summary>
public class GageBarSprite : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Sprite;

	// 値が1のときの幅
	private int m_MaxWidth;

	private float m_V = 1.0f;

	void Awake()
	{
		m_MaxWidth = m_Sprite.width;
	}

	public float V
	{
		get { return m_V; }
		set
		{
			m_V = Mathf.Clamp01(value);
			m_Sprite.width = (int)(m_MaxWidth * m_V);
		}
	}
}
