/*
 * Reveals a UILabel's text gradually: TargetText stores the full string and resets a timer, and
 * each Update shows the first timer × m_CharsParSecond characters, firing onFinished once the
 * whole string is out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// テキストをタイプライター表示するためのコンポーネントです。
/// </summary>
public class TypewriterLabel : MonoBehaviour {

	string m_TargetText;  // 表示すべき文字列
	string m_TextBuffer;  // 表示済みの文字列

	UILabel m_Label;  // 表示先のラベル

	float m_Timer;  // タイマー

	[SerializeField]
	public int m_CharsParSecond = 40;  // １秒あたりの表示文字数

	[SerializeField]
	private float m_StartDelay = 0.1f;  // スタート時の待機時間

	[SerializeField]
	public List<EventDelegate> onFinished = new List<EventDelegate>();  // 表示完了時に呼ぶイベント

	// 表示完了しているか
	public bool IsFinished{
		get{
			// E.g. at 40 characters per second, 0.5 s of timer means 20 characters.
			int chars = (int)(m_Timer * m_CharsParSecond);  // 表示すべき文字数
			if (chars >= m_TargetText.Length)
			{
				return true;
			}
			return false;
		}
	}

	// 表示するテキスト
	public string TargetText
	{
		get { return m_TargetText; }
		set
		{
			if (m_Label == null)
			{
				m_Label = GetComponent<UILabel>();
			}
			m_TargetText = value;
			m_Label.text = string.Empty;
			m_TextBuffer = string.Empty;
			m_Timer = -m_StartDelay;
		}
	}

	void Awake()
	{
		m_Label = GetComponent<UILabel>();
	}

	void Update()
	{

		// UILabelがなければ処理しない
		if (m_Label == null) return;

		// 表示すべきテキストがなければラベルをそのまま表示
		// UILabelがそのまま表示していたら表示すべきテキストに設定
		if (string.IsNullOrEmpty(m_TargetText) && m_TargetText != m_Label.text && m_TextBuffer != m_Label.text)
		{
			// Text written directly to the label, not by this component, is adopted as the new
			// target so it too gets typed out.
			TargetText = m_Label.text;
			return;
		}
		else if (string.IsNullOrEmpty(m_TargetText))
		{
			return;
		}

		m_Timer += Time.deltaTime;
		if (m_Timer < 0)
		{
			return;
		}

		bool finished = false;  // 表示完了したかのフラグ
		int chars = (int)(m_Timer * m_CharsParSecond);  // 表示すべき文字数
		if (chars >= m_TargetText.Length)
		{
			chars = m_TargetText.Length;
			// finished is set only on the frame the buffer first reaches the full text, so
			// onFinished runs once per target.
			if (m_TextBuffer != m_TargetText)
			{
				finished = true;
			}
		}
		m_TextBuffer = m_TargetText.Substring(0, chars);
		m_Label.text = m_TextBuffer;

		// 表示完了イベント呼び出し
		if (finished)
		{
			EventDelegate.Execute(this.onFinished);
		}
	}

	void OnEnable()
	{
		if (m_Label == null)
		{
			return;
		}
		m_Timer = -m_StartDelay;
	}

	void OnDisable()
	{
		if (m_Label == null)
		{
			return;
		}
	}

	/// <summary>
	/// タイプライター効果を停止して、直ちに最後まで表示します。
	/// </summary>
	public void FinishEffect()
	{
		// A huge timer makes the count exceed any length; calling Update directly fills the label
		// and fires onFinished now rather than next frame.
		m_Timer = 1000000;
		this.Update();
	}
}
