/*
 * Draws the high-score menu with immediate-mode GUI once the player is signed in. It shows a
 * backdrop, buttons that ask the object held in ApplicationScript.GoogleGamesObj to open the
 * leaderboard or achievements, and a back button to the start scene. Everything is laid out in a
 * 1280 by 800 reference space that is scaled to the screen.
 */
using UnityEngine;

public class HighScoreGUIScript : MonoBehaviour
{
    public Texture2D achievementstexture;
    public Texture2D highscorestexture;
    public Texture2D backbuttontexture;
    public Texture2D scoresachievements;
    public Font fnt;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (!ApplicationScript.bLoggedIn)
            return;

        // Set ratio based on our reference screen resolution
        float ratiox = Screen.width / 1280F;
        // Example: on a 1920 by 1200 screen both ratios are 1.5, so the 320-wide button at x 300
        // is drawn 480 wide at x 450. When the width and height ratios differ, the layout
        // stretches unevenly.
        float ratioy = Screen.height / 800F;

        // Set the desired aspect ratio as a scaling transform onto the GUI
        Matrix4x4 guiMatrix = Matrix4x4.TRS(
            Vector3.zero,
            Quaternion.identity,
            new Vector3(ratiox, ratioy, 1)
            );
        GUI.matrix = guiMatrix;
        // The 1.6 value equals the 1280/800 reference aspect.
        GUI.DrawTexture(new Rect(0, 0, 1280, 800), scoresachievements, ScaleMode.ScaleToFit, true, 1.6f);

        GUIStyle customGUIStyle = new GUIStyle();
        customGUIStyle.font = fnt;
        customGUIStyle.fontSize = 40;
        customGUIStyle.fontStyle = FontStyle.Normal;
        customGUIStyle.normal.textColor = new Color(0.866F, 0.7215F, 0.005F);
        customGUIStyle.alignment = TextAnchor.LowerCenter;

        // SendMessageUpwards calls the named method on that object's components and on its
        // parents; the names match public methods of HighScoreScript.
        if (GUI.Button(new Rect(300, 200, 320, 320), highscorestexture))
            ApplicationScript.GoogleGamesObj.SendMessageUpwards("ShowLeaderboard");

        // Drawn in the same rectangle after the button so the caption sits on top of the image,
        // anchored to its bottom edge.
        GUI.Label(new Rect(300, 200, 320, 320), "High Scores", customGUIStyle);

        if (GUI.Button(new Rect(660, 200, 320, 320), achievementstexture))
            ApplicationScript.GoogleGamesObj.SendMessageUpwards("ShowAchievements");

        GUI.Label(new Rect(660, 200, 320, 320), "Achievements", customGUIStyle);

        if (GUI.Button(new Rect(930, 640, 120, 120), backbuttontexture))
            Application.LoadLevel("BeginScene");

        // The style object is shared, so this size change has to come after the earlier labels;
        // only the title uses 60.
        customGUIStyle.fontSize = 60;
        GUI.Label(new Rect(440, 90, 100, 50), "Kitty Addiction High Scores\n & Achievements", customGUIStyle);
    }
}
