using UnityEngine;

public class PlatformScript : MonoBehaviour {
	public float scrollspeed;
	
	private float fPos;
	
	// Use this for initialization
	void Start () {
		fPos = 0f;
		if (ApplicationScript.iDifLevel > 2)
		{
			scrollspeed += 0.3f;
			// Go faster for level 3
		}
		else if (ApplicationScript.iDifLevel > 1)
		{
			scrollspeed += 0.15f;
			//Go faster for level 2
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Runs in FixedUpdate; the drop per step is fixedDeltaTime × scrollspeed².
		fPos = Time.fixedDeltaTime * scrollspeed;
		if (transform.localPosition.y > -6)
		{
			transform.localPosition	= Vector3.MoveTowards(transform.localPosition,
				new Vector3(transform.localPosition.x,					// <- Where the transform is now
				transform.localPosition.y + (fPos) * -scrollspeed,	// <- Where we want it to go
				transform.localPosition.z), 1);
		}
		else
		{
			//Destroy previous platforms that go out of scene.
			GameObject pc = GameObject.Find("PlatformCreatorObject");
			if(pc != null)
				pc.SendMessage("DestroyObject", gameObject);
		}
	}
	
	void GreyOut() {
		//greys out the platfrom. used for previous platforms.
		SpriteRenderer rend = GetComponentInChildren<SpriteRenderer>();
		if(rend != null)
			rend.color = new Color( rend.color.r*0.5f, rend.color.g*0.5f, rend.color.b*0.5f, 0.5f);
	}
	
	void DisableCollider()
	{
		//For disabling the collider of previous platforms.
		PolygonCollider2D poly = GetComponent<PolygonCollider2D>();
		if(poly != null)
			poly.enabled = false;
	}
}
