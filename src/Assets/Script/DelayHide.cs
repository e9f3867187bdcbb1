/*
 * Deactivates its GameObject m_Delay seconds after each enable, and cancels the pending call if it
 * is disabled first.
 */
using UnityEngine;

public class DelayHide : MonoBehaviour {


	public bool m_IsRemove;
	public float m_Delay = 5.0f;
	void OnEnable () {
		Invoke("Hide", m_Delay);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnDisable()
	{
		CancelInvoke();
	}
}
