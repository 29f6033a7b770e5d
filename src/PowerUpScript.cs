/*
 * A power-up that blinks and falls each physics step until it passes local y -6 or the level is
 * complete, then asks PlatformCreatorObject to destroy it. Any contact also requests its
 * destruction. On the first contact with an object named balloon, kitty or BalloonTrigger, it
 * sends AddShield, Shrink or ExtraBalloons, chosen by its own name. Start raises scrollspeed with
 * difficulty.
 */
using UnityEngine;

public class PowerUpScript : MonoBehaviour {
	
	private SpriteRenderer rend;
	private Color colour;
	private float fTime;
	public float scrollspeed;
	private float fPos;
	
	private bool bHandled;
	
	// Use this for initialization
	void Start () {
		rend = GetComponent<SpriteRenderer>();
		if(rend != null){
			colour = rend.color;
		}
		
		// Starting at 0.1 makes the first FixedUpdate blink at once.
		fTime = 0.1f;
		fPos = 0.0f;
		
		bHandled = false;
		
		// Difficulty 3 adds 0.3 and difficulty 2 adds 0.15; with the squared fall rate, a speed of
		// 1.0 becomes 1.3 on level 3, and at a 0.02 s step the drop per step goes from 0.02 to
		// 0.0338.
		if(ApplicationScript.iDifLevel > 2){
			scrollspeed += 0.3f;
		}
		else if(ApplicationScript.iDifLevel > 1){
			scrollspeed += 0.15f;
		}
	}
	
	void FixedUpdate () {
		// Toggles between clear and the original colour about every 0.1 s of physics time.
		if(rend != null && fTime >= 0.1f){
			if(rend.color != Color.clear){
				rend.color = Color.clear;	
			}
			else{
				rend.color = colour;
			}
			fTime = 0.0f;
		}
		
		fTime += Time.fixedDeltaTime;
		// Per-step movement is fixed step * speed * speed, so the fall rate grows with the square
		// of scrollspeed.
		fPos = Time.fixedDeltaTime * scrollspeed;
		
		if(transform.localPosition.y > -6.0f && !ApplicationScript.bLevelComplete){
			transform.position = new Vector3(transform.position.x, 
					transform.position.y + fPos * -scrollspeed, 
					transform.position.z);
		}
		else{
			GameObject platform = GameObject.Find("PlatformCreatorObject");
           	if (platform != null){
            	platform.SendMessage("DestroyObject",gameObject);
			}
			
		}
	}
	
	void OnTriggerEnter2D(Collider2D other){
		GameObject platform = GameObject.Find("PlatformCreatorObject");
           	if (platform != null){
            	platform.SendMessage("DestroyObject",gameObject);
			}
		
		// bHandled limits a power-up to one reward. The balloon target gets the message on its own
		// object, while kitty and BalloonTrigger send it upward to the object and its parents; any
		// name other than Shield or Shrink gives ExtraBalloons.
		if(!bHandled && other.name.Contains("balloon")){
			if(gameObject.name.Contains("Shield")){
				other.gameObject.SendMessage("AddShield");
			}
			else if(gameObject.name.Contains("Shrink")){
				other.gameObject.SendMessage("Shrink");
			}
			else{
				other.SendMessage("ExtraBalloons");
			}
			
			bHandled = true;
		}
		
		if(!bHandled && other.name.Contains("kitty")){
			if(gameObject.name.Contains("Shield")){
				other.SendMessageUpwards("AddShield");
			}
			else if(gameObject.name.Contains("Shrink")){
				other.gameObject.SendMessageUpwards("Shrink");
			}
			else{
				other.SendMessageUpwards("ExtraBalloons");
			}
		
			bHandled = true;
		}
		
		if(!bHandled && other.name.Contains("BalloonTrigger")){
			if(gameObject.name.Contains("Shield")){
				other.SendMessageUpwards("AddShield");
			}
			else if(gameObject.name.Contains("Shrink")){
				other.SendMessageUpwards("Shrink");
			}
			else{
				other.SendMessageUpwards("ExtraBalloons");
			}
		
			bHandled = true;
		}
	}
	
}
