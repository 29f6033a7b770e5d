using UnityEngine;

/// <summary>
/// A ball that scrolls down like a tack; the player collects it by touching it.
/// </summary>
public class BallScript : MonoBehaviour {
	public float scrollspeed;
	
	private float fPos;
	
	// Use this for initialization
	void Start () {
		fPos = 0.0f;
		
		// The same speed-up by difficulty as the tacks.
		if (ApplicationScript.iDifLevel > 2) {
			scrollspeed += (Random.Range(1, 5) * 0.1f) + 0.3f;
		}
		else if (ApplicationScript.iDifLevel > 1) {
			scrollspeed += (Random.Range(1, 5) * 0.1f) + 0.15f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		fPos = Time.smoothDeltaTime * scrollspeed;
		if (transform.localPosition.y > -6.0f) {
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y + fPos * -scrollspeed, transform.localPosition.z), 1.0f);
		}
		else {
			RemoveBall();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.name.Contains("balloon")) {
			other.gameObject.SendMessage("AddBall");
			RemoveBall();
		}
	}
	
	void RemoveBall() {
		GameObject pc = GameObject.Find("PlatformCreatorObject");
		if (pc != null)
			pc.SendMessage("DestroyObject", gameObject);
	}
}
