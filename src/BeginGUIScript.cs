/*
 * Draws the title menu on a 1280x800 virtual canvas scaled to the screen, with image buttons that
 * load other scenes, open the store page for rating, log out, or open a scrollable terms panel.
 * Start fills the terms text, builds a translucent backing texture and finds the sibling
 * BeginScript, and Update turns one-finger drags into the panel's scroll offset. The flag bEULA is
 * shared with BeginScript.bShowEULA: while it is set, menu clicks are ignored and the panel is
 * drawn, and Accept or Decline writes "Y" or "N" under the PlayerPrefs key "EULA" and clears both
 * flags. While the panel is closed, every OnGUI call rereads that key and reopens the panel unless
 * it holds exactly "Y".
 */
using UnityEngine;

public class BeginGUIScript : MonoBehaviour {
	public Texture buttontexture;
	public Texture settingsbuttontexture;
	public Texture2D storeButtonTexture;
	public Texture2D ratingbuttontexture;
	public Texture2D exitbuttontexture;
	public Texture2D background;
	public Texture2D leaderboardtexture;
	public Texture2D eulatexture;
	
	private string sTitle = "Terms & Conditions";
	private string appname;
	private Texture2D blacktexture;
	
	private Vector2 scrollPosition;
	private string[] sMessage;
	private int index;
	
	public bool bEULA;
	private int iEulaLines;
	
	private BeginScript scr;
	// Use this for initialization
	void Start () {
		// iEulaLines must equal the number of sMessage entries filled below, because the draw loop
		// indexes sMessage from 0 to iEulaLines-1 and the scroll content height is derived from
		// it.
		iEulaLines = 41;
		
		sMessage = new string[iEulaLines];
		
		sMessage[0] = "You may:";
		sMessage[1] = "- copy the Software for archival purposes,";
		sMessage[2] = "provided any copy contains all of the original";
		sMessage[3] = "Software's proprietary notices.";
		sMessage[4] = " ";
		sMessage[5] = "You may not:";
		sMessage[6] = "- modify, translate, reverse engineer, decompile, and disassemble";
		sMessage[7] = "(except to the extent applicable laws specifically prohibit";
		sMessage[8] = "such restriction),";
		sMessage[9] = "- block adverts using adblocker(s)";
		sMessage[10] = "- create derivative works based on the Software;";
		sMessage[11] = "- copy the Software (except as specified above);";
		sMessage[12] = "- rent, lease, transfer or otherwise transfer rights to the Software;";
		sMessage[13] = "- remove any proprietary notices or labels on the Software.";
		sMessage[14] = " ";
		
		sMessage[15] = "TERMINATION.";		
		sMessage[16] = "The license will terminate automatically if you fail to";
		sMessage[17] = "comply with the limitations described above. On termination,";
		sMessage[18] = "you must destroy all copies of the Software and Documentation.";
		sMessage[19] = " ";
		
		sMessage[20] = "DISCLAIMER OF WARRANTY";		
		sMessage[21] = "The Software is provided on an AS IS basis,";
		sMessage[22] = "without warranty of any kind, including without limitation";
		sMessage[23] = "the warranties of merchantability, fitness for a particular";
		sMessage[24] = "purpose and non-infringement.";
		sMessage[25] = " ";
		
		sMessage[26] = "The Software Developer IS NOT RESPONSIBLE FOR ANY";
		sMessage[27] = " INDIRECT, SPECIAL, INCIDENTAL, OR CONSEQUENTIAL";
		sMessage[28] = " DAMAGES OF ANY CHARACTER INCLUDING, WITHOUT";
		sMessage[29] = " LIMITATION, DAMAGES FOR LOSS OF GOODWILL,";
		sMessage[30] = " WORK STOPPAGE, COMPUTER FAILURE, LOSS OF DATA";
		sMessage[31] = " OR MALFUNCTION,OR ANY AND ALL OTHER COMMERCIAL";
		sMessage[32] = " DAMAGES OR LOSSES OR HEALTH ISSUES INCLUDING";
		sMessage[33] = " SEIZURES OR FITS.";
		sMessage[34] = " ";
		
		sMessage[35] = "ADDITIONAL INFORMATION REQUIREMENT";
		sMessage[36] = "This is to inform you that this application displays adverts";
		sMessage[37] = "as a way of generating a tiny income for efforts taken in creation;";
		sMessage[38] = "due to new regulation in europe we are now obliged to let you know";
		sMessage[39] = "the api used to display the adverts may log your devices id in order";
		sMessage[40] = "to provide you a better experience and target adverts more suited to you.";

		index = 0;
		bEULA = false;
		appname = "com.software.alchemy.kitty.addiction";
		// A 1x1 black pixel at alpha 0.9, later stretched over the panel area to dim the menu
		// behind the text.
		blacktexture = new Texture2D (1, 1);
		blacktexture.SetPixel(0,0,new Color(0,0,0,0.9f));
		blacktexture.Apply();
		scrollPosition = Vector2.zero;
		// scr stays null when no BeginScript sits on the same object, and every use below checks
		// for that.
		scr = gameObject.GetComponent<BeginScript>();
	}
	
	// Update is called once per frame
	void Update () {
		// Only the first touch is read, and only its Moved phase adds the frame's delta to both
		// scroll axes, so dragging scrolls the panel.
		if (Input.touchCount>0) {
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved)
            {
                scrollPosition.y += touch.deltaPosition.y;
                scrollPosition.x += touch.deltaPosition.x;
            }
		}
	}
	
	
	void OnGUI () {
		// On a 1920x1200 screen both ratios are 1.5, so every Rect below is given in 1280x800
		// units and scaled up by the matrix.
		float ratiox = Screen.width / 1280f;
		float ratioy = Screen.height / 800f;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(ratiox, ratioy, 1f));
		
		// 1280/1.6 is 800, so the background covers the whole virtual canvas.
		GUI.DrawTexture(new Rect(0,0,1280,1280/1.6f),background,ScaleMode.ScaleAndCrop,true,1.6f);
		
		GUIStyle mystyle = new GUIStyle();
		mystyle.fontSize = 20;
        mystyle.fontStyle = FontStyle.Normal;
		mystyle.normal.textColor = Color.blue;
		mystyle.alignment = TextAnchor.LowerCenter;
		
		
    	if (GUI.Button(new Rect(1100,600,160,160),buttontexture,GUIStyle.none)) {
			
			// Every menu button acts only while ApplicationScript.lScore is zero and the terms
			// panel is closed; any other click is swallowed.
			if ((ApplicationScript.lScore == 0)&& !bEULA) {
				
				// bActive is set by BeginScript.Update from the InitSettings total; without it the
				// error scene is shown with a reinstall message.
				if (ApplicationScript.bActive) {
					
					Application.LoadLevel("GameScene");
					
				}
				else {
					ApplicationScript.sError = "Unable to initialize correctly, try re-installing";
					Application.LoadLevel("ErrorScene");
				}
			}
			
		}
		GUI.Label(new Rect(1100,600,160,160),"Play Game",mystyle);
		
		if (GUI.Button(new Rect(1100,420,160,160),settingsbuttontexture,GUIStyle.none)) {
			
			if ((ApplicationScript.lScore == 0)&& !bEULA)
				Application.LoadLevel("GameSettings");
			
		}
		GUI.Label(new Rect(1100,420,160,160),"Settings",mystyle);
		
		if (GUI.Button(new Rect(920,600,160,160),storeButtonTexture,GUIStyle.none)) {
			
			if ((ApplicationScript.lScore == 0) && !bEULA)
				Application.LoadLevel("StoreScene");
			
			
		}
		GUI.Label(new Rect(920,600,160,160),"Store",mystyle);
		
		if (GUI.Button(new Rect(920,420,160,160),ratingbuttontexture,GUIStyle.none)) {
			
			if ((ApplicationScript.lScore == 0)&& !bEULA)
             	Application.OpenURL("market://details?id=" + appname);
			
		}
		GUI.Label(new Rect(920,420,160,160),"Rate Game",mystyle);
		
		// While the panel is open, Exit is drawn as a plain texture so it cannot be clicked at
		// all.
		if (bEULA)
			GUI.DrawTexture(new Rect(740,600,160,160),exitbuttontexture);
		else
		if (GUI.Button(new Rect(740,600,160,160),exitbuttontexture,GUIStyle.none)) {
			
			if ((ApplicationScript.lScore == 0)&& !bEULA)
			{
				// Exit removes the ad object if one exists, stops the music box if it is playing,
				// and asks the shared games object to log out.
				if (ApplicationScript.AdMobObj!= null)
					GameObject.Destroy(ApplicationScript.AdMobObj);
				
				MusicBox mb = (MusicBox) FindObjectOfType(typeof(MusicBox));
				if(mb!=null){
					if(mb.isPlaying){
						mb.Toggle();
					}
				}
				ApplicationScript.GoogleGamesObj.SendMessage("LogOut");
				
			}
			
			
		}
		GUI.Label(new Rect(740,600,160,160),"Exit Game",mystyle);
		
		if (GUI.Button(new Rect(740,420,160,160),leaderboardtexture,GUIStyle.none)) {
			
			if ((ApplicationScript.lScore == 0)&& !bEULA)
			{
				if (ApplicationScript.bLoggedIn) {
					// BeginScript.Start disables this component when the scene is reentered, so it
					// is turned back on before the high-score scene loads.
					HighScoreGUIScript hish = ApplicationScript.GoogleGamesObj.GetComponent<HighScoreGUIScript>();
					if(hish!=null)
						hish.enabled = true;
					Application.LoadLevel("HighScoreScene");
				}
				else {
					ApplicationScript.sError = "Unable to use Online Game Services, \nPlease Exit Game & \ncheck your internet connection";
					Application.LoadLevel("ErrorScene");
				}
			}
			
			
		}
		
		GUI.Label(new Rect(740,420,160,160),"High Scores",mystyle);
		
		
		// This small button only opens the panel; closing it is left to Accept or Decline.
		if (GUI.Button(new Rect(1140,320,80,80),eulatexture,GUIStyle.none)) {
			
			if (!bEULA)
				bEULA = true;
		}
		
		if (bEULA) {
			GUI.DrawTexture(new Rect(320,0,640,800),blacktexture);
			mystyle.fontSize=28;
        	mystyle.normal.textColor = new Color(0.866f,0.7215f,0.005f);
        	mystyle.alignment = TextAnchor.MiddleCenter;
			mystyle.fontStyle = FontStyle.Normal;
			
			GUI.BeginGroup(new Rect(310, 0, 650, 900));
			
			GUIStyle cornerstyle = new GUIStyle();
			cornerstyle.fixedHeight = 20;
			cornerstyle.fixedWidth = 20;
			
			GUIStyle mystyle2 = new GUIStyle();
			mystyle2.fixedWidth = 20;
			mystyle2.fixedHeight = 20;
			
			// Begin the ScrollView
			scrollPosition = GUI.BeginScrollView (new Rect (10, 1, 640, 690), scrollPosition,
				new Rect (10, 1, 1000, iEulaLines * (1.25f*mystyle.fontSize)),GUIStyle.none,GUIStyle.none);
			
			mystyle.fontSize = 25;
			mystyle.alignment = TextAnchor.MiddleLeft;
			
			GUI.Label(new Rect(240,5,80,80),"EULA",mystyle);
			GUI.Label(new Rect(200,30,160,80),sTitle,mystyle);
			for (int i =0 ; i < iEulaLines; i++) {
			// Line i sits at y = 60 + 25i and x = 50, with width 25 units per character, so the
			// last line (i = 40) starts at y = 1060, inside the 1435-unit content.
			GUI.Label(new Rect(mystyle.fontSize* 2,60+i*mystyle.fontSize,mystyle.fontSize * sMessage[i].Length,160),sMessage[i],mystyle);
			}
			// End the ScrollView
			GUI.EndScrollView();
	 		
			
			
			if (GUI.Button(new Rect(50,705,150,90),"Accept")) {
				try{
				// A failed save is logged and the panel still closes.
				PlayerPrefs.SetString("EULA","Y");
				PlayerPrefs.Save();
				}
				catch (PlayerPrefsException e) {
				Debug.LogException(e);
				}
				bEULA = false;
				// Clearing bShowEULA stops BeginScript.Update from forcing the panel open again.
				if (scr!= null)
					scr.bShowEULA = false;
			}
			
			if (GUI.Button(new Rect(450,705,150,90),"Decline")) {
				try{
				PlayerPrefs.SetString("EULA","N");
				PlayerPrefs.Save();
				}
				catch (PlayerPrefsException e) {
				Debug.LogException(e);
				}
				bEULA = false;
				if (scr!= null)
					scr.bShowEULA = false; 
				
				// Decline logs out through the games object when it exists, and quits the
				// application only when it does not.
				if (ApplicationScript.GoogleGamesObj!= null) {
					ApplicationScript.GoogleGamesObj.SendMessage("LogOut");
				}
				else
					Application.Quit();

					
			}
			
			GUI.EndGroup();
		}
		else
		{
			// Any stored value other than exactly "Y", such as "N" or a missing key, reopens the
			// panel on the next frame, but only if scr was found.
			string sEULA = PlayerPrefs.GetString("EULA");
			if ((sEULA.CompareTo("Y")!=0)&& (scr!= null)) {
				scr.bShowEULA = true;
				bEULA = true;
			}
		}
	}
}
