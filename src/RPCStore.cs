/*
 * Ties the store window to this object's lifetime: it opens in Start and closes in OnDestroy.
 */
using UnityEngine;

using com.soomla.unity;

public class RPCStore : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		RPCStoreWindow.OpenWindow();
	}

	void OnDestroy()
	{
		RPCStoreWindow.CloseWindow();
	}
}
