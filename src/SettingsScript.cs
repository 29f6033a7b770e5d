/*
 * Settings menu drawn with immediate-mode GUI on a 1280x800 layout scaled to the screen. Start
 * loads the music and effects levels and a difficulty letter from PlayerPrefs. OnGUI shows three
 * difficulty buttons, with the chosen one highlighted, and these also set
 * ApplicationScript.iDifLevel. It also shows two sliders and three buttons that save the settings
 * before loading the game, start or character scene. The music slider sets RPCMusicController's
 * volume each time it is drawn.
 */
using UnityEngine;
using System;

public class SettingsScript: MonoBehaviour
{

    public Texture playbuttontexture;
    public Texture buttontexture;
    public Texture buttontextureH;
    public Texture backbuttontexture;
    public Texture charbuttontexture;
    public Texture2D background;

    /// <summary>
    /// Slider values from 0 to 100, stored as ints under the keys MU and FX.
    /// </summary>
    private float hMusicValue = 0.0f;
    private float hFxValue = 0.0f;
    /// <summary>
    /// Difficulty letter E, M or H, stored under the key Diff.
    /// </summary>
    private string sVal;

    public Font fnt;

    void Start()
    {

        try
        {
            // Missing keys give 50, 50 and E.
            hMusicValue = PlayerPrefs.GetInt("MU", 50);
            hFxValue = PlayerPrefs.GetInt("FX", 50);
            sVal = PlayerPrefs.GetString("Diff", "E");
        }
        catch (PlayerPrefsException e)
        {
            // For some reason the Playerprefs file has been moved or deleted 
            hMusicValue = 50;
            hFxValue = 50;

            sVal = "E";
            Debug.LogException(e);
        }
    }

    // Update is called once per frame 
    void Update()
    {

    }

    void OnGUI()
    {

        // These ratios map the 1280x800 layout onto the screen, so every rectangle below is in
        // layout units; for example a 1920x1080 screen gives 1.5 and 1.35.
        float wratio = Screen.width / 1280.0f;
        float hratio = Screen.height / 800.0f;

        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(wratio, hratio, 1));
        // The 1.6 aspect matches the 1280 by 800 layout.
        GUI.DrawTexture(new Rect(0.0f, 0.0f, 1280.0f, 800.0f), background, ScaleMode.StretchToFill, true, 1.6f);

        GUIStyle style = new GUIStyle();
        style.font = fnt;

        style.fontSize = 25;
        style.fontStyle = FontStyle.Normal;
        style.normal.textColor = new Color(0.866f, 0.7215f, 0.0050f);
        style.alignment = TextAnchor.MiddleCenter;
        style.normal.background = buttontexture as Texture2D;

        GUIStyle style2 = new GUIStyle();
        style2.font = fnt;

        style2.fontSize = 25;
        style2.fontStyle = FontStyle.Normal;
        style2.normal.textColor = new Color(0.866f, 0.7215f, 0.0050f);
        style2.alignment = TextAnchor.MiddleCenter;
        style2.normal.background = buttontexture as Texture2D;

        GUIStyle style3 = new GUIStyle();
        style3.font = fnt;

        style3.fontSize = 25;
        style3.fontStyle = FontStyle.Normal;
        style3.normal.textColor = new Color(0.866f, 0.7215f, 0.0050f);
        style3.alignment = TextAnchor.MiddleCenter;
        style3.normal.background = buttontexture as Texture2D;

        // The button for the stored letter gets the highlighted texture; the others keep the plain
        // one.
        if (sVal == "H")
        {
            style3.normal.background = buttontextureH as Texture2D;
        }
        else if (sVal == "M")
        {
            style2.normal.background = buttontextureH as Texture2D;
        }
        else if (sVal == "E")
        {
            style.normal.background = buttontextureH as Texture2D;
        }

        // A difficulty choice changes only sVal and iDifLevel in memory; PlayerPrefs is written
        // only by the three navigation buttons below.
        if (GUI.Button(new Rect(640, 400, 160, 160), "Hard", style3))
        {
            sVal = "H";
			ApplicationScript.iDifLevel = 3;
        }

        else if (GUI.Button(new Rect(480, 400, 160, 160), "Medium", style2))
        {
            sVal = "M";
			ApplicationScript.iDifLevel = 2;
        }

        if (GUI.Button(new Rect(320, 400, 160, 160), "Easy", style))
        {
            sVal = "E";
			ApplicationScript.iDifLevel = 1;
        }

        style.normal.background = null;
        style.fontSize = 20;
        style.alignment = TextAnchor.LowerRight;

        if (GUI.Button(new Rect(1070, 640, 120, 120), playbuttontexture))
        {
			try{
                    // Convert.ToInt16 rounds the slider value to the nearest even integer on ties,
                    // so 62.5 is stored as 62. A save failure is logged and the scene change still
                    // goes ahead.
                    PlayerPrefs.SetInt("FX", Convert.ToInt16(hFxValue));
                    PlayerPrefs.SetInt("MU", Convert.ToInt16(hMusicValue));
                    PlayerPrefs.SetString("Diff", sVal); 

                    PlayerPrefs.Save();
				}
				catch (PlayerPrefsException e)
				{
					// For some reason the Playerprefs file has been moved or deleted 
					Debug.LogException(e);
				}
        
            // ApplicationScript.GoogleGamesObj is sent UpdateTableSelect before each of the three
            // scene changes.
            ApplicationScript.GoogleGamesObj.SendMessage("UpdateTableSelect");
            
            Application.LoadLevel("GameScene");
        }

        // Performs the same save as Play, then returns to BeginScene.
        if (GUI.Button(new Rect(930, 640, 120, 120), backbuttontexture))
        {
			try{
                    PlayerPrefs.SetInt("FX", Convert.ToInt16(hFxValue));
                    PlayerPrefs.SetInt("MU", Convert.ToInt16(hMusicValue));
                    PlayerPrefs.SetString("Diff", sVal); 

                    PlayerPrefs.Save();
				}
				catch (PlayerPrefsException e)
				{
					// For some reason the Playerprefs file has been moved or deleted 
					Debug.LogException(e);
				}
            
            ApplicationScript.GoogleGamesObj.SendMessage("UpdateTableSelect");
            Application.LoadLevel("BeginScene");
        }
        
        // Performs the same save, then opens the character selection scene.
        if (GUI.Button(new Rect(790, 640, 120, 120), charbuttontexture))
        {
			try{
                    PlayerPrefs.SetInt("FX", Convert.ToInt16(hFxValue));
                    PlayerPrefs.SetInt("MU", Convert.ToInt16(hMusicValue));
                    PlayerPrefs.SetString("Diff", sVal); 

                    PlayerPrefs.Save();
				}
				catch (PlayerPrefsException e)
				{
					// For some reason the Playerprefs file has been moved or deleted 
					Debug.LogException(e);
				}
            
            ApplicationScript.GoogleGamesObj.SendMessage("UpdateTableSelect");
            Application.LoadLevel("GameCharacterScene");
        }

        style.normal.background = null;

        // style has had its background cleared, so this label and those after it draw as plain
        // text.
        GUI.Label(new Rect(1050, 600, 160, 160), "Play Game", style);

        style.fontSize = 40;
        GUI.Label(new Rect(280, 50, 100, 30), "Kitty Addiction Game Settings", style);

        GUI.Label(new Rect(520, 380, 100, 30), "Difficulty Level", style);

        style.fontSize = 25;
        GUI.Label(new Rect(300, 130, 100, 30), "Music Level", style);

        hMusicValue = GUI.HorizontalSlider(new Rect(200, 180, 300, 100), hMusicValue, 0.0f, 100.0f);
        // Music volume follows the slider live, cast to an int, while the FX level is only stored
        // on save.
        RPCMusicController.Instance.Volume = (int)hMusicValue;

        GUI.Label(new Rect(300, 230, 100, 30), "FX Level", style);
        
        hFxValue = GUI.HorizontalSlider(new Rect(200, 280, 300, 100), hFxValue, 0.0f, 100.0f);
		
		style.alignment = TextAnchor.MiddleCenter;
        
        style.fontSize = 75;
        style.normal.textColor = Color.red;
        // This rectangle is centred on the same point as the character button at 790,640, so the
        // question mark draws over that button.
        GUI.Label(new Rect(770, 620, 160, 160), "?", style);
    }
}
