/*
 * Shop menu in which each button fills or finds one purchase window, shows it and hides the shop.
 * Once showing finishes, it asks TutorialWindow.ShowFirst for the shop tutorial.
 */
using UnityEngine;

/// <summary>
/// ショップメニューウィンドウ
/// </summary>
public class ShopWindow : SubWindow
{
	protected override void OnShowed()
	{
		base.OnShowed();
		TutorialWindow.ShowFirst(TutorialData.TUTORIAL_ID.SHOP);
	}

	/// <summary> 金貨購入ボタン </summary>
	public void OnClickBuyCoinButton()
	{
		BuyCoinWindow window = Window.FindWindow<BuyCoinWindow>();
		// Only the coin window is given this window as NextWindow; the other two buttons pass no
		// return target.
		window.NextWindow = this;
		window.Show();
		Hide();
	}

	/// <summary> BOX拡張ボタン </summary>
	public void OnClickBoxExpansionButton()
	{
		Window.FindWindow<BoxExpansionWindow>().Show();
		Hide();
	}

	/// <summary> チーム拡張ボタン </summary>
	public void OnClickTeamExpansionButton()
	{
		var window = Window.FindWindow(typeof(BuyItemBaseWindow)) as BuyItemBaseWindow;
		// Team expansion reuses the generic BuyItemBaseWindow, filled with the items of the
		// TeamExpansion category.
		window.SetItemDatas(App.Instance.GetShopItemsFromCategory(ShopItem.ProductCategory.TeamExpansion));
		window.Show();
		Hide();
	}

	/// <summary> 戻るボタン </summary>
	public override void OnClickBackButton()
	{
		Panel.FindPanel<HomePanel>().Show();
		Hide();
	}
}
