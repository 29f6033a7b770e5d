using UnityEngine;
using System;
using com.soomla.unity;

// Displays a window where purchases can be made with information on the items.
public class RPCStoreWindow : MonoBehaviour
{
	// Stores the current item that is selected for viewing / purchase
	private VirtualItem currentlySelectedVirtualItem;
	
	// Determines if the window should be visible or not
	static bool isVisible = false;
	
	// The amount of gold coins the player has. Set this variable when opening the store.
	static int goldCoins;
	
	// Determines whether the item has already been bought.
	bool allReadyBought;
	
	// Stores the amount of items the player has bought already
	static int itemAmount;
	
	// The suffix of the font. That is whether to use font_4x font, font_2x, or font itself.
	private string fontSuffix = String.Empty;
	
	/// <summary>
	/// Write-only; the value is not read anywhere in this class.
	/// </summary>
	public static int GoldCoins {
		set {
			goldCoins = value;
		}
	}
	
	public static int ItemAmount {
		set {
			itemAmount = value;
		}
	}
	
	// Use this for Fonts
	private void Awake () {
		// Check the device resolution for determining the font suffix.
		float scale = GameSettings.GetXScalingRatio();
		// An exact float compare, so only a scale of exactly 1.0 picks the _4x fonts.
		if (scale == 1.0f) {
			fontSuffix = "_4x";
		}
		else if ((scale >= 0.5f && scale < 0.57f) || (Screen.width == 960 && scale < 0.67f)) {
			fontSuffix = "_2x";
		}
		else {
			fontSuffix = String.Empty;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Create the conversion table for virtual items
		RPCAssets.CreateItemConversion ();
		
		// Get the default item information for the female cat dressing
		currentlySelectedVirtualItem = RPCAssets.GetVirtualItemID (RPCAssets.VirtualItemID.FEMALE_CAT_NONCONS);
	}
	
	// Sets inner stuff when the store is opening
	public static void StoreOpening() {
		// Opening calls the controller before the window becomes visible, and closing hides the
		// window before the controller call.
		StoreController.StoreOpening ();
	}
	
	// Sets inner stuff when the store is closing
	public static void StoreClosing () {
		StoreController.StoreClosing ();
	}
	
	// Open the window
	public static void OpenWindow() {
		
		// Do whatever has to occur here when the store is opening. 
		StoreOpening();
		isVisible = true;
	}
	
	// Close the shop window.
	public static void CloseWindow () {
		isVisible = false;
		StoreClosing ();
    }
	
	void OnGUI ()
	{
		// Reset every GUI pass, so the "already purchased" label only reflects what was found
		// during this pass.
		allReadyBought = false; 
		if (isVisible) {
			// Display the back button
			if (GUI.Button (GameSettings.ScaleTheRect (new Rect (77, 83, 247, 247)), (Texture2D)Resources.Load ("Images/store_window_back_button"), GUIStyle.none)) {
				// Leaves the scene without calling CloseWindow, so isVisible stays true because it
				// is static.
				Application.LoadLevel ("BeginScene");
			}
			// Display the buttons for each of the items in the store and behave accordingly
			if (GUI.Button (GameSettings.ScaleTheRect (new Rect (77, 413, 247, 247)), (Texture2D)Resources.Load ("Images/store_window_kitty2_button"), GUIStyle.none)) {
				// VirtualCatDressingItem1
				currentlySelectedVirtualItem = RPCAssets.GetVirtualItemID (RPCAssets.VirtualItemID.FEMALE_CAT_NONCONS);
			}
			if (GUI.Button (GameSettings.ScaleTheRect (new Rect (397, 413, 247, 247)), (Texture2D)Resources.Load ("Images/store_window_kitty3_button"), GUIStyle.none)) {
				// VirtualCatDressingItem2
				currentlySelectedVirtualItem = RPCAssets.GetVirtualItemID (RPCAssets.VirtualItemID.TIGER_CAT_NONCONS);
			}
			if (GUI.Button (GameSettings.ScaleTheRect (new Rect (717, 413, 247, 247)), (Texture2D)Resources.Load ("Images/store_window_kitty4_button"), GUIStyle.none)) {
				// VirtualCatDressingItem3
				currentlySelectedVirtualItem = RPCAssets.GetVirtualItemID (RPCAssets.VirtualItemID.SNOW_LEOPARD_CAT_NONCONS);
			}
			// Placed at x 2236 in unscaled coordinates, far right of the three outfit buttons,
			// which are spaced 320 apart.
			if (GUI.Button (GameSettings.ScaleTheRect (new Rect (2236, 413, 247, 247)), (Texture2D)Resources.Load ("Images/store_window_no_adds_button"), GUIStyle.none)) {
				// VirtualCatDressingItem4
				currentlySelectedVirtualItem = RPCAssets.GetVirtualItemID (RPCAssets.VirtualItemID.NO_ADDS_NONCONS);
			}	
			
			// Grab the selected virtual item
			NonConsumableItem item = (NonConsumableItem)currentlySelectedVirtualItem;
			
			if (item != null) {
				// Assumes every shop item is bought through the market. Any other purchase type
				// makes this cast throw on every frame.
				double itemPrice = ((PurchaseWithMarket)(item.PurchaseType)).MarketItem.Price;
				// Display the buy virtual item button
				if (StoreInventory.NonConsumableItemExists (item.ItemId)) {
					// The user has already bought the virtual item.
					allReadyBought = true;
				}
				else if (GUI.Button (GameSettings.ScaleTheRect (new Rect (1962, 1320, 463, 166)), (Texture2D)Resources.Load ("Images/store_window_buy_button"), GUIStyle.none)) {
					// Buy the virtual item
					Debug.Log ("About to buy a " + item.Name + " for " + itemPrice);
					// The ownership check is repeated just before buying. BuyItem errors are only
					// logged, and allReadyBought is set as soon as the call returns.
					try {
						if (!StoreInventory.NonConsumableItemExists (item.ItemId)) {
							StoreInventory.BuyItem (item.ItemId);
							allReadyBought = true;
							Debug.Log ("Just bought the item called " + item.Name);
						}
					} catch (System.Exception ex) {
						Debug.Log (ex.Message);
					}	
				}
				
				// Display the information of the item
				GUI.skin.label.font = (Font)Resources.Load ("Fonts/luckiest_guy_store_item_description" + fontSuffix);
				GUI.contentColor = Color.black;
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				GUI.skin.label.wordWrap = true;
				// These GUI.skin and contentColor settings stay in effect for any later OnGUI code
				// in the same pass.
				GUI.Label (GameSettings.ScaleTheRect (new Rect (150, 775, 2300, 100)), currentlySelectedVirtualItem.Name );
				GUI.Label (GameSettings.ScaleTheRect (new Rect (150, 900, 2300, 400)), currentlySelectedVirtualItem.Description );
				// The format always shows two decimals, e.g. 0.9 becomes "Cost: 0.90 USD". The
				// currency text is fixed.
				GUI.Label (GameSettings.ScaleTheRect (new Rect (150, 1400, 1453, 100)), "Cost: " + itemPrice.ToString ("0.00") + " USD");
				// Logs on every GUI event while the window is open.
				Debug.Log ("allReadyBought = " + allReadyBought);
				if (allReadyBought) {
					GUI.Label (GameSettings.ScaleTheRect (new Rect (150, 1300, 1453, 100)), "You have already purchased this item.");
				}
			}
		}
	}
	
	public void OnEnable() {
		// The message name must match the sender's spelling exactly, "Infomation" included.
		// Removal in OnDisable has to use the same string.
		Messenger<RPCAssets.VirtualItemID>.AddListener ("DisplayItemInfomation", OnDisplayItemInformation);
	}
	
	public void OnDisable() {
		Messenger<RPCAssets.VirtualItemID>.RemoveListener ("DisplayItemInfomation", OnDisplayItemInformation);
	}
	
	// Acts as a callback for when the user selects an item to view.
	public void OnDisplayItemInformation (RPCAssets.VirtualItemID virtualItemID) {
		currentlySelectedVirtualItem = RPCAssets.GetVirtualItemID (virtualItemID);
	}
}
