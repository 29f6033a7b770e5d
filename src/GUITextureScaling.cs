using UnityEngine;

/// <summary>
/// Rescales each GUITexture's size and position by GameSettings' ratios so the layout keeps its
/// proportions on other screens.
/// </summary>
public class GUITextureScaling : MonoBehaviour
{
	public GUITexture[] guiTextures;
	
	public float itemWidth = 250f;
	public float itemHeight = 250f;
	
	public float nativeWidth = 2048f;
	public float nativeHeight = 1536f;
	
	// Use this for initialization
	void Start ()
	{
		foreach (GUITexture item in guiTextures)
		{
			//pixel inset setting
			Rect pi = item.guiTexture.pixelInset;
			
			pi.width  = itemWidth * GameSettings.GetXScalingRatio();
			pi.height = itemHeight * GameSettings.GetYScalingRatio(); 
			
			//Make sure we have it positioned correctly as well. 
			pi.x *= GameSettings.GetXScalingRatio();
			pi.y *= GameSettings.GetYScalingRatio();
			
			//remember to put it back so the new values takes effect. 
			item.guiTexture.pixelInset = pi;
			
			Debug.Log ("GUITextureScaling. pixelInset = " + pi);
		
		}
		
	}
}
