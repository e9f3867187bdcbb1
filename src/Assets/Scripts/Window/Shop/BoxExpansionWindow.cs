/*
 * Loads box expansion shop items into the base buy window before its own setup.
 */
using UnityEngine;

public class BoxExpansionWindow : BuyItemBaseWindow
{
	protected override void Setup()
	{
		var items = App.Instance.GetShopItemsFromCategory(ShopItem.ProductCategory.BoxExpansion);
		SetItemDatas(items);

		base.Setup();
	}
}
