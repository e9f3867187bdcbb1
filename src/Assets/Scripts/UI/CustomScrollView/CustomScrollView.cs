/*
 * Lays out a reusable set of list items in a vertical scroll view. Each Reposition call clones
 * only the items that are missing, hides any extras, and asks the caller to fill each visible item
 * through the delegate. Items are kept between calls instead of being destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 上下にスクロールできるリストにアイテムを表示するクラス（UnitListViewの汎用版）
/// </summary>
public class CustomScrollView : MonoBehaviour
{
	[SerializeField]
	private UIScrollView m_ScrollView;

	[SerializeField]
	private CustomScrollViewItem m_CloneItem;

	[SerializeField]
	private UIGrid m_Grid;

	private List<CustomScrollViewItem> m_Items = new List<CustomScrollViewItem>();

	public delegate void SwapListItemDelegate(int index, CustomScrollViewItem item);

	public CustomScrollViewItem[] Items { get { return m_Items.ToArray(); } }

	/// <summary>
	/// データの数だけアイテムを並べ、データ送り要求を出す
	/// </summary>
	public void Reposition(int dataCount, SwapListItemDelegate swapListItemDelegate)
	{
		// The template is hidden, so clones start inactive until the loop below turns on the ones
		// needed.
		if (m_CloneItem.gameObject.activeSelf)
		{
			m_CloneItem.SetActive(false);
		}

		// 足りない分のクローンアイテムを作成
		for (int i = m_Items.Count; i < dataCount; i++)
		{
			CustomScrollViewItem item = GameObject.Instantiate(m_CloneItem) as CustomScrollViewItem;
			item.Index = i;
			m_Grid.AddChild(item.transform);
			item.transform.localScale = Vector3.one;
			m_Items.Add(item);
		}

		// With 5 items and dataCount 3, items 3 and 4 are hidden and the delegate is called for
		// items 0 to 2 only.
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Items[i].SetActive(i < dataCount);
			if (i < dataCount && swapListItemDelegate != null)
			{
				// データ送り要求
				swapListItemDelegate(i, m_Items[i]);
			}
		}

		// After the grid is laid out, the view is reset and its momentum zeroed, so a scroll that
		// was moving does not carry on over the new content.
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();
		m_ScrollView.currentMomentum = Vector3.zero;
	}
}
