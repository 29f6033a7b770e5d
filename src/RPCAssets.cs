/*
 * Describes the in-app store to the Soomla library through IStoreAssets: no currencies, goods or
 * currency packs, and one category holding four non-consumable items, each bought through the
 * platform market. The items are static objects, so each getter call returns a new array holding
 * the same instances. A separate lookup from the VirtualItemID enum to those items is built on
 * demand by CreateItemConversion and read by GetVirtualItemID.
 */
using System.Collections.Generic;
using UnityEngine;
using com.soomla.unity;

public class RPCAssets : IStoreAssets
{
	/** Static Final Members **/

	public enum VirtualItemID{
		FEMALE_CAT_NONCONS,
		TIGER_CAT_NONCONS,
		SNOW_LEOPARD_CAT_NONCONS,
		NO_ADDS_NONCONS
	};
	/// <summary>
	/// Each product ID is used both as the item's third constructor argument and as the ID of the
	/// MarketItem it is bought through.
	/// </summary>
	public const string FEMALE_CAT_NONCONS_PRODUCT_ID = "com.example.studio.kitty.addiction.female.cat.noncons.freever";
	public const string TIGER_CAT_NONCONS_PRODUCT_ID = "com.example.studio.kitty.addiction.tiger.cat.noncons.freever";
	public const string SNOW_LEOPARD_CAT_NONCONS_PRODUCT_ID = "com.example.studio.kitty.addiction.snow.leopard.cat.noncons.freever";
	public const string NO_ADDS_NONCONS_PRODUCT_ID = "com.example.studio..kitty.addiction.no.ads.noncons.freever";

	public const string FEMALE_CAT_NONCONS_ITEM_ID = "female_cat_noncons.freever";
	public const string TIGER_CAT_NONCONS_ITEM_ID = "tiger_cat_noncons.freever";
	public const string SNOW_LEOPARD_CAT_NONCONS_ITEM_ID = "snow_leopard_noncons.freever";
	public const string NO_ADDS_NONCONS_ITEM_ID = "no_adds_noncons.freever";

	/** NonConsumable Items **/

	public static VirtualCategory CATS_CATEGORY = new VirtualCategory(
		"Non Consumables", new List<string>() { FEMALE_CAT_NONCONS_ITEM_ID,
			TIGER_CAT_NONCONS_ITEM_ID,
			SNOW_LEOPARD_CAT_NONCONS_ITEM_ID,
			NO_ADDS_NONCONS_ITEM_ID}
	);

	/// <summary>
	/// Each item has a display name, a description, its product ID and a PurchaseWithMarket
	/// wrapping a NONCONSUMABLE MarketItem; all four pass the same 2.11 value.
	/// </summary>
	public static NonConsumableItem FEMALE_CAT_NONCONS = new NonConsumableItem(
		"Female Cat", "Customers buy a female cat to try and escape the sink hole.\n\nSpecial ability: Can pick up a powerup that gives you three balloons.", FEMALE_CAT_NONCONS_PRODUCT_ID,
		new PurchaseWithMarket(new MarketItem(FEMALE_CAT_NONCONS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 2.11))
	);

	public static NonConsumableItem TIGER_CAT_NONCONS = new NonConsumableItem(
		"Tiger Cat", "Customers buy a tiger to try and escape the sink hole.\n\nSpecial ability: Can pick up a powerup that gives surrounds the balloon with a shield for 30 seconds.", TIGER_CAT_NONCONS_PRODUCT_ID,
		new PurchaseWithMarket(new MarketItem(TIGER_CAT_NONCONS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 2.11))
	);

	public static NonConsumableItem SNOW_LEOPARD_CAT_NONCONS = new NonConsumableItem(
		"Snow Leopard Cat", "Customers buy a snow leopard to try and escape the sink hole.\n\nSpecial ability: Can pick up a powerup that shrinks the snow leopard for 30 seconds making it easier to avoid obstacles.", SNOW_LEOPARD_CAT_NONCONS_PRODUCT_ID,
		new PurchaseWithMarket(new MarketItem(SNOW_LEOPARD_CAT_NONCONS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 2.11))
	);

	public static NonConsumableItem NO_ADDS_NONCONS = new NonConsumableItem(
		"No Ads", "Removes the adverts from the game.", NO_ADDS_NONCONS_PRODUCT_ID,
		new PurchaseWithMarket(new MarketItem(NO_ADDS_NONCONS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 2.11))
	);

	/// <summary>
	/// Stays null until CreateItemConversion runs.
	/// </summary>
	private static Dictionary<VirtualItemID, VirtualItem> itemIDConversion = null;

	/** IStoreAssets Methods **/

	public int GetVersion() {
		return 0;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{
		};
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{
		};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{
		};
	}

	public VirtualCategory[] GetCategories() {
		// This is the only category, so all four items share it.
		return new VirtualCategory[]{CATS_CATEGORY};
	}

	public NonConsumableItem[] GetNonConsumableItems() {
		return new NonConsumableItem[]{
			FEMALE_CAT_NONCONS,
			TIGER_CAT_NONCONS,
			SNOW_LEOPARD_CAT_NONCONS,
			NO_ADDS_NONCONS
		};
	}

	/// <summary>
	/// Builds the lookup only on the first call; the null check keeps repeat calls from adding
	/// duplicate keys, which Dictionary.Add would reject with an exception.
	/// </summary>
	public static void CreateItemConversion()
	{
		if (itemIDConversion == null)
		{
			itemIDConversion = new Dictionary<VirtualItemID, VirtualItem>();
			Debug.Log("CreateItemConversion created dictionary");
			itemIDConversion.Add(VirtualItemID.FEMALE_CAT_NONCONS,FEMALE_CAT_NONCONS);
			itemIDConversion.Add(VirtualItemID.TIGER_CAT_NONCONS,TIGER_CAT_NONCONS);
			itemIDConversion.Add(VirtualItemID.SNOW_LEOPARD_CAT_NONCONS,SNOW_LEOPARD_CAT_NONCONS);
			itemIDConversion.Add(VirtualItemID.NO_ADDS_NONCONS,NO_ADDS_NONCONS);
		}
	}

	/// <summary>
	/// CreateItemConversion must run first, because calling TryGetValue on the null dictionary
	/// throws NullReferenceException. Every enum value is mapped, so null comes back only for an
	/// int cast outside the enum.
	/// </summary>
	public static VirtualItem GetVirtualItemID( VirtualItemID id)
	{
		VirtualItem item;
		itemIDConversion.TryGetValue(id, out item);
		return item;
	}
}
