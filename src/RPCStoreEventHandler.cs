/*
 * The constructor subscribes one set of handlers to the static Soomla store Events, so creating an
 * instance wires them up. Each further instance adds another full set of subscriptions. Most
 * handlers are empty. A few log purchase and restore progress, and both balance-change events
 * route to RPCLocalStoreInfo.UpdateBalances.
 */
using UnityEngine;
using com.soomla.unity;

// Listens for shop events.
public class RPCStoreEventHandler
{
	/// <summary>
	/// Handlers are attached with +=, so the static Events delegates keep this instance referenced.
	/// </summary>
	public RPCStoreEventHandler() {
		Events.OnMarketPurchase += onMarketPurchase;
		Events.OnMarketRefund += onMarketRefund;
		Events.OnItemPurchased += onItemPurchased;
		Events.OnGoodEquipped += onGoodEquipped;
		Events.OnGoodUnEquipped += onGoodUnequipped;
		Events.OnGoodUpgrade += onGoodUpgrade;
		Events.OnBillingSupported += onBillingSupported;
		Events.OnBillingNotSupported += onBillingNotSupported;
		Events.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		Events.OnItemPurchaseStarted += onItemPurchaseStarted;
		Events.OnClosingStore += onClosingStore;
		Events.OnOpeningStore += onOpeningStore;
		Events.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
		Events.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		Events.OnGoodBalanceChanged += onGoodBalanceChanged;
		Events.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		Events.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		Events.OnRestoreTransactions += onRestoreTransactions;
	}
	
	/// <summary>
	/// GetType logs the concrete runtime class of the item, not the declared PurchasableVirtualItem
	/// type.
	/// </summary>
	public void onMarketPurchase (PurchasableVirtualItem pvi) {
		Debug.Log ("onMarketPurchase:type = " + pvi.GetType ());
	}
	
	public void onMarketRefund (PurchasableVirtualItem pvi) {
	}
	
	public void onItemPurchased (PurchasableVirtualItem pvi) {
		Debug.Log ("onItemPurchased:About to purchase item " + pvi.Name + " of type = " + pvi.GetType ());
	}
	
	public void onGoodEquipped (EquippableVG good) {
	}
	
	public void onGoodUnequipped (EquippableVG good) {
	}

	public void onGoodUpgrade (VirtualGood good, UpgradeVG currentUpgrade) {
	}
	
	public void onBillingSupported () {
	}
	
	public void onBillingNotSupported () {
	}
	
	public void onMarketPurchaseStarted (PurchasableVirtualItem pvi) {
	}
	
	public void onItemPurchaseStarted (PurchasableVirtualItem pvi) {
		Debug.Log ("onItemPurchaseStarted:About to purchase item " + pvi.Name + " of type = " + pvi.GetType ());
	}
	
	public void onMarketPurchaseCancelled (PurchasableVirtualItem pvi) {
	}
	
	public void onClosingStore () {
	}

	public void onUnexpectedErrorInStore () {
	}

	public void onOpeningStore () {
	}
	
	/// <summary>
	/// balance and amountAdded are not used. Currency and good changes share the one UpdateBalances
	/// refresh.
	/// </summary>
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded){
		RPCLocalStoreInfo.UpdateBalances();
	}
	
	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded){
		RPCLocalStoreInfo.UpdateBalances();
	}
	
	public void onRestoreTransactionsStarted () {
		Debug.Log ("The onRestoreTransactionsStarted has been called.");
	}
	
	/// <summary>
	/// success is only logged; no state is changed whether the restore worked or not.
	/// </summary>
	public void onRestoreTransactions (bool success) {
		Debug.Log ("The onRestoreTransactions has been called, so goods have been restored, success = " + success);
	}
}
