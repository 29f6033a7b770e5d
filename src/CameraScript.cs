using UnityEngine;

public class CameraScript : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Locks the camera to a 1.6 aspect to match the 1280x800 GUI layout.
		float targetaspect = 1.6f;
		Camera cam = GetComponent<Camera>();
		if (cam!=null)
		cam.aspect = targetaspect;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
