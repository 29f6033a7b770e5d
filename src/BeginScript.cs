/*
 * Start maps the stored difficulty onto ApplicationScript.iDifLevel, keeps the screen awake,
 * creates the shared games object and store once, and sets bShowEULA from the stored terms answer.
 * Update applies a pending InitSettings total to ApplicationScript.bActive, and after a login
 * attempt it opens the sibling BeginGUIScript's terms panel while bShowEULA is set.
 */
using UnityEngine;

public class BeginScript : MonoBehaviour {
	public bool bShowEULA;
	private int iVars;
	public Object GoogleGames;
	
	// Use this for initialization
	void Start () {
		
		
		string diff = "E";
		string eula = "N";
		try{
		
			diff = PlayerPrefs.GetString("Diff","E");
			eula = PlayerPrefs.GetString("EULA","N");
		}
		catch (PlayerPrefsException e) {
			diff = "E";
			Debug.LogException(e);
		}
		// "H" is tested before "M", so a value containing both yields 3, and any other value,
		// including the default "E", yields 1.
		if (diff.Contains("H"))
		{
				ApplicationScript.iDifLevel = 3;
		}
		else if (diff.Contains("M"))
		{
				ApplicationScript.iDifLevel = 2;
		}
		else
		{
				ApplicationScript.iDifLevel = 1;
		}
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		if (ApplicationScript.GoogleGamesObj == null) {
      			ApplicationScript.GoogleGamesObj = Instantiate (GoogleGames) as GameObject;
			// The store and its event handler are made once, with the games object.
			com.soomla.unity.StoreController.Initialize(new RPCAssets());
			new RPCStoreEventHandler();
  		}
		else {
			
			// On a later visit the games object already exists, so the high-score GUI is switched
			// off here and BeginGUIScript switches it back on.
			HighScoreGUIScript hish = ApplicationScript.GoogleGamesObj.GetComponent<HighScoreGUIScript>();
			if(hish!=null)
					hish.enabled = false;
		}
		
		if (eula.Contains("Y")) {
			bShowEULA = false;
		}
		else {
			bShowEULA = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (iVars != 0) {
			
			// A nonzero total is applied once and then cleared, and only the exact total -10140
			// sets bActive to true.
			ApplicationScript.bActive = ((iVars == -10140)? true : false);
			iVars = 0;
		}
		
		if (ApplicationScript.bTryLoginOnce)
		{
			if(bShowEULA) {
					BeginGUIScript scr = gameObject.GetComponent<BeginGUIScript>();
					if (scr!= null)
						scr.bEULA = true;
				}
		}
			
	}
	
	public void Exit(){
		if (RPCMusicController.Instance.IsPlaying()) {
			RPCMusicController.Instance.Toggle();
		}
		
		if (ApplicationScript.GoogleGamesObj!=null)
				Object.Destroy(ApplicationScript.GoogleGamesObj);
		Application.Quit();
	}
	
	public void InitSettings(string str)
	{
		int iTotal = 0;
		// Indices below Length/2 (integer division) are added and the rest subtracted: for "abc",
		// half is 1, so the total is 97 - 98 - 99 = -100. An empty string gives 0, which Update
		// ignores.
		for (int i=0; i< str.Length; i++)
		{
			if (i<(str.Length/2))
				iTotal+= (int)str[i];
			else
				iTotal-= (int)str[i];
		}
		
		iVars = iTotal; //as iVars is access from Update
	}
}
