/*
 * Rebuilds a list of coin-priced shop items each time the window is enabled and handles the buy
 * button of each row. SetItemDatas has to be called before the window is enabled, because OnEnable
 * runs Setup, which reads the stored items; data set while the window is already shown appears
 * only after the next enable. Each row receives this window and the name of the buy handler, and a
 * successful purchase deducts coins, adds the item, and refreshes the coin label and the header
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 金貨でアイテムを購入するウィンドウの基底
/// </summary>
public class BuyItemBaseWindow : SubWindow
{
	[SerializeField] private ShopListItem m_CloneListItem;
	[SerializeField] private UIGrid m_ContentGrid;
	[SerializeField] private UILabel m_CoinLabel;

	/// <summary>
	/// Starts empty, so enabling before SetItemDatas builds no rows.
	/// </summary>
	private ShopItem[] m_ShopItemDatas = new ShopItem[0];
	private List<ShopListItem> m_ListItems = new List<ShopListItem>();

	protected override void OnEnable()
	{
		base.OnEnable();
		Setup();
	}

	/// <summary>
	/// 商品リストを作成する
	/// </summary>
	protected virtual void Setup()
	{
		// Rows from the previous enable are detached from the grid and destroyed before new ones
		// are built.
		for (int i = 0; i < m_ListItems.Count; i++)
		{
			m_ContentGrid.RemoveChild(m_ListItems[i].transform);
			Destroy(m_ListItems[i].gameObject);
		}
		m_ListItems.Clear();

		for (int i = 0; i < m_ShopItemDatas.Length; i++)
		{
			// The template is kept inactive so that only the clones are shown.
			if (m_CloneListItem.gameObject.activeSelf) m_CloneListItem.gameObject.SetActive(false);
			var item = Object.Instantiate(m_CloneListItem) as ShopListItem;
			item.transform.SetParent(m_ContentGrid.transform);
			item.transform.localScale = Vector3.one;
			item.gameObject.SetActive(true);
			// The handler is passed by name, so renaming OnClickListBuyButton breaks the row
			// buttons.
			item.Setup(m_ShopItemDatas[i], this, "OnClickListBuyButton");
			m_ListItems.Add(item);
		}
		m_ContentGrid.Reposition();
		m_CoinLabel.text = string.Empty + App.Instance.PlayData.GetItemCount(Define.COIN_ID);
	}

	/// <summary>
	/// 商品を設定
	/// </summary>
	public void SetItemDatas(ShopItem[] items)
	{
		m_ShopItemDatas = items;
	}

	// 金貨で購入する
	private void OnClickListBuyButton(ShopListItem listItem)
	{
		var item = listItem.ShopItem;
		PlayData playData = App.Instance.PlayData;

		// For example, a price of 300 with 250 coins opens the coin dialog and changes nothing.
		if (playData.GetItemCount(Define.COIN_ID) < item.Price)
		{
			Window.FindWindow<InductionDialogWindow>().ShowCoinDialog();
			return;
		}

		// A negative increase is how the price is deducted.
		playData.ItemIncrease(Define.COIN_ID, -(int)item.Price, false);
		playData.ItemIncrease(item.ItemID, item.Count, true);
		playData.MissionCheck_BuyItemWithCoin(1);

		HomeDialogWindow.ShowIconDialog("購入完了", item.ItemID, item.Name + item.Count + item.CountStr + "\n購入しました！", HomeDialogWindow.Buttons.OK);
		m_CoinLabel.text = string.Empty + playData.GetItemCount(Define.COIN_ID);
		// The header shows coins too, so it is refreshed after the purchase.
		Panel.FindPanel<MainHeaderPanel>().Refresh();
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public override void OnClickBackButton()
	{
		Window.FindWindow<ShopWindow>().Show();
		Hide();
	}
}
