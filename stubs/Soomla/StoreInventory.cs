// Stand-in for the com.soomla.unity store plug-in: billing with no market; the market answers unpaid.
using System;
using System.Collections.Generic;

namespace com.soomla.unity
{
	public static class StoreInventory
	{
		// Switches the market to answer paid. Only a test's own call may set this; nothing in the
		// game, its start or its settings sets it.
		public static bool MarketAnswersPaid = false;

		private static readonly HashSet<string> owned = new HashSet<string>();
		private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		internal static void Clear()
		{
			owned.Clear();
			balances.Clear();
		}

		public static bool NonConsumableItemExists(string itemId)
		{
			return itemId != null && owned.Contains(itemId);
		}

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = StoreController.FindItem(itemId) as PurchasableVirtualItem;
			if (item == null)
			{
				throw new VirtualItemNotFoundException(itemId);
			}

			Events.RaiseItemPurchaseStarted(item);
			Events.RaiseMarketPurchaseStarted(item);
			if (!MarketAnswersPaid)
			{
				Events.RaiseMarketPurchaseCancelled(item);
				return;
			}

			if (item is NonConsumableItem)
			{
				owned.Add(item.ItemId);
			}
			else if (item is VirtualGood)
			{
				int balance = GetItemBalance(item.ItemId) + 1;
				balances[item.ItemId] = balance;
				Events.RaiseGoodBalanceChanged((VirtualGood)item, balance, 1);
			}
			Events.RaiseMarketPurchase(item);
			Events.RaiseItemPurchased(item);
		}

		public static int GetItemBalance(string itemId)
		{
			VirtualItem item = StoreController.FindItem(itemId);
			if (item == null)
			{
				throw new VirtualItemNotFoundException(itemId);
			}
			if (item is NonConsumableItem)
			{
				return owned.Contains(itemId) ? 1 : 0;
			}
			int balance;
			balances.TryGetValue(itemId, out balance);
			return balance;
		}
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string itemId)
			: base("No item with id '" + itemId + "' can be bought from the store assets.")
		{
		}
	}
}
