/*
 * Holds a list of child panels and shows only one of them at a time. Excluded panels stay in
 * m_Panels but GetPanels filters them out, so SetPanelIndex, PanelIndex and GetPanelCount count
 * only the remaining panels, while Exclude takes an index into the full list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 左右に切り替えるパネルの表示
/// </summary>
public class SwipeView : MonoBehaviour
{
	public delegate void OnChangeIndex(int index);
	public OnChangeIndex OnChangeIndexDelegate;

	[SerializeField] private List<GameObject> m_Panels = new List<GameObject>();

	// 除外したパネル
	private List<GameObject> m_Excludes = new List<GameObject>();

	private int m_PanelIndex;

	/// <summary>
	/// 表示中のパネルの番号
	/// </summary>
	public int PanelIndex { get { return m_PanelIndex; } }

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void AddPanel(GameObject panel)
	{
		panel.transform.SetParent(transform, false);
		m_Panels.Add(panel);
	}

	public void RemoveAll()
	{
		for (int i = 0; i < m_Panels.Count; i++)
		{
			Destroy(m_Panels[i]);
		}
		m_Panels.Clear();
		m_Excludes.Clear();
		// The index is reset because the panels it pointed to are gone.
		m_PanelIndex = 0;
	}

	/// <summary>
	/// パネルを表示対象から外す
	/// </summary>
	public void Exclude(int index)
	{
		if (index < m_Panels.Count && !m_Excludes.Contains(m_Panels[index]))
		{
			m_Panels[index].SetActive(false);
			m_Excludes.Add(m_Panels[index]);
		}
	}

	public int GetPanelCount()
	{
		return GetPanels().Count;
	}

	/// <summary>
	/// 表示するパネルを切り替える（範囲外は端に合わせる）
	/// </summary>
	public void SetPanelIndex(int index, bool immediate)
	{
		List<GameObject> panels = GetPanels();
		// Out-of-range indices are clamped: with 3 panels an index of 5 becomes 2, and with none
		// it becomes 0.
		m_PanelIndex = Mathf.Clamp(index, 0, Mathf.Max(panels.Count - 1, 0));

		for (int i = 0; i < panels.Count; i++)
		{
			panels[i].SetActive(i == m_PanelIndex);
		}

		if (OnChangeIndexDelegate != null)
		{
			// Called even when the index did not change.
			OnChangeIndexDelegate(m_PanelIndex);
		}
	}

	private List<GameObject> GetPanels()
	{
		return m_Panels.FindAll(p => !m_Excludes.Contains(p));
	}
}
