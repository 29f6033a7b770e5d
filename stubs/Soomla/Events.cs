// Stand-in for the com.soomla.unity store plug-in: the store's events; raising one with no subscriber does nothing.
using System;

namespace com.soomla.unity
{
	/// <summary>
	/// Only the eight events that have a Raise method below can fire in this stub. The rest, such
	/// as OnMarketRefund, OnGoodEquipped and OnBillingSupported, are never raised, whereas the
	/// plug-in raises them from the store's own callbacks.
	/// </summary>
	public static class Events
	{
		public static event Action<PurchasableVirtualItem> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketRefund;
		public static event Action<PurchasableVirtualItem> OnItemPurchased;
		public static event Action<EquippableVG> OnGoodEquipped;
		public static event Action<EquippableVG> OnGoodUnEquipped;
		public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static event Action OnBillingSupported;
		public static event Action OnBillingNotSupported;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static event Action OnClosingStore;
		public static event Action OnOpeningStore;
		public static event Action OnUnexpectedErrorInStore;
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action OnRestoreTransactionsStarted;
		public static event Action<bool> OnRestoreTransactions;

		internal static void RaiseOpeningStore()
		{
			OnOpeningStore?.Invoke();
		}

		internal static void RaiseClosingStore()
		{
			OnClosingStore?.Invoke();
		}

		internal static void RaiseItemPurchaseStarted(PurchasableVirtualItem item)
		{
			OnItemPurchaseStarted?.Invoke(item);
		}

		internal static void RaiseMarketPurchaseStarted(PurchasableVirtualItem item)
		{
			OnMarketPurchaseStarted?.Invoke(item);
		}

		internal static void RaiseMarketPurchaseCancelled(PurchasableVirtualItem item)
		{
			OnMarketPurchaseCancelled?.Invoke(item);
		}

		internal static void RaiseMarketPurchase(PurchasableVirtualItem item)
		{
			OnMarketPurchase?.Invoke(item);
		}

		internal static void RaiseItemPurchased(PurchasableVirtualItem item)
		{
			OnItemPurchased?.Invoke(item);
		}

		internal static void RaiseGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
		{
			OnGoodBalanceChanged?.Invoke(good, balance, amountAdded);
		}
	}
}
