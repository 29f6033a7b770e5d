using System.Collections.Generic;
using com.soomla.unity;

/// <summary>
/// Local copy of the balances of the store's currencies and goods, refreshed from StoreInventory when
/// the store reports a balance change.
/// </summary>
public class RPCLocalStoreInfo {
	public static Dictionary<string, int> CurrencyBalances = new Dictionary<string, int>();
	public static Dictionary<string, int> GoodsBalances = new Dictionary<string, int>();
	
	public static void UpdateBalances() {
		RPCAssets assets = new RPCAssets();
		CurrencyBalances.Clear();
		foreach (VirtualCurrency currency in assets.GetCurrencies()) {
			CurrencyBalances[currency.ItemId] = StoreInventory.GetItemBalance(currency.ItemId);
		}
		GoodsBalances.Clear();
		foreach (VirtualGood good in assets.GetGoods()) {
			GoodsBalances[good.ItemId] = StoreInventory.GetItemBalance(good.ItemId);
		}
	}
}
