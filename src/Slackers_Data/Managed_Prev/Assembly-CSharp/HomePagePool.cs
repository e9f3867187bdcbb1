/*
 * Home-scene page pool whose parameterless methods each pass one fixed prefab name to the base
 * LoadPage, so UI events can open a page directly.
 */
using UnityEngine;

// ホームシーンのページプール 
public class HomePagePool : PagePool 
{
	public void LoadUnitPage()
	{
		LoadPage("Unit関連");
	}

	public void LoadShopPage()
	{
		LoadPage("Shop関連");
	}

	public void LoadGachaPage()
	{
		LoadPage("Gacha関連");
	}

	public void LoadPresentPage()
	{
		LoadPage("PresentWindow");
	}

	public void LoadMissionPage()
	{
		LoadPage("依頼関連");
	}

	public void LoadOperationPage()
	{
		LoadPage("捜査関連");
	}

	public void LoadExpeditionPage()
	{
		LoadPage("遠征関連");
	}

	public void LoadOtherPage()
	{
		LoadPage("その他関連");
	}
}
