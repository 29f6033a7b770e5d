// Stand-in for the ads prefab's script (no ad network): a placeholder banner reading "Advert".
using UnityEngine;

public class AdBanner : MonoBehaviour
{
	private bool bShown;

	void Start()
	{
		// Kept across scene loads, so later runs only show it again.
		DontDestroyOnLoad(gameObject);
		ApplicationScript.bAdShown = true;
		bShown = true;
	}

	public void ShowBanner() { bShown = true; }

	public void HideBanner() { bShown = false; }

	void OnGUI()
	{
		if (bShown)
			GUI.Box(new Rect(400, 750, 480, 50), "Advert");
	}
}
