// Stand-in for the com.soomla.unity store plug-in: keeps the store assets and reports the store opening and closing.
using System;

namespace com.soomla.unity
{
	public static class StoreController
	{
		private static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			if (storeAssets == null)
			{
				throw new ArgumentNullException("storeAssets");
			}
			assets = storeAssets;
			// The stand-in's inventory lives in memory: the store starts each run with nothing owned.
			StoreInventory.Clear();
		}

		public static void StoreOpening()
		{
			Events.RaiseOpeningStore();
		}

		public static void StoreClosing()
		{
			Events.RaiseClosingStore();
		}

		// The item with this id among the kept assets, or null (also before Initialize).
		internal static VirtualItem FindItem(string itemId)
		{
			if (assets == null || itemId == null)
			{
				return null;
			}
			return Find(assets.GetNonConsumableItems(), itemId)
				?? Find(assets.GetCurrencies(), itemId)
				?? Find(assets.GetGoods(), itemId)
				?? Find(assets.GetCurrencyPacks(), itemId);
		}

		private static VirtualItem Find(VirtualItem[] items, string itemId)
		{
			if (items == null)
			{
				return null;
			}
			foreach (VirtualItem item in items)
			{
				if (item != null && item.ItemId == itemId)
				{
					return item;
				}
			}
			return null;
		}
	}
}
