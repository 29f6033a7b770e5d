using UnityEngine;

/// <summary>
/// Error screen: shows ApplicationScript.sError and one button that quits the game.
/// </summary>
public class ErrorGUIScript : MonoBehaviour {
	public Texture2D background;
	public Texture2D exitbuttontexture;
	public Font fnt;
	
	void OnGUI () {
		// Layout is authored for 1280x800 and scaled per axis, as on the other screens.
		float ratiox = Screen.width / 1280f;
		float ratioy = Screen.height / 800f;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(ratiox, ratioy, 1f));
		
		GUI.DrawTexture(new Rect(0,0,1280,1280/1.6f),background,ScaleMode.ScaleAndCrop,true,1.6f);
		
		GUIStyle mystyle = new GUIStyle();
		mystyle.font = fnt;
		mystyle.fontSize = 35;
		mystyle.fontStyle = FontStyle.Normal;
		mystyle.normal.textColor = new Color(0.866f,0.7215f,0.005f);
		mystyle.alignment = TextAnchor.MiddleCenter;
		
		GUI.Label(new Rect(240,200,800,200),ApplicationScript.sError,mystyle);
		
		if (GUI.Button(new Rect(560,500,160,160),exitbuttontexture,GUIStyle.none)) {
			Application.Quit();
		}
		mystyle.fontSize = 20;
		mystyle.alignment = TextAnchor.LowerCenter;
		GUI.Label(new Rect(560,500,160,160),"Exit Game",mystyle);
	}
}
