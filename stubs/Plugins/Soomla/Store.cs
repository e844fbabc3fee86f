// Stand-in for the Soomla store plugin: the catalogue, in-memory balances, and a billing service that answers unpaid.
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

	public abstract class PurchaseType { }
	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId; public double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId; public int Amount;
		public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
	}

	public abstract class VirtualItem
	{
		public string Name, Description, ItemId;
		protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}
	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}
	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount; public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
	}
	public class VirtualCategory { }

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized, OnBillingSupported, OnBillingNotSupported, OnIabServiceStarted, OnIabServiceStopped;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted, OnMarketPurchaseCancelled, OnMarketRefund;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
	}

	public static class SoomlaStore
	{
		internal static readonly Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();
		internal static bool payNext;
		internal static int purchases;
		internal static IStoreAssets Assets;

		public static bool Initialize(IStoreAssets assets)
		{
			Assets = assets;
			Items.Clear();
			foreach (VirtualItem i in assets.GetCurrencies()) Items[i.ItemId] = i;
			foreach (VirtualItem i in assets.GetGoods()) Items[i.ItemId] = i;
			foreach (VirtualItem i in assets.GetCurrencyPacks()) Items[i.ItemId] = i;
			StoreEvents.OnSoomlaStoreInitialized?.Invoke();
			return true;
		}
		public static void StartIabServiceInBg()
		{
			StoreEvents.OnIabServiceStarted?.Invoke();
			StoreEvents.OnBillingSupported?.Invoke();
		}
		public static void PayNextPurchaseForTest() { payNext = true; }
	}

	public static class StoreInventory
	{
		/// <summary>
		/// Balances live only in this dictionary while the process runs, whereas the real store
		/// keeps them in persistent storage across runs.
		/// </summary>
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId) { int b; balances.TryGetValue(itemId, out b); return b; }
		public static void GiveItem(string itemId, int amount) { balances[itemId] = GetItemBalance(itemId) + amount; }
		public static void TakeItem(string itemId, int amount) { balances[itemId] = Math.Max(0, GetItemBalance(itemId) - amount); }

		public static void BuyItem(string itemId)
		{
			VirtualItem v;
			PurchasableVirtualItem item = SoomlaStore.Items.TryGetValue(itemId, out v) ? v as PurchasableVirtualItem : null;
			// An unknown or non-purchasable id returns silently here; the real store throws
			// VirtualItemNotFoundException.
			if (item == null) return;
			PurchaseWithVirtualItem byItem = item.PurchaseType as PurchaseWithVirtualItem;
			if (byItem != null)
			{
				// Too small a balance returns silently instead of throwing
				// InsufficientFundsException as the real store does.
				if (GetItemBalance(byItem.TargetItemId) < byItem.Amount) return;
				TakeItem(byItem.TargetItemId, byItem.Amount);
				Give(item);
				return;
			}
			StoreEvents.OnMarketPurchaseStarted?.Invoke(item);
			// No billing service runs: the purchase is cancelled unless PayNextPurchaseForTest was
			// called, which pays exactly one purchase with a made-up token.
			if (!SoomlaStore.payNext) { StoreEvents.OnMarketPurchaseCancelled?.Invoke(item); return; }
			SoomlaStore.payNext = false;
			StoreEvents.OnMarketPurchase?.Invoke(item, "token" + ++SoomlaStore.purchases, new Dictionary<string, string>());
			Give(item);
		}
		static void Give(PurchasableVirtualItem item)
		{
			GiveItem(item.ItemId, 1);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
		}
	}
}
