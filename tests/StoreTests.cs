/*
 * Opens the store from BeginScene and checks its item window, purchases while the market reports
 * unpaid or paid, item broadcasts, how owned cats and the no-ads item reach character choice and
 * GameScene, and the local store refresh. StoreInventory.MarketAnswersPaid, reset to false by
 * Run.Fresh, decides whether a purchase completes.
 */
using System;
using System.Linq;
using com.soomla.unity;
using Headless;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static void OpenStore()
	{
		Run.Begin();
		Run.Click(1000, 680);
		Host.Frames(1);
	}

	/// <summary>
	/// True while the window still draws the buy button, so false once the shown item is owned.
	/// </summary>
	static bool OffersBuy() { return Host.LastGui.Any(r => r.Texture == "store_window_buy_button"); }

	[Fact]
	public void StoreWindowShowsEachItemAndClosesTheStoreOnBack()
	{
		int closed = 0;
		Action onClose = () => closed++;
		OpenStore();
		Assert.NotNull(Run.Drew("Female Cat"));
		Assert.NotNull(Run.Drew("Cost: 2.11 USD"));
		Run.Click(260, 268);
		Assert.NotNull(Run.Drew("Tiger Cat"));
		Run.Click(420, 268);
		Assert.NotNull(Run.Drew("Snow Leopard Cat"));
		Run.Click(1180, 268);
		Assert.NotNull(Run.Drew("Removes the adverts from the game."));
		Run.Click(100, 268);
		Assert.NotNull(Run.Drew("Female Cat"));

		// The handler is attached only around the back click and removed in finally, so a failing
		// click cannot leave it attached to the static event for later tests.
		Events.OnClosingStore += onClose;
		try
		{
			Run.Click(100, 100);
		}
		finally
		{
			Events.OnClosingStore -= onClose;
		}
		Assert.Equal("BeginScene", Host.CurrentScene);
		Assert.Equal(1, closed);
		// After the store closes, nothing listens for the item broadcast, so REQUIRE_LISTENER
		// makes it throw.
		Assert.Throws<BroadcastException>(() => Messenger<RPCAssets.VirtualItemID>.Broadcast("DisplayItemInfomation", RPCAssets.VirtualItemID.TIGER_CAT_NONCONS, MessengerMode.REQUIRE_LISTENER));
	}

	[Fact]
	public void BuyingWhileTheMarketAnswersUnpaidLeavesTheItemUnbought()
	{
		OpenStore();
		Run.Click(1090, 700);
		Assert.True(Run.Printed("onItemPurchaseStarted:About to purchase item Female Cat"));
		// With the market unpaid, the purchase starts but the item is not owned and the buy button
		// stays.
		Assert.False(StoreInventory.NonConsumableItemExists(RPCAssets.FEMALE_CAT_NONCONS_PRODUCT_ID));
		Assert.True(OffersBuy());
	}

	[Fact]
	public void BuyingWhenPaidOwnsTheItemAndTheWindowSaysSo()
	{
		OpenStore();
		StoreInventory.MarketAnswersPaid = true;
		Run.Click(1090, 700);
		Host.Frames(1);
		Assert.True(StoreInventory.NonConsumableItemExists(RPCAssets.FEMALE_CAT_NONCONS_PRODUCT_ID));
		Assert.NotNull(Run.Drew("You have already purchased this item."));
		Assert.False(OffersBuy());
		Assert.True(Run.Printed("onMarketPurchase:type"));
		Assert.True(Run.Printed("onItemPurchased:About to purchase item Female Cat"));
	}

	[Fact]
	public void DisplayItemInformationBroadcastShowsThatItem()
	{
		OpenStore();
		Messenger<RPCAssets.VirtualItemID>.Broadcast("DisplayItemInfomation", RPCAssets.VirtualItemID.SNOW_LEOPARD_CAT_NONCONS, MessengerMode.REQUIRE_LISTENER);
		Host.Frames(1);
		Assert.NotNull(Run.Drew("Snow Leopard Cat"));
	}

	[Fact]
	public void BoughtCatsUnlockAndTheChoiceReachesTheGame()
	{
		Run.Begin();
		Run.Click(1180, 500);
		Run.Click(850, 700);
		// Three cats show as not available before any purchase. Buying one lowers that to two, and
		// choosing it stores 2 as the Player setting, which GameScene then shows as the Persia
		// sprite.
		Assert.Equal(3, Host.LastGui.Count(r => r.Texture == "notavailable"));

		StoreInventory.MarketAnswersPaid = true;
		StoreInventory.BuyItem(RPCAssets.FEMALE_CAT_NONCONS_PRODUCT_ID);
		Run.Load("GameCharacterScene");
		Assert.Equal(2, Host.LastGui.Count(r => r.Texture == "notavailable"));
		Run.Click(540, 480);
		Run.Click(990, 700);
		Assert.Equal(2, PlayerPrefs.GetInt("Player"));

		Run.Load("GameCharacterScene");
		Run.Click(1130, 700);
		Host.Frames(1);
		Assert.Equal("GameScene", Host.CurrentScene);
		Assert.Equal("Persia", GameObject.Find("kitty").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void OwningNoAdsMakesNoAdvert()
	{
		Run.Begin();
		StoreInventory.MarketAnswersPaid = true;
		StoreInventory.BuyItem(RPCAssets.NO_ADDS_NONCONS_PRODUCT_ID);
		Run.Load("GameScene");
		// With the no-ads item owned, no advert object is created and none is drawn.
		Assert.Null(ApplicationScript.AdMobObj);
		Assert.Null(Run.Drew("Advert"));
	}

	[Fact]
	public void GoodBalanceChangeRefreshesTheLocalStoreInfo()
	{
		Run.Begin();
		RPCLocalStoreInfo.GoodsBalances["stale"] = 3;
		Events.RaiseGoodBalanceChanged(null, 1, 1);
		// A balance-changed event reloads the balances, so the stale entry is gone and the list is
		// empty.
		Assert.Empty(RPCLocalStoreInfo.GoodsBalances);
	}
}
