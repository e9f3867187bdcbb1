/*
 * Lists coin products and buys them through the Soomla store when it is initialized, otherwise
 * granting the coins directly. OnEnable asks for a birthday if none is stored. Setup then
 * subscribes the store events once, initializes the store and rebuilds the list; OnDisable stops
 * the billing service, clears the list and unsubscribes. A buy is allowed only while the stored
 * accounting amount plus the price stays within an age-based limit. Each store callback closes the
 * loading window; a successful purchase is matched back to its shop item, reported to the server,
 * credited, recorded and saved.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class BuyCoinWindow : SubWindow
{
	#region 定数
	/// <summary>
	/// Limits are in the same units as ShopItem.Price; the over-20 limit is the largest ulong.
	/// </summary>
	const ulong AGE16UNDER_LIMIT = 5000;
	const ulong AGE20UNDER_LIMIT = 30000;
	const ulong AGE20OVER_LIMIT = ulong.MaxValue;
	#endregion

	[SerializeField] private ShopListItem m_CloneListItem;
	[SerializeField] private UIScrollView m_ScrollView;
	[SerializeField] private UIGrid m_ContentGrid;

	private ShopItem[] m_ShopItemDatas;


	private bool m_PurchasedFlag;
	private string m_PurchaseItemID;
	private System.Action<GameObject> m_CallbackStore;

	/// <summary>
	/// Chosen from the player's age on every buy click.
	/// </summary>
	private ulong m_AccountingLimit;

	private List<ShopListItem> m_ListItems = new List<ShopListItem>();
	private StoreItemInfo m_StoreItemInfo = new StoreItemInfo();
	//=== for SOOMLA ======================================================================
	bool	m_IsAddStoreEvent = false;

	//=====================================================================================
	

	protected override void OnEnable()
	{
		base.OnEnable();

		// The age window opens over this one, but setup continues; the age is read only when a buy
		// button is pressed.
		if (!App.Instance.PlayData.IsBirthdayAreStored)
		{
			Window.FindWindow<AgeAuthWindow>().Show();
		}
		
		Setup();
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void Setup()
	{
		//===========================
		//SOOMLA
		//===========================
		m_ShopItemDatas = App.Instance.GetShopItemsFromCategory(ShopItem.ProductCategory.Coin);

		if(VOCADOL.GameSettings.Instance.UseSoomla)
		{
			try
			{
				// Keeps the handlers from being added twice. OnDisable removes them and clears the
				// flag.
				if (!m_IsAddStoreEvent) 
				{
					StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
                    StoreEvents.OnMarketPurchase += OnMarketPurchase;
					StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
                    StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
					
					m_IsAddStoreEvent = true;
				}

                // The loading window is shown around initialization. OnSoomlaStoreInitialized
                // starts the billing service when that event fires.
                if (!SoomlaStore.Initialized)
				{
                    LoadingWindow.Show("読み込んでいます...");

					// データを登録
					SoomlaStore.Initialize(new StoreItemInfo());
	                LoadingWindow.Hide();
				}

			}
			catch (System.Exception ex)
			{
				// Store errors are logged, and the product list is still built.
				Debug.LogError(ex);
			}
		}
		
		//===========================
		

		if (m_ShopItemDatas != null)
		{
            ClearListItems();
			for (int i = 0; i < m_ShopItemDatas.Length; i++)
			{
				// The template is hidden so only its clones show in the grid.
				if (m_CloneListItem.gameObject.activeSelf)
				{
					m_CloneListItem.gameObject.SetActive(false);
				}
				var item = Object.Instantiate(m_CloneListItem) as ShopListItem;
				item.SetupCoinMode(m_ShopItemDatas[i], this, "OnClickListBuyButton");
				item.transform.SetParent(m_ContentGrid.transform);
				item.transform.localScale = Vector3.one;
				item.gameObject.SetActive(true);
				m_ListItems.Add(item);
			}
			m_ContentGrid.Reposition();
			m_ScrollView.ResetPosition();
		}
	}
	
	/// <summary>
	/// 課金アイテムデータのロードが終わったとき課金サーバーと接続を開始する
	/// </summary>
	public void OnSoomlaStoreInitialized()
	{
		if (SoomlaStore.Initialized)
		{
			try
			{
				SoomlaStore.StartIabServiceInBg();
			}
			catch (System.Exception ex)
			{
				Debug.LogError(ex);
			}
		}
	}

    /// <summary>
    /// リストビューのクリア
    /// </summary>
    public void ClearListItems()
    {
        for (int i = 0; i < m_ListItems.Count; i++)
        {
            m_ContentGrid.RemoveChild(m_ListItems[i].transform);
            Destroy(m_ListItems[i].gameObject);
        }
        m_ListItems.Clear();
    }

	/// <summary>
	/// Stops the billing service before the list and event handlers are torn down.
	/// </summary>
	protected override void OnDisable()
	{
		if (SoomlaStore.Initialized)
		{
			SoomlaStore.StopIabServiceInBg();
		}

		m_ShopItemDatas = null;
		ClearListItems();

		if (m_IsAddStoreEvent) 
		{
			StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
            StoreEvents.OnMarketPurchase -= OnMarketPurchase;
			StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
            StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
			
			m_IsAddStoreEvent = false;
		}
		base.OnDisable();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}


	/// <summary>
	/// Returns to NextWindow when one is set, otherwise to the shop window.
	/// </summary>
	public void OnClickBackButton()
	{
		if (NextWindow != null)
		{
			NextWindow.Show();
			Hide();
		}
		else
		{
			Window.FindWindow<ShopWindow>().Show();
			Hide();
		}
	}

	private void OnClickListBuyButton(ShopListItem listItem)
	{
		// Example: age 17 gives a limit of 30000. With 29000 already spent, a price of 1200 makes
		// 30200, which exceeds the limit and shows the refusal dialog.
		if (App.Instance.PlayData.Age < 16)
		{
			m_AccountingLimit = AGE16UNDER_LIMIT;
		}
		else if (App.Instance.PlayData.Age >= 16
		         && App.Instance.PlayData.Age < 20)
		{
			m_AccountingLimit = AGE20UNDER_LIMIT;
		}
		else if (App.Instance.PlayData.Age >= 20)
		{
			m_AccountingLimit = AGE20OVER_LIMIT;
		}

		var item = listItem.ShopItem;
		Debug.Log(item.Name + ":" + item.Count + ":" + item.Price);

		if (App.Instance.PlayData.AccountingAmount + item.Price <= m_AccountingLimit)
		{
			LoadingWindow.Show("読み込んでいます...");
			// With the store ready, the purchase starts with the product ID, and the loading
			// window stays up until a store callback hides it. Otherwise, the coins are credited
			// at once.
			if (SoomlaStore.Initialized)
			{

				try
				{
					StoreInventory.BuyItem(item.ID.ToString());
				}
				catch (System.Exception ex)
				{
					Debug.LogError(ex);
					LoadingWindow.Hide();

					HomeDialogWindow.ShowIconDialog("購入失敗", item.ItemID, item.Name + item.Count + item.CountStr + "\n購入できませんでした", HomeDialogWindow.Buttons.OK);
				}
			}
			else
			{
                LoadingWindow.Hide();

				HomeDialogWindow.Show("購入完了", "金貨を" + item.Count + item.CountStr + "購入しました。", HomeDialogWindow.Buttons.OK);
				App.Instance.PlayData.ItemIncrease(item.ItemID, item.Count, true);

				HomeDialogWindow.ShowIconDialog("購入完了", item.ItemID, item.Name + item.Count + item.CountStr + "\n購入しました！", HomeDialogWindow.Buttons.OK);
				Panel.FindPanel<MainHeaderPanel>().Refresh();
			}
		}
		else
		{
			HomeDialogWindow.ShowLeft("買える金貨がありません", "今月は金貨を買うことが\nできません。\nまた来月になったら\n買いに来てくださいね", HomeDialogWindow.Buttons.OK);
		}
		Panel.FindPanel<MainHeaderPanel>().Refresh();
	}

    /// <summary>
    /// 課金完了時の処理
    /// </summary>
    /// <param name="pvi"></param>
    /// <param name="purchaseToken"></param>
    /// <param name="payload"></param>
    public void OnMarketPurchase
		(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload)
	{
		ShopItem buyShopItem = null;
		// The product ID string is parsed as a uint and compared with each ShopItem.ID; the last
		// match wins. With no match, only the loading window is closed.
		for (int i = 0; i < m_ShopItemDatas.Length; i++)
		{
			if (m_ShopItemDatas[i].ID == uint.Parse(pvi.ID))
			{
				buyShopItem = m_ShopItemDatas[i];
			}
		}

		if (buyShopItem != null)
		{
            //課金サーバに課金アイテムを送る
            StartCoroutine(NetworkProcessor.Instance.PaidCoroutine((int)buyShopItem.ItemID, buyShopItem.Count, (int)buyShopItem.Price, App.Instance.PlayData.GetItemCount(101)) );

            LoadingWindow.Hide();
            HomeDialogWindow.ShowIconDialog("購入完了", buyShopItem.ItemID, buyShopItem.Name + buyShopItem.Count + buyShopItem.CountStr + "\n購入しました！", HomeDialogWindow.Buttons.OK);

            App.Instance.PlayData.ItemIncrease(buyShopItem.ItemID, buyShopItem.Count, true);
            App.Instance.PlayData.AddAccountingCoinCount(buyShopItem.Price, (ulong)buyShopItem.Count);
            App.Instance.PlayData.SavePlayerData();	// 課金額を保存（年齢ごとの上限の判定に使う）
            Panel.FindPanel<MainHeaderPanel>().Refresh();
		}
        else
        {
            LoadingWindow.Hide();
        }
		

		Debug.Log("購入成功");

	}
	
	/// <summary>
	/// The failure and cancel handlers only close the loading window and show a dialog; nothing is
	/// credited.
	/// </summary>
	public void OnUnexpectedStoreError(int errorCode)
	{
		//購入失敗
		LoadingWindow.Hide();
		Debug.LogError("購入失敗 : " + errorCode);
		HomeDialogWindow.Show("購入失敗", "購入できませんでした", HomeDialogWindow.Buttons.OK);
	}

    public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        LoadingWindow.Hide();
        HomeDialogWindow.Show("購入キャンセル", "購入がキャンセルされました", HomeDialogWindow.Buttons.OK);
    }
}
