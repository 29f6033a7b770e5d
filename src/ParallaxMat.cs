using UnityEngine;

public class ParallaxMat : MonoBehaviour {
	public float scrollspeed;
	
	private float fPos;
	
	// Use this for initialization
	void Start () {
		fPos = 0f;
		// Difficulty above 2 adds 0.75, and difficulty 2 adds 0.5. The inspector value is the
		// base.
		if (ApplicationScript.iDifLevel > 2) {
			scrollspeed += 0.75f;
		} else if (ApplicationScript.iDifLevel > 1) {
			scrollspeed += 0.5f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows without bound as fPos accumulates time, so texture wrapping has to be
		// set to repeat for a seamless scroll.
		renderer.material.mainTextureOffset = new Vector2(0f, fPos * scrollspeed);	// Only y is set.
		fPos += Time.smoothDeltaTime;
	}
}
