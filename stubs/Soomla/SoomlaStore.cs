// Plain stand-in of the Soomla store (namespace Soomla.Store, in-app billing), written from the
// game's calls only; it is not the Soomla SDK. Nothing is ever paid: BuyItem buys nothing and
// raises no purchase, RestoreTransactions restores nothing, every balance stays 0. Only a test's
// own call to StoreEvents.RaiseMarketPurchase gives an item and raises the purchase events.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>The catalogue a game hands to SoomlaStore.Initialize.</summary>
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	/// <summary>Anything in the catalogue, known by its item id. Name and description are only
	/// shown by the market, which the stand-in has not.</summary>
	public abstract class VirtualItem
	{
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			ItemId = itemId;
		}

		public string ID
		{
			get { return ItemId; }
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}

	/// <summary>An item bought on the market.</summary>
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId)
		{
		}
	}

	/// <summary>A mass of a currency bought with real money.</summary>
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	/// <summary>A good that can be bought again and again.</summary>
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	/// <summary>A good bought once and kept.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	/// <summary>How an item is paid: with a market product. The stand-in has no market, so the
	/// product and its price are not kept.</summary>
	public class PurchaseWithMarket
	{
		public PurchaseWithMarket(string productId, double price)
		{
		}

		public PurchaseWithMarket(MarketItem marketItem)
		{
		}
	}

	/// <summary>A product of the market (product id, kind, price).</summary>
	public class MarketItem
	{
		public enum Consumable
		{
			NONCONSUMABLE,
			CONSUMABLE
		}

		public MarketItem(string productId, Consumable consumable, double price)
		{
		}
	}

	public class VirtualCategory
	{
		public VirtualCategory(string name, List<string> goodsItemIds)
		{
		}
	}

	/// <summary>The catalogue, as given to SoomlaStore.Initialize (empty before).</summary>
	public static class StoreInfo
	{
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualGood> Goods = new List<VirtualGood>();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
	}

	public static class StoreInventory
	{
		private static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId)
		{
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		/// <summary>Unpaid: the market is never reached, nothing is bought and no purchase is raised; the item asked for is printed.</summary>
		public static void BuyItem(string itemId)
		{
			Console.WriteLine("BuyItem " + itemId);
		}

		/// <summary>Takes the amount of the item back from its balance.</summary>
		public static void TakeItem(string itemId, int amount)
		{
			Give(itemId, -amount);
		}

		internal static int Give(string itemId, int amount)
		{
			int balance = GetItemBalance(itemId) + amount;
			balances[itemId] = balance;
			return balance;
		}
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.Currencies = new List<VirtualCurrency>(storeAssets.GetCurrencies());
			StoreInfo.Goods = new List<VirtualGood>(storeAssets.GetGoods());
			StoreInfo.CurrencyPacks = new List<VirtualCurrencyPack>(storeAssets.GetCurrencyPacks());
		}

		/// <summary>Nothing was ever paid, so nothing is restored.</summary>
		public static void RestoreTransactions()
		{
		}
	}

	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;

		/// <summary>
		/// Test hook, never called by the stand-in itself: a market purchase of the item completes
		/// as the store would answer it. The item is given (a good's balance goes up by one, a
		/// currency pack's amount is added to its currency, raising OnCurrencyBalanceChanged) and
		/// then OnMarketPurchase is raised.
		/// </summary>
		public static void RaiseMarketPurchase(PurchasableVirtualItem pvi)
		{
			VirtualCurrencyPack pack = pvi as VirtualCurrencyPack;
			if (pack != null) {
				int balance = StoreInventory.Give(pack.CurrencyItemId, pack.CurrencyAmount);
				VirtualCurrency currency = StoreInfo.Currencies.Find(c => c.ItemId == pack.CurrencyItemId);
				if (OnCurrencyBalanceChanged != null) {
					OnCurrencyBalanceChanged(currency, balance, pack.CurrencyAmount);
				}
			} else {
				StoreInventory.Give(pvi.ItemId, 1);
			}
			if (OnMarketPurchase != null) {
				OnMarketPurchase(pvi, string.Empty, new Dictionary<string, string>());
			}
		}
	}
}
