/*
 * Lets the player pick one of four characters on the scaled 1280x800 canvas and stores the choice
 * as iVal under the PlayerPrefs key "Player". Start makes the first character available in every
 * case and each of the others available only when the store inventory reports its non-consumable
 * item. OnGUI draws a box behind the selected slot, a clickable tile for each available character
 * and a placeholder for each locked one, then overlays the names. The back and play buttons both
 * save iVal before loading their scene.
 */
using UnityEngine;

public class ChangeCharacterScript : MonoBehaviour {
	public Texture2D Kittytexture;
	public Texture2D Persiatexture;
	public Texture2D Tigertexture;
	public Texture2D Snowtexture;
	public Texture2D notavailable;
	
	public Texture backbuttontexture;
	public Texture playbuttontexture;
	public Texture2D background;
	
	private int iVal;
	private bool[] bWhichChars;
	public Font fnt;
	
	// Use this for initialization
	void Start () {
		// Slots 1 to 3 follow the store items in the same order as the tiles at x = 460, 620 and
		// 780.
		bWhichChars = new bool[4];
		if (bWhichChars!=null) {
			bWhichChars[0] = true;
			bWhichChars[1] = com.soomla.unity.StoreInventory.NonConsumableItemExists(RPCAssets.FEMALE_CAT_NONCONS_PRODUCT_ID);
			bWhichChars[2] = com.soomla.unity.StoreInventory.NonConsumableItemExists(RPCAssets.TIGER_CAT_NONCONS_PRODUCT_ID);
			bWhichChars[3] = com.soomla.unity.StoreInventory.NonConsumableItemExists(RPCAssets.SNOW_LEOPARD_CAT_NONCONS_PRODUCT_ID);

		}
		try{
		// A missing key gives 1, the first character; if reading throws, iVal stays at 0.
		iVal = PlayerPrefs.GetInt("Player",1);
		}
		catch (PlayerPrefsException e) {
			Debug.LogException(e);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
		float ratiox = Screen.width / 1280f;
		float ratioy = Screen.height / 800f;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(ratiox, ratioy, 1f));
		
		GUI.DrawTexture(new Rect(0,0,1280,1280/1.6f),background,ScaleMode.ScaleAndCrop,true,1.6f);
		
		// iVal 1, 2 and 3 highlight x = 300, 460 and 620; every other value, including 4 and the 0
		// left by a failed read, highlights the tile at x = 780.
		if (iVal==1)	
			GUI.Box(new Rect(300,400,160,160),new GUIContent());
		else
		if (iVal ==2)
			GUI.Box(new Rect(460,400,160,160),new GUIContent());
		else
		if (iVal==3)
			GUI.Box(new Rect(620,400,160,160),new GUIContent());
		else
			GUI.Box(new Rect(780,400,160,160),new GUIContent());
		
		// The four styles differ only in their background texture, which serves as the tile image,
		// since each button is drawn with empty content.
		GUIStyle bstyle = new GUIStyle();
		bstyle.font = fnt;
    	bstyle.fontSize = 25;
        bstyle.fontStyle = FontStyle.Normal;
        bstyle.normal.textColor = new Color(0.866f,0.7215f,0.005f);
		bstyle.alignment = TextAnchor.LowerCenter;
	 	bstyle.normal.background = Kittytexture;
		
		GUIStyle bstyle2 = new GUIStyle();
		bstyle2.font = fnt;
    	bstyle2.fontSize = 25;
        bstyle2.fontStyle = FontStyle.Normal;
        bstyle2.normal.textColor = new Color(0.866f,0.7215f,0.005f);
		bstyle2.alignment = TextAnchor.LowerCenter;
	 	bstyle2.normal.background = Persiatexture;
		
		GUIStyle bstyle3 = new GUIStyle();
		bstyle3.font = fnt;
    	bstyle3.fontSize = 25;
        bstyle3.fontStyle = FontStyle.Normal;
        bstyle3.normal.textColor = new Color(0.866f,0.7215f,0.005f);
		bstyle3.alignment = TextAnchor.LowerCenter;
	 	bstyle3.normal.background = Tigertexture;
		
		GUIStyle bstyle4 = new GUIStyle();
		bstyle4.font = fnt;
    	bstyle4.fontSize = 25;
        bstyle4.fontStyle = FontStyle.Normal;
        bstyle4.normal.textColor = new Color(0.866f,0.7215f,0.005f);
		bstyle4.alignment = TextAnchor.LowerCenter;
	 	bstyle4.normal.background = Snowtexture;
		
    	if (GUI.Button(new Rect(300,400,160,160),new GUIContent(),bstyle)) {
			iVal = 1;
		}
		
		// A locked slot draws the placeholder instead of a button, so its index cannot be chosen
		// by a click.
		if (bWhichChars!=null && bWhichChars[1])
		{
			if (GUI.Button(new Rect(460,400,160,160),new GUIContent(),bstyle2)) {
				iVal = 2;
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(460,400,160,160),notavailable,ScaleMode.ScaleAndCrop,true,1.0f);
		}
		
		if (bWhichChars!=null && bWhichChars[2])
		{
			if (GUI.Button(new Rect(620,400,160,160),new GUIContent(),bstyle3)) {
				iVal = 3;
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(620,400,160,160),notavailable,ScaleMode.ScaleAndCrop,true,1.0f);
		}
		
		if (bWhichChars!=null && bWhichChars[3])
		{
			if (GUI.Button(new Rect(780,400,160,160),new GUIContent(),bstyle4)) {
				iVal = 4;
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(780,400,160,160),notavailable,ScaleMode.ScaleAndCrop,true,1.0f);
		}
		
		// bstyle is reused for the labels once the buttons are drawn; clearing its background
		// keeps the labels from repeating the tile image, and the styles are rebuilt on every
		// OnGUI call.
		bstyle.normal.background = null;
		bstyle.fontSize = 45;
		bstyle.fontStyle = FontStyle.Normal;
		GUI.Label(new Rect(540,200,160,160), "Character Selection",bstyle);
		bstyle.fontSize = 35;
		bstyle.normal.textColor = new Color(0.866f,0.7215f,0.005f);
		// Names share the tile rects and use LowerCenter alignment, so each appears along the
		// bottom edge of its tile.
		GUI.Label(new Rect(300,400,160,160), "Hermies",bstyle);
		GUI.Label(new Rect(460,400,160,160), "Persia",bstyle);
		GUI.Label(new Rect(620,400,160,160), "Shakia",bstyle);
		GUI.Label(new Rect(780,400,160,160), "Samsa",bstyle);
		
		if (GUI.Button(new Rect(930,640,120,120),backbuttontexture)) {
			try {
				// A failed save is logged and the scene still loads, so the choice is lost but
				// navigation continues.
				PlayerPrefs.SetInt("Player",iVal);
				PlayerPrefs.Save();
			}
			catch (PlayerPrefsException e) {
			   Debug.LogException(e);
			}
			Application.LoadLevel("BeginScene");	
		}
		
		if (GUI.Button(new Rect(1070,640,120,120),playbuttontexture)) {
			
			try {
				PlayerPrefs.SetInt("Player",iVal);
				PlayerPrefs.Save();
			}
			catch (PlayerPrefsException e) {
				Debug.LogException(e);
			}
			Application.LoadLevel("GameScene");
		}
		
		// The 20-point caption sits just above the play button at x = 1070.
		bstyle.normal.background = null;
		bstyle.fontSize = 20;
		bstyle.fontStyle = FontStyle.Normal;
		GUI.Label(new Rect(1050,600,160,160), "Play Game",bstyle);
	}
}
