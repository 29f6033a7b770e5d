/*
 * Scrolls the GameObjects in Group down together, with the speed raised by difficulty level in
 * Start. The pieces are recycled as an endless strip: when the last entry reaches y -10, Group[2]
 * is lifted 30 units and rotated to the front. Stop freezes the scroll.
 */
using UnityEngine;

public class ParallaxSpriteScript : MonoBehaviour {
	public float scrollspeed;
	
	private float fPos;
	
	public GameObject[] Group;
	
	private bool bStop;

	// Use this for initialization
	void Start () {
		fPos = Time.smoothDeltaTime;
		bStop = false;
		if (ApplicationScript.iDifLevel > 2) {
			scrollspeed += 0.3f;
		} else if (ApplicationScript.iDifLevel > 1) {
			scrollspeed += 0.15f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(bStop)
			return;
		fPos = Time.smoothDeltaTime * -scrollspeed;
		
		Vector3 vect = Vector2.zero;
		
		for(int i = 0; i < Group.Length; i++) {
			vect = new Vector3( Group[i].transform.localPosition.x,					// <- Where the transform is now
				Group[i].transform.localPosition.y + (-fPos),	// <- Where we want it to go
				Group[i].transform.localPosition.z);
			
			// The target lies |fPos| above the piece. Because the negative fPos is passed as the
			// max step, MoveTowards moves away from the target, so each piece drops by
			// smoothDeltaTime × scrollspeed.
			Group[i].transform.localPosition = 
				Vector3.MoveTowards( Group[i].transform.localPosition, vect, fPos );
		}

		// Indices 0–2 are used directly, so Group needs at least three entries.
		if (Group[Group.Length - 1].transform.localPosition.y <= -10) {
			GameObject first = Group[0];
			GameObject second = Group[1];
			GameObject third = Group[2];
			
			third.transform.localPosition = new Vector3(
				third.transform.localPosition.x,
				third.transform.localPosition.y + 30,
				third.transform.localPosition.z);
			
			Group[0] = third;
			Group[1] = first;
			Group[2] = second;
		}
	}
	
	void Stop() {
		bStop = true;
	}
}
