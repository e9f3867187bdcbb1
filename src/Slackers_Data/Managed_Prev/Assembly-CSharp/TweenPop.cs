/*
 * Pop-in scale animation: OnEnable saves the current scale, snaps to m_StartScale and chains NGUI
 * scale tweens through m_TargetScales, each finish starting the next. When the last step starts,
 * m_OnFinished joins the finish callbacks, and OnDisable restores the saved scale. The defaults
 * overshoot to 1.05, then settle at 1.
 */
using UnityEngine;

[AddComponentMenu("Slackers/Tween/Tween Pop")]
public class TweenPop : MonoBehaviour 
{
	Vector3 m_From = Vector3.zero;
	[SerializeField] Vector3 m_StartScale = Vector3.zero;
	[SerializeField] Vector3[] m_TargetScales = new Vector3[2]{ Vector3.one * 1.05f , Vector3.one };
	int m_TargetIndex = 0;
	
	[SerializeField] float m_Duration = 0.2f;

	[SerializeField] EventDelegate m_OnFinished = null;

	TweenScale m_TweenScale = null;

	void OnEnable()
	{
		m_From = this.gameObject.transform.localScale;
		this.gameObject.transform.localScale = m_StartScale;

		m_TargetIndex = 0;
		// An empty target list leaves the object at m_StartScale.
		if(m_TargetIndex < m_TargetScales.Length){
			m_TweenScale = TweenScale.Begin(this.gameObject,m_Duration,m_TargetScales[0]);
			m_TweenScale.onFinished.Clear();
			EventDelegate.Add(m_TweenScale.onFinished , OnFinished );
		}
	}
	
	void OnFinished()
	{
		if(m_TargetIndex + 1 < m_TargetScales.Length){
			m_TargetIndex++;
			TweenScale.Begin(this.gameObject,m_Duration,m_TargetScales[m_TargetIndex]);

			if((m_TargetIndex + 1) >= m_TargetScales.Length){
				m_TweenScale.onFinished.Add( m_OnFinished );
			}
   		}
	}
	
    void OnDisable()
    {
		this.gameObject.transform.localScale = m_From;
		m_TweenScale = null;
    }
}
