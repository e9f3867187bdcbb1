// Stand-in for the Soomla Store (Soomla.Store billing plug-in). Billing is not rebuilt: the store initialises and keeps
// item balances, and every StoreInventory.BuyItem is answered as not paid (OnMarketPurchaseCancelled), so nothing is granted.
// Only a test's own call to SoomlaStore.CompletePurchaseForTest completes a purchase.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ID;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ID = itemId;
		}

		// what a purchase of one of this item gives
		internal virtual void Give() { StoreInventory.Add(ID, 1); }
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}

		internal override void Give() { StoreInventory.Add(CurrencyItemId, CurrencyAmount); }
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory { }

	public class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
	}

	public class SoomlaStore
	{
		static IStoreAssets sAssets;

		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets storeAssets)
		{
			if (Initialized) return false;
			sAssets = storeAssets;
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		/// <summary>
		/// These do nothing here, while Soomla starts and stops the billing service in the
		/// background.
		/// </summary>
		public static void StartIabServiceInBg() { }
		public static void StopIabServiceInBg() { }

		internal static PurchasableVirtualItem Find(string itemId)
		{
			if (sAssets != null)
			{
				foreach (var p in sAssets.GetCurrencyPacks() ?? new VirtualCurrencyPack[0]) if (p.ID == itemId) return p;
				foreach (var g in sAssets.GetGoods() ?? new VirtualGood[0]) if (g.ID == itemId) return g;
			}
			// A plain Exception is thrown here, so a catch for Soomla's
			// VirtualItemNotFoundException will not catch it.
			throw new Exception("VirtualItemNotFoundException: " + itemId);
		}

		// For tests only: completes a purchase of itemId as the market would after payment.
		public static void CompletePurchaseForTest(string itemId)
		{
			var item = Find(itemId);
			item.Give();
			StoreEvents.OnMarketPurchase(item, "test-purchase", new Dictionary<string, string>());
		}
	}

	public class StoreInventory
	{
		static readonly Dictionary<string, int> sBalances = new Dictionary<string, int>();

		// no payment is made here: the market answers "cancelled"
		public static void BuyItem(string itemId)
		{
			StoreEvents.OnMarketPurchaseCancelled(SoomlaStore.Find(itemId));
		}

		public static int GetItemBalance(string itemId)
		{
			int n;
			// Balances are kept only in memory, so every run starts each item at 0.
			return sBalances.TryGetValue(itemId, out n) ? n : 0;
		}

		internal static void Add(string itemId, int amount) { sBalances[itemId] = GetItemBalance(itemId) + amount; }
	}
}
