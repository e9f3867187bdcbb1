/*
 * Message panel that slides 50 units up while fading in on Show and slides down while fading out
 * on Hide, using iTween value tweens whose callbacks are named by string. Text assigned through
 * MessageText is handed to the label's TypewriterLabel instead of shown at once.
 */
using UnityEngine;

/// <summary>
/// ADVシーンメッセージパネルコンポーネント
/// </summary>
public class ADVMessagePanel : MonoBehaviour
{
	[SerializeField] private UISprite	m_BGSprite;
	[SerializeField] protected UILabel	m_MessageLabel;

	protected TypewriterLabel m_TypewriterLabel;

	private Vector3 m_TargetPos;
	private bool m_IsHiding;

	public virtual string MessageText
	{
		get
		{
			return m_MessageLabel.text;
		}
		set
		{
			m_MessageLabel.text = value;
			// The label needs a TypewriterLabel component or the next line throws; handing it the
			// text and blanking the label makes the text appear character by character.
			m_TypewriterLabel = m_MessageLabel.GetComponent<TypewriterLabel>();
			m_TypewriterLabel.TargetText = value;
			m_MessageLabel.text = string.Empty;

			m_MessageLabel.ProcessText();
		}
	}

	public TypewriterLabel TypeWriter {
		get { return m_TypewriterLabel; }
	}

	public virtual void Show(float sec = 0.1f)
	{
		if (gameObject.activeSelf == false || m_IsHiding)
		{
			// Show interrupting a Hide first snaps back to the resting position recorded when the
			// Hide began, so the slide starts from rest.
			if (m_IsHiding)
			{
				transform.localPosition = m_TargetPos;
			}
			m_IsHiding = false;
			gameObject.SetActive(true);
			GetComponent<UIPanel>().alpha = 0.0f;

			// Destroying existing iTween components cancels any running show or hide tween so only
			// the new one drives the panel.
			iTween[] components = GetComponents<iTween>();
			for (int i = 0; i < components.Length; ++i)
			{
				Destroy(components[i]);
			}
			m_TargetPos = transform.localPosition;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", sec, "onupdate", "OnUpdateShowTween", "oncomplete", "OnCompleteShowTween", "easetype", iTween.EaseType.easeOutCubic));
		}
	}
	protected virtual void OnUpdateShowTween(float value)
	{
		// Example: with a resting y of 100, value 0.5 puts the panel at y 75 with alpha 0.5.
		Vector3 startPos = new Vector3(0, -50, 0) + m_TargetPos;
		transform.localPosition = Vector3.Lerp(startPos, m_TargetPos, value);
		GetComponent<UIPanel>().alpha = value;
	}
	protected virtual void OnCompleteShowTween()
	{
		transform.localPosition = m_TargetPos;
		GetComponent<UIPanel>().alpha = 1.0f;
	}

	public virtual void Hide(float sec = 0.1f)
	{
		if (gameObject.activeSelf == true)
		{
			iTween[] components = GetComponents<iTween>();
			for (int i = 0; i < components.Length; ++i)
			{
				Destroy(components[i]);
			}
			m_TargetPos = transform.localPosition;
			m_IsHiding = true;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", sec, "onupdate", "OnUpdateHideTween", "oncomplete", "OnCompleteHideTween", "easetype", iTween.EaseType.easeOutCubic));
			
		}
	}
	protected virtual void OnUpdateHideTween(float value)
	{
		Vector3 endPos = new Vector3(0, -50, 0) + m_TargetPos;
		transform.localPosition = Vector3.Lerp(m_TargetPos, endPos, value);
		GetComponent<UIPanel>().alpha = 1.0f - value;
	}
	protected virtual void OnCompleteHideTween()
	{
		transform.localPosition = m_TargetPos;
		GetComponent<UIPanel>().alpha = 0.0f;
		m_IsHiding = false;
		gameObject.SetActive(false);
	}
}
