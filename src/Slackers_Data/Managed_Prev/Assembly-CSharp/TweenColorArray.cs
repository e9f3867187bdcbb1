/*
 * Chains NGUI color tweens on a widget. OnEnable saves its color, snaps it to m_Start and tweens
 * toward the first target, and each finish starts the next target. With m_Loop it returns to the
 * first target after the last; otherwise m_OnFinished joins the finish callbacks when the last
 * step starts. OnDisable restores the saved color.
 */
using UnityEngine;

/// <summary>
/// UIWidget color tween.
/// </summary>

[AddComponentMenu("Slackers/Tween/Tween Color Array")]
public class TweenColorArray : MonoBehaviour
{
	Color m_From = Color.white;
	[SerializeField] Color m_Start = Color.white;
	[SerializeField] Color[] m_Targets = new Color[3]{Color.white , Color.white , Color.white};
	int m_TargetIndex = 0;

	[SerializeField] float m_Duration = 0.2f;

	TweenColor m_Tween = null;

	[SerializeField] bool m_Loop = false;		// 無限再生させる場合

	[SerializeField] EventDelegate m_OnFinished = null;

	[SerializeField] UIWidget m_UIWidget = null;

	void OnEnable()
	{
		if (m_UIWidget == null) 
		{
			m_UIWidget = GetComponent<UIWidget>();
		}

		m_From = m_UIWidget.color;
		m_UIWidget.color = m_Start;

		m_TargetIndex = 0;
		if(m_TargetIndex < m_Targets.Length){
			m_Tween = TweenColor.Begin(this.gameObject,m_Duration,m_Targets[0]);
			// Callbacks left from earlier runs are dropped before OnFinished is added.
			m_Tween.onFinished.Clear();
			EventDelegate.Add(m_Tween.onFinished , OnFinished );
		}
	}

	void OnFinished()
	{
		if(m_TargetIndex + 1 < m_Targets.Length){
			m_TargetIndex++;
			TweenColor.Begin(this.gameObject,m_Duration,m_Targets[m_TargetIndex]);

			if(!m_Loop){
				if((m_TargetIndex + 1) >= m_Targets.Length){
					m_Tween.onFinished.Add( m_OnFinished );
				}
			}
   		}else if (m_Loop){
			m_TargetIndex = 0;
			TweenColor.Begin(this.gameObject,m_Duration,m_Targets[m_TargetIndex]);
        }
	}

    void OnDisable()
    {
		m_UIWidget.color = m_From;
		m_Tween = null;
    }
}
