/*
 * Base for scroll view items. It keeps the data index and wires a button click to a method that
 * receives this item.
 */
using UnityEngine;

/// <summary>
/// スクロールビュー用のアイテムの基底クラス
/// </summary>
public class CustomScrollViewItem : MonoBehaviour
{
	[SerializeField]
	protected UIButton m_Button;

	private int m_Index;

	/// <summary>
	/// データのインデックス
	/// </summary>
	public int Index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	/// <summary>
	/// ボタンイベントを登録する（このアイテムを引数に渡す）
	/// </summary>
	public void AddButtonEvent(MonoBehaviour target, string methodName, bool eventClear = true)
	{
		EventDelegate ev = new EventDelegate(target, methodName);
		// The target method is given this item as its first parameter, so it must take one
		// parameter of a matching type.
		ev.parameters[0].obj = this;

		// Clearing by default keeps reused items from building up duplicate handlers across
		// repeated setups.
		if (eventClear)
		{
			m_Button.onClick.Clear();
		}
		m_Button.onClick.Add(ev);
	}
}
