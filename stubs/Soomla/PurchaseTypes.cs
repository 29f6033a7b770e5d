// Stand-in for the com.soomla.unity store plug-in: how an item is paid for, and its market entry.
namespace com.soomla.unity
{
	public abstract class PurchaseType
	{
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(MarketItem marketItem)
		{
			MarketItem = marketItem;
		}

		public MarketItem MarketItem { get; }
	}

	public class MarketItem
	{
		public enum Consumable
		{
			NONCONSUMABLE
		}

		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			Price = price;
		}

		public string ProductId { get; }
		public double Price { get; }
	}
}
