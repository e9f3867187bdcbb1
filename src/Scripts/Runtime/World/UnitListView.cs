/*
 * Builds a grid of cloned UnitListItem cells inside a scroll view and recycles whole rows as the
 * list scrolls. Setup takes the column count from the panel's clip width and creates enough cells
 * for every data entry. Reposition resets the scroll position, centres the grid and shows only the
 * cells below the data count. WrapContent moves rows that drift more than half the grid height
 * from the panel centre to the other end and reports them through swapListItemsDelegate. Setup,
 * called directly or through Reposition, must run before WrapContent, because it sets the column
 * count that Reposition divides by and WrapContent steps by.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// 上下にスクロールできるリストにユニットのアイテムを表示するクラス
/// </summary>
public class UnitListView : MonoBehaviour
{
    [SerializeField]
    private UIScrollView m_ScrollView;

    [SerializeField]
    private UnitListItem m_CloneItem;

    [SerializeField]
    private Transform m_Content;

    /// <summary>
    /// アイテムの幅
    /// </summary>
    [SerializeField]
    private float m_CellWidth;

    /// <summary>
    /// アイテムの高さ
    /// </summary>
    [SerializeField]
    private float m_CellHeight;

    /// <summary>
    /// アイテムの行数
    /// </summary>
    [SerializeField]
    private int m_RowCount;

    /// <summary>
    /// Rows needed to hold all the data, rounded up; set by Setup.
    /// </summary>
    private int m_VisibleRowCount;

    private int m_VisibleColumnCount;

    /// <summary>
    /// Data row at the top of the recycled window. Reposition resets it to 0, and WrapContent
    /// shifts it by one for each row it wraps.
    /// </summary>
    private int m_Index;

    /// <summary>
    /// Every created cell in row-major order, so cell i sits in row i / columns and column i %
    /// columns.
    /// </summary>
    private List<UnitListItem> m_Items = new List<UnitListItem>();

    /// <summary>
    /// データ送り要求 
    /// </summary>
    private bool m_IsUpdateListView;

    /// <summary>
    /// Data count from the last Reposition; WrapContent reports no index at or above it.
    /// </summary>
    private int m_MaxDataCount;


	/// <summary>
	/// Receives an index and the cells of one recycled row, left to right.
	/// </summary>
	public delegate void SwapListItemsDelegate(int index, UnitListItem[] items);
	public SwapListItemsDelegate swapListItemsDelegate;



	public UIScrollView dragabblePanel{
		get{
			return m_ScrollView;
		}
	}

    public int VisibleRowCount { get { return m_VisibleRowCount; } }

    public int VisibleColumnCount { get { return m_VisibleColumnCount; } }

    /// <summary>
    /// After Setup, this is the grid size it computed, e.g. 3 columns by 4 rows gives 12.
    /// </summary>
    public int VisibleCount { get { return m_VisibleColumnCount * m_VisibleRowCount; } }


    /// <summary>
    /// Returns a new array on every call, so changing the array does not change the internal list.
    /// </summary>
    public UnitListItem[] Items { get { return m_Items.ToArray(); } }

	/// <summary>
	/// リストをセットする
	/// </summary>
	/// <param name="dataCount">セットするデータの数</param>
	public void Setup(int dataCount)
    {
		// When no Content parent is assigned, an empty one is created under this object.
		if(m_Content == null)
		{
			GameObject go = new GameObject();
			go.name = "Content";
			go.transform.SetParent(transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			m_Content = go.transform;
		}

		// 一列に表示できる数
        m_VisibleColumnCount = (int)(m_ScrollView.panel.baseClipRegion.z / m_CellWidth);

        // 最大の行数
        m_VisibleRowCount = dataCount / m_VisibleColumnCount;
        // The row count is the data count divided by the columns, rounded up. A 600-wide clip with
        // 200-wide cells gives 3 columns, and 10 entries give 3 rows plus 1 for the remainder, so
        // 4 rows. The clip must be at least one cell wide; otherwise the column count is 0 and the
        // division throws.
        m_VisibleRowCount = ((dataCount % m_VisibleColumnCount) == 0) ? m_VisibleRowCount : m_VisibleRowCount + 1;

        // パネルに表示するセル行数
        m_RowCount = m_VisibleRowCount;

		// The loop starts at the current list size, so repeated calls add only the missing cells
		// and never remove any.
		float visibleWidth = m_ScrollView.panel.baseClipRegion.z;
		float visibleHeight = m_ScrollView.panel.baseClipRegion.w;



        // セルの全数分ループ
        for (int i = m_Items.Count; i < (m_VisibleRowCount*m_VisibleColumnCount); i++)
        {
            // 列
            int column = i % m_VisibleColumnCount;
            // 行
            int row = i / m_VisibleColumnCount;

			// The template's GameObject is switched off before cloning when it is active; each
			// clone is activated at the end of its pass.
			if(m_CloneItem.gameObject.activeSelf){
				m_CloneItem.SetActive(false);
			}

            // クローンアイテムを作成
            UnitListItem Item = GameObject.Instantiate(m_CloneItem) as UnitListItem;
            // Cells outside the first column get a null UnitListView; first-column cells are left
            // as instantiated.
            if (column != 0)
            {
                Item.UnitListView = null; // ユニット管理は行わない
            }
            // データのインデックスを登録
            Item.Index = i;

            // コンテントをアイテムの親に設定
            Item.transform.SetParent(m_Content);

            // ローカルポジションを設定
			Item.transform.localPosition = new Vector3(-visibleWidth / 2  - m_CellWidth / 2 + (column * m_CellWidth), row * -m_CellHeight, 0);
            // ローカルスケールを等倍にする
            Item.transform.localScale = Vector3.one;

			Item.SetActive(true);

            // リストに登録
            m_Items.Add(Item);
        }
    }

	/// <summary>
	/// Destroys every cell's GameObject and empties the list, so the next Setup builds the grid
	/// from scratch.
	/// </summary>
	public void ClearListItems()
	{
		for(int i = 0; i < m_Items.Count; i++)
		{
			UnitListItem item = m_Items[i];
			GameObject.Destroy(item.gameObject);
		}
		m_Items.Clear();
	}

	public void Reposition(int dataCount)
    {
		// The grid grows only when it has fewer cells than data entries; a larger grid is kept and
		// its extra cells are hidden below.
		if (m_Items.Count < dataCount) {
			Setup(dataCount);
		}

        // ドラッグ可能なパネルのポジションをリセット
        m_ScrollView.transform.localPosition = new Vector3(0, m_ScrollView.panel.finalClipRegion.y, 0);
        m_ScrollView.panel.clipOffset = new Vector3(0, -m_ScrollView.panel.finalClipRegion.y, 0);


        m_MaxDataCount = dataCount;

        // Starts the recycled window again at the first data row.
        m_Index = 0;

        // The offset centres the used columns in the clip: half the clip minus half a cell, less
        // half the unused width. With a 650-wide clip and 200-wide cells (3 columns), 325 - 100 -
        // 25 = 200, so the columns sit at x -200, 0 and 200.
        float offset = ((m_ScrollView.panel.baseClipRegion.z / 2) - (m_CellWidth / 2));
        offset -= (m_ScrollView.panel.baseClipRegion.z - (m_VisibleColumnCount * m_CellWidth)) / 2;
        
        // セルの全数分ループ
        for (int i = 0; i < m_Items.Count; i++)
        {
            // 列
            int column = i % m_VisibleColumnCount;
            // 行
            int row = i / m_VisibleColumnCount;

            // ローカルポジションを設定
            m_Items[i].transform.localPosition = new Vector3(-offset + (column * m_CellWidth), row * -m_CellHeight, 0);

            // Cells at or past the data count are hidden; the rest take the template's atlas and
            // sprite.
            if (dataCount <= i)
            {
                m_Items[i].SetActive(false);
            }
            else
            {
                m_Items[i].Atlas = m_CloneItem.Atlas;
                m_Items[i].SpriteName = m_CloneItem.SpriteName;
                m_Items[i].SetActive(true);
            }
        }

        m_ScrollView.ResetPosition();

        // Momentum is cleared after the reset so the list does not keep drifting from an earlier
        // drag.
        m_ScrollView.currentMomentum = Vector2.zero;
    }

    private void OnSwapListItem(int index, UnitListItem[] items)
    {
        // Does nothing when no delegate is subscribed.
        if (swapListItemsDelegate != null)
        {
            swapListItemsDelegate(index, items);
        }
    }

	public void ResetPosition()
	{
		Invoke("ResetpositionList", 0.1f);
	}

	public void WrapContent()
	{
        // Half the grid height is the wrap threshold, and a wrapped row jumps the full grid
        // height. Example: 4 rows of height 100 give halfRow 200, so a row 250 below the centre
        // moves up by 400.
        float halfRow = (m_CellHeight * m_RowCount) * 0.5f;

        Vector3[] corners = m_ScrollView.panel.worldCorners;
        for (int j = 0; j < 4; j++)
        {
            Vector3 v = corners[j];
            // The panel corners are converted into this object's local space; corners 0 and 2 are
            // opposite, so their midpoint is the panel centre.
            v = transform.InverseTransformPoint(v);
            corners[j] = v;
        }

        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        
        bool updateAll = true;

        float add = halfRow * 2;


        {
            // Only the first cell of each row is tested, and the whole row moves with it. This
            // relies on the cell count being a whole number of rows, as Setup builds it.
            for (int ir = 0; ir < m_Items.Count; ir += m_VisibleColumnCount)
            {
                Transform t = m_Items[ir].transform;

                float distance = t.localPosition.y - center.y;


                if (distance < -halfRow)
                {
                    // The new position is applied only when the computed index lies inside the
                    // data range; otherwise the row keeps its place and m_Index is unchanged.
                    Vector3 pos = t.localPosition;
                    pos.y += add;
                    distance = pos.y - center.y;


                    // 上方向
                    int realIndex = m_Index - 1;

                    // データ幅内の場合
                    if (0 <= realIndex && realIndex < m_MaxDataCount)
                    {
                        // Moving up reports the row number m_Index - 1, e.g. an m_Index of 4
                        // reports 3.
                        m_Index -= 1;


                        // 列情報取得
                        UnitListItem[] items = new UnitListItem[m_VisibleColumnCount];

                        for (int c = 0; c < m_VisibleColumnCount; c++)
                        {
                            items[c] = m_Items[ir + c];
                            items[c].transform.localPosition = new Vector3(items[c].transform.localPosition.x, pos.y, 0);
                            // Names record the row's start slot in m_Items and the column, not the
                            // data index.
                            items[c].name = "item_" + ir + "_" + c;
                        }


                        // データ送り要求 行単位
                        OnSwapListItem(realIndex, items);

                    }
                    else
                    {
                        updateAll = false;
                    }

                }
                else if (distance > halfRow)
                {
                    // Moving down reports a cell index, (m_Index + m_RowCount) * columns. With
                    // m_Index 0, 4 rows and 3 columns it is 12, and m_Index then becomes 1.
                    Vector3 pos = t.localPosition;
                    pos.y -= add;
                    distance = pos.y - center.y;

                    // 下方向
                    int realIndex = (m_Index + m_RowCount) * m_VisibleColumnCount;

                    // データ幅内の場合
                    if (0 <= realIndex && realIndex < m_MaxDataCount)
                    {
                        m_Index += 1;

                        // 列情報取得
                        UnitListItem[] items = new UnitListItem[m_VisibleColumnCount];

                        for (int c = 0; c < m_VisibleColumnCount; c++)
                        {
                            items[c] = m_Items[ir + c];
                            items[c].transform.localPosition = new Vector3(items[c].transform.localPosition.x, pos.y, 0);
                            items[c].name = "item_" + ir + "_" + c;
                        }


                        // データ送り要求 行単位
                        OnSwapListItem(realIndex, items);
                    }
                    else
                    {
                        updateAll = false;
                    }
                }
            }
        }
    }
}
