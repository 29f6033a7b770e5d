/*
 * Moves a tack down the screen each frame at a speed raised by difficulty level. Once it falls
 * below y = -6, it sends DestroyTackObject to the object named PlatformCreatorObject. GreyOut dims
 * its child sprite.
 */
using System;
using UnityEngine;

public class TackScript : MonoBehaviour
{
	public float scrollspeed;
	
	private float fPos;
	
	// Use this for initialization
	void Start()
	{
		fPos = 0.0f;
		
		// Range(1, 5) on ints yields 1–4, so difficulty above 2 adds 0.4–0.7 to the speed and
		// difficulty 2 adds 0.25–0.55.
		if(ApplicationScript.iDifLevel > 2) {
			scrollspeed += (UnityEngine.Random.Range(1, 5) * 0.1f) + 0.3f;
		}
		else if(ApplicationScript.iDifLevel > 1) {
			scrollspeed += (UnityEngine.Random.Range(1, 5) * 0.1f) + 0.15f;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		//Move towards bottom of screen, then sends message to destroy object
		
		fPos = Time.smoothDeltaTime * scrollspeed;
		if (transform.localPosition.y > -6.0f) {
			// The step is smoothDeltaTime times scrollspeed squared, capped at 1 unit; e.g. speed
			// 2 at 0.02 s moves down 0.08.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y + fPos * -scrollspeed, transform.localPosition.z), 1.0f); }
		else {
			GameObject goPlatformObject = GameObject.Find("PlatformCreatorObject");
			if (goPlatformObject != null) {
			    goPlatformObject.SendMessage("DestroyTackObject", this.gameObject);
			}
		}
	}
	
	void GreyOut() {
		SpriteRenderer srRenderer = GetComponentInChildren<SpriteRenderer>();
		if (srRenderer != null) {
			srRenderer.color = new Color(srRenderer.color.r * 0.5f, srRenderer.color.g * 0.5f, srRenderer.color.b * 0.5f, 0.5f);
		}
	}
}
