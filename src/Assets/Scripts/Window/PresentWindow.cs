/*
 * Lists the player's pending presents and lets them be received one at a time or all at once.
 * Every enable clears the grid and clones the template item once for each entry in
 * PlayData.Presents. Receiving updates play data, removes the affected rows and refreshes the
 * header panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresentWindow : Window
{
	[SerializeField] private PresentListItem m_MasterItem;
	[SerializeField] private UIGrid m_Grid;
	private List<PresentListItem> m_Items = new List<PresentListItem>();


	protected override void OnEnable()
	{
		Setup();
		base.OnEnable();
	}

	public void Setup()
	{
		ClearList();
		LoadList();
	}

	private void LoadList()
	{
		// Without an App instance, the list stays empty.
		if (App.Instance == null) return;

		var presents = App.Instance.PlayData.Presents;
		for (int i = 0; i < presents.Length; i++)
		{
			// The template is deactivated so it stays hidden. Each clone is made from it while
			// inactive and is switched on only after it is set up and parented.
			if (m_MasterItem.gameObject.activeSelf)
			{
				m_MasterItem.SetActive(false);
			}
			var item = GameObject.Instantiate(m_MasterItem) as PresentListItem;
			item.SetPresentData(presents[i]);
			m_Grid.AddChild(item.transform);
			item.transform.localScale = Vector3.one;
			item.AddReciveButtonEvent(this, "OnClickItemReceiveButton");
			item.SetPresentData(presents[i]);
			item.SetActive(true);
			m_Items.Add(item);
		}
	}

	private void ClearList()
	{
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Grid.RemoveChild(m_Items[i].transform);
			Destroy(m_Items[i].gameObject);
		}
		m_Items.Clear();
		// The grid is re-enabled before Reposition so the layout is recomputed after rows are
		// removed.
		m_Grid.enabled = true;
		m_Grid.Reposition();
	}

	private void RemoveListItem(PresentListItem item)
	{
		if (item == null) return;
		// Null items and items not held in this list are ignored.
		if (!m_Items.Contains(item)) return;
		m_Grid.RemoveChild(item.gameObject.transform);
		Destroy(item.gameObject);
		m_Items.Remove(item);
		m_Grid.enabled = true;
		m_Grid.Reposition();
	}

	public void OnClickAllGetButton()
	{
		// The check uses the row count, not the play data.
		if(m_Items.Count == 0)
		{
			HomeDialogWindow.Show(string.Empty, "受け取れるプレゼントが\nありません", HomeDialogWindow.Buttons.OK);
			return;
		}

		HomeDialogWindow.Show(string.Empty, "プレゼントを受け取りました", HomeDialogWindow.Buttons.OK);
		App.Instance.PlayData.ReceiveAllPresent();
		ClearList();
		Panel.FindPanel<MainHeaderPanel>().Refresh();
	}

	public void OnClickItemReceiveButton(PresentListItem item)
	{
		if (item == null) return;
		var window = Window.FindWindow<RewardDialogWindow>();
		// The reward dialog is set up from the item's data before the present is received and the
		// row destroyed. It is shown only after the header refresh.
		window.Setup("プレゼント受取", item.PresentData, null, null);
		App.Instance.PlayData.ReceivePresent(item.PresentData.ID, true);
		RemoveListItem(item);
		m_Grid.Reposition();
		Panel.FindPanel<MainHeaderPanel>().Refresh();
		window.Show();
	}

	public void OnClickBackButton()
	{
        if (!IsShowed) return; // せっかち対策
        var panel = Panel.FindPanel<HomePanel>();
        panel.Refresh();
		Hide();
	}
}
