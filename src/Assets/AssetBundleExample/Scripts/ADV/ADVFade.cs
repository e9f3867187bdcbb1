/*
 * Full-screen fade overlay kept as one shared instance: FadeOut drives the sprite's alpha to 1 and
 * FadeIn drives it to 0 over real time. The sprite and collider are enabled for every fade and
 * disabled only after a fade ends at 0.
 */
using UnityEngine;
using System.Collections;

public class ADVFade : MonoBehaviour
{
	public delegate void OnFinishFade();
	
	private static ADVFade	s_Instance;
	public static ADVFade Instance	{ get { return s_Instance; } }
	
	[SerializeField] private UISprite	m_UISprite;
	
	public Color Color
	{
		get	{ return m_UISprite.color; }
		set
		{
			// Keeps alpha so a new color changes only the tint.
			float alpha = m_UISprite.alpha;
			m_UISprite.color = value;
			m_UISprite.alpha = alpha;
		}
	}
	[SerializeField] private Collider	m_Collider;

	private Coroutine		m_FadeCoroutine;
	
	void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
			this.gameObject.SetActive(true);
			m_UISprite.enabled = true;
			m_Collider.enabled = true;
		}
		else
		{
			Destroy(this);
			return;
		}
	}

	void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	public void FadeOut(float fadeTime, OnFinishFade onFinishFadeOut = null)
	{
		if (m_FadeCoroutine != null)
		{
			// Stopping the old fade keeps two coroutines from writing alpha at once; the stopped
			// fade's callback never runs.
			StopCoroutine(m_FadeCoroutine);
		}
		m_FadeCoroutine = StartCoroutine(FadeCoroutine(fadeTime, 1.0f, onFinishFadeOut));
	}

	public void FadeIn(float fadeTime, OnFinishFade onFinishFadeIn = null)
	{
		if (m_FadeCoroutine != null)
		{
			StopCoroutine(m_FadeCoroutine);
		}
		m_FadeCoroutine = StartCoroutine(FadeCoroutine(fadeTime, 0.0f, onFinishFadeIn));
	}

	private IEnumerator FadeCoroutine(float time, float a, OnFinishFade finish)
	{
		m_UISprite.enabled = true;
		m_Collider.enabled = true;

		float t = Time.realtimeSinceStartup;
		float sa = m_UISprite.alpha;
		while (true)
		{
			float tt = (Time.realtimeSinceStartup - t);
			// A time of 0 or less breaks at once and snaps alpha to the target.
			if (tt >= time)
			{
				break;
			}
			
			// Linear from the starting alpha, e.g. 0.2 toward 1 at half the time gives 0.2 + 0.8 ×
			// 0.5 = 0.6.
			float f = tt/time;
			m_UISprite.	alpha = sa + (a - sa)*f;
			
			yield return 0;
			
		}
		m_UISprite.alpha = a;
		
		if (finish != null)
		{
			finish();
		}
		
		if (a == 0.0f)
		{
			m_UISprite.enabled = false;
			m_Collider.enabled = false;
		}
		
		yield	return 0;
	}
}
