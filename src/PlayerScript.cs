/*
 * Drives the player's balloon in the game scene. Awake records the device's resting tilt, and
 * FixedUpdate turns the tilt offset into horizontal force and advances a small state machine held
 * in iState. State 0 is normal flight. A hit in OnTriggerEnter2D sets state 1, which becomes the
 * falling state 2 after 0.08 s, or sets state 4, which drops one balloon after 0.08 s and returns
 * to 0. Power-ups arrive as AddShield, Shrink and ExtraBalloons. OnGUI or Complete sets
 * fRestartGame, and Update then reloads BeginScene through RestartGame.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour {

	/// <summary>
	/// Accelerometer x read in Awake; tilt is measured from it, so holding the device as it was at
	/// scene load gives no force.
	/// </summary>
	private float fStart;
	public float MoveSpeed;
	private Vector2 Pos;
	
	public Sprite[] sprites;
	public Sprite[] charsprites;
	public int iState;
	
	private SpriteRenderer rend;
	/// <summary>
	/// Time.time of the last hit; states 1 and 4 wait 0.08 s from it before advancing.
	/// </summary>
	private float snaptime;
	
	private Vector2 respawn;
	
	private int iBallCount;
	/// <summary>
	/// Seconds of invulnerability left after a hit; while positive, OnTriggerEnter2D ignores
	/// contacts, and it counts down only in state 0.
	/// </summary>
	public float fRespawnStart;
	
	/// <summary>
	/// Every child sprite renderer; Start reads indexes 0 and 1 unconditionally, so at least two
	/// must exist, and index 1 takes the character sprite.
	/// </summary>
	private SpriteRenderer [] flash;
	private Color []colours;
	
	/// <summary>
	/// Time.time at which the run ended, or 0 while playing; once set it stops distance counting
	/// and ball pickups and starts Update's restart wait.
	/// </summary>
	private float fRestartGame;
	public float fDistanceTravelled;
	
	public float hMusicValue;
	public float hFxValue;	
	
	public float fDistanceToFinish;
	private bool bFinish;
	
	public int iCharacter;
	
	/// <summary>
	/// Ranges from 1 to 3 and selects sprites[iNoOfBalloons-1]; the collider radius is 3.5 for one
	/// balloon and 4.5 for more.
	/// </summary>
	private int iNoOfBalloons;
	
	/// <summary>
	/// Music volume saved by Complete before it lowers the music; 0 means RestartGame has nothing
	/// to restore.
	/// </summary>
	private int iMusicLevel;
	
	private CircleCollider2D balloonCollider;
	
	public GameObject Shield;
	/// <summary>
	/// Seconds left on the shield or shrink power-up; when Update counts it to zero, whichever
	/// effect is active is undone.
	/// </summary>
	private float fPowerUpTimer;
	
	private Camera cam;
	
	public AudioClip pop;
	public AudioClip byebye;
	public AudioClip powerup;
	public AudioClip pickupball;
	public AudioClip extralife;
	
	public Font fnt;
	
	public Object googleads;
	public GameObject firework;
	
	void  Awake ()
	{
		Input.ResetInputAxes ();
		fStart = Input.acceleration.x;
		
		// The choice saved by ChangeCharacterScript, Hermies when there is none.
		iCharacter = PlayerPrefs.GetInt("Player",1);
		
	}
	
	void  Start ()
	{
		
		iState = 0;
		rend = GetComponentInChildren<SpriteRenderer>();
		rigidbody2D.Sleep();
		iBallCount = 0;
		fRespawnStart = 0.0f;
		
		flash = GetComponentsInChildren<SpriteRenderer>();
		// A value of 0 keeps the child's default sprite; values from 1 up pick
		// charsprites[iCharacter-1].
		if(iCharacter > 0){
			flash[1].sprite = charsprites[iCharacter-1];
		}
		colours = new Color[2];
		colours[0] = flash[0].color;
		colours[1] = flash[1].color;
		
		ApplicationScript.iLivesLeft = 5;
		fRestartGame = 0.0f;
		fDistanceTravelled = 0.0f;
		bFinish = false;
		// A distance left at 0 in the inspector falls back to 16.
		if(fDistanceToFinish == 0.0f){
			fDistanceToFinish = 16;
		}
		
		audio.volume = 1.0f;
		hFxValue = GameSettings.GetSoundFxVolume();
		
		cam = Camera.main;
		
		iNoOfBalloons = 1;
		
		balloonCollider = GetComponent<CircleCollider2D>();
		
		if(balloonCollider != null && iNoOfBalloons > 1){
			balloonCollider.radius = 4.5f;
		}
		
		fPowerUpTimer = 0.0f;
		
		ApplicationScript.bLevelComplete = false;
		
		// Ads are used only without the no-ads purchase; when ApplicationScript.bAdShown is false
		// a new ad object is instantiated and stored, otherwise the stored one is told to show its
		// banner.
		if(!com.soomla.unity.StoreInventory.NonConsumableItemExists(RPCAssets.NO_ADDS_NONCONS_PRODUCT_ID)){

			if(!ApplicationScript.bAdShown){
				ApplicationScript.AdMobObj = Instantiate(googleads) as GameObject;	
			}
			else{
				ApplicationScript.AdMobObj.SendMessage("ShowBanner");
			}
		}
		
		
	}
	
	void  FixedUpdate ()
	{
		float dir = Input.acceleration.x;

		if(!bFinish){
			// Horizontal force is (tilt - baseline) * 300 * fixed step; e.g. an offset of 0.2 at
			// 0.02 s gives 1.2. The y component is the current local y, not a tilt value.
			Vector2 moveMotion = new Vector2((dir - fStart) * 300.0f * Time.fixedDeltaTime, transform.localPosition.y);
		
			rigidbody2D.AddForce(moveMotion);
		}
		// State 1 shows the popped sprite for 0.08 s, then switches to the falling sprite and
		// sends the body down at 5 units per second.
		if(iState == 1 && Time.time - snaptime > 0.08f){

			rend.sprite = sprites[4];
			iState = 2;
			rigidbody2D.velocity = new Vector2 (0, -5);
			rigidbody2D.WakeUp();
			
			audio.PlayOneShot(byebye, hFxValue);
		}
		
		// Drops one balloon; for example 3 balloons become 2 and show sprites[1], and reaching one
		// balloon restores the smaller collider.
		if(iState == 4 && Time.time - snaptime > 0.08f){

			iNoOfBalloons--;
			rend.sprite = sprites[iNoOfBalloons-1];
			iState = 0;
			
			if(balloonCollider != null && iNoOfBalloons == 1){
				balloonCollider.radius = 3.5f;
			}
	
		}
		
		// Falling below y -8.5 puts the player back at respawn, at rest with the normal sprite,
		// and costs a life.
		if(transform.position.y < -8.5f){
			transform.position = respawn;
			rigidbody2D.Sleep();
			rigidbody2D.velocity = new Vector2 (0, 0);
			
			if(rend != null){
				rend.sprite = sprites[0];
				iState = 0;
			}
			
			ApplicationScript.iLivesLeft--;
		}
		
		// In state 0 any vertical motion is cancelled and y is pinned to 0, so only the tilt force
		// moves the player.
		if(rigidbody2D.velocity.y != 0.0f && iState == 0){
			transform.position = new Vector2(transform.position.x, 0.0f);
			rigidbody2D.Sleep();
			rigidbody2D.velocity = new Vector2 (0, 0);
		}
		
		// Once the timer is at or below 0 in any state, the saved colours come back and layers 0
		// and 8 collide again, unless the shield still holds them apart.
		if(iState == 0 && fRespawnStart > 0.0f){
				fRespawnStart -= Time.fixedDeltaTime;
		}
		else if(fRespawnStart <= 0.0f){
			
			fRespawnStart = 0.0f;
			
			if(flash != null){
				flash[0].color = colours[0];
				flash[1].color = colours[1];
			}
			
			if(!Shield.renderer.enabled){
				Physics2D.IgnoreLayerCollision(0,8,false);
			}
		}
	}
	
	/// <summary>
	/// Toggles flash[0] and flash[1] between clear and their saved colours on each call; Update
	/// starts it every frame during the last 2 s of invulnerability, so the player blinks.
	/// </summary>
	IEnumerator FlashIt ()
	{				
		if(flash != null){
			if(flash[0].color != Color.clear){
				flash[0].color = Color.clear;
				flash[1].color = Color.clear;
			}
			else{
				flash[0].color = colours[0];
				flash[1].color = colours[1];
			}
		}
			
		yield return new WaitForSeconds (0.5f);
	}
	
	void  Update ()
	{
		if(fRestartGame == 0.0f){
			// Adds 0.01 per second of play, so the default 16 takes about 1600 s.
			fDistanceTravelled+=Time.smoothDeltaTime * 0.01f;
		}
		
		if(iState == 0 && fRespawnStart > 0.0f && fRespawnStart < 2.0f){
			StartCoroutine(FlashIt());
		}
		
		if(fRestartGame > 0.0f){
			// A finish waits 90 s and a game over waits 8 s; for example a game over at t=100
			// reloads once t passes 108.
			if(Time.time - fRestartGame > (bFinish ? 90.0f : 8.0f)){
				Physics2D.IgnoreLayerCollision(0,8,false);
				RestartGame();
			}
		}
		
		if(fPowerUpTimer > 0.0f){
			fPowerUpTimer -= Time.deltaTime;	
		}
		
		// At expiry a visible shield is hidden first; otherwise a shrunk player is returned to the
		// 0.15 scale.
		if(fPowerUpTimer <= 0.0f){
			if(Shield.renderer.enabled){
				Shield.renderer.enabled = false;
				Physics2D.IgnoreLayerCollision(0,8,false);
			}
			else if(transform.localScale.x < 0.15f){
				transform.localScale = new Vector3(0.15f,0.15f,0.15f);
			}
		}
		
	}
	
	void  OnTriggerEnter2D (Collider2D other)
	{
		// Contacts do nothing while the player is invulnerable or shielded.
		if(fRespawnStart > 0.0f || (Shield != null && Shield.renderer.enabled)){
			return;
		}
		
		if(iState == 0){
			if(other.name.Contains("Platform") || other.name.Contains("Tack")){
				if(rend != null){
					
					rend.sprite = sprites[3];
					iState = 1;
					snaptime = Time.time;
					// The struck object is greyed out and its collider disabled, so it cannot
					// register a second hit.
					other.gameObject.SendMessage("GreyOut");
					
					other.gameObject.collider2D.enabled = false;
					// With one balloon the player will fall: respawn moves to the origin, 8 s of
					// invulnerability start and both sprites go half transparent. With more
					// balloons, state 4 removes one and grants 2 s.
					if(iNoOfBalloons < 2){
						respawn = new Vector2(0.0f,0.0f);
						fRespawnStart += 8.0f;
						if(flash != null){
							flash[0].color = new Color(colours[0].r,colours[0].g,colours[0].b, 0.5f);
							flash[1].color = new Color(colours[1].r,colours[1].g,colours[1].b, 0.5f);
						}
					}
					else{
						iState = 4;
						fRespawnStart += 2.0f;
					}
					
					// Layers 0 and 8 stop colliding until FixedUpdate sees the invulnerability
					// timer run out.
					Physics2D.IgnoreLayerCollision(0,8,true);
					
					audio.PlayOneShot(pop, hFxValue);
				}
			}
		}
	}
	
	public void PlayExtraLife()
	{
		audio.PlayOneShot(extralife, hFxValue);
	}
	
	public void AddBall()
	{
		// Pickups made after the run has ended are not counted.
		if(fRestartGame == 0.0f){
			iBallCount++;
			audio.PlayOneShot(pickupball, hFxValue);
		}
	}
	
	public void AddShield()
	{
		if(Shield != null){
			Shield.renderer.enabled = true;
			// The shield lasts 30 s and keeps layers 0 and 8 apart until Update hides it.
			fPowerUpTimer = 30.0f;
			Physics2D.IgnoreLayerCollision(0, 8, true);
			audio.PlayOneShot(powerup, hFxValue);
		}
	}
	
	public void Shrink()
	{
		// 0.1125 is three quarters of the normal 0.15 scale; Update restores 0.15 when the 30 s
		// timer ends.
		transform.localScale = new Vector3(0.1125f,0.1125f,0.1125f);
		fPowerUpTimer = 30.0f;
		audio.PlayOneShot(powerup, hFxValue);
	}
	
	public void ExtraBalloons()
	{
		// Sets three balloons whatever the current count, along with the larger collider.
		iNoOfBalloons = 3;
		rend.sprite = sprites[iNoOfBalloons-1];
		
		if(balloonCollider != null){
			balloonCollider.radius = 4.5f;
		}
		
		audio.PlayOneShot(powerup, hFxValue);
	}
	
	void OnGUI(){
		GUIStyle style = new GUIStyle();
		style.font = fnt;
		
		style.fontSize = 20;
		style.fontStyle = FontStyle.Normal;
		if(!bFinish){
			style.normal.textColor = new Color(0.866f, 0.7215f, 0.0050f);
		}
		else{
			style.normal.textColor = new Color(0.866f, 0.7215f, 0.0050f);
		}
		style.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(Screen.width * 0.14f,10,200,30),  "Balls Collected : " + iBallCount, style);
		
		style.fontSize = 15;
		// The figure shown is the remaining distance plus 0.1, to two decimals; for example 16 -
		// 3.456 + 0.1 gives 12.644, shown as 12.64.
		GUI.Label(new Rect(Screen.width * 0.14f,30,200,30),  "Exit Distance : " + (fDistanceToFinish - fDistanceTravelled + 0.1f).ToString("F2") + " kms", style);
		
		style.fontSize = 20;
		if(ApplicationScript.iLivesLeft > 0 ){
			GUI.Label(new Rect(Screen.width * 0.68f,10,200,30),  "Lives Left : " + ApplicationScript.iLivesLeft, style);
		}
		else {
			GUI.Label(new Rect(Screen.width * 0.68f,10,200,30),  "Lives Left : 0", style);
			
			style.fontSize = 30;
			GUI.Label(new Rect(Screen.width * 0.4f,Screen.height * 0.5f,200,30),  "Game Over", style);
			
			// On the first frame with no lives left, the time is recorded, which starts Update's 8
			// s restart wait.
			if(fRestartGame == 0.0f){
				fRestartGame = Time.time;
			}
		}
		
		if(bFinish){
			style.fontSize = 40;
			style.normal.textColor = Color.blue;
			GUI.Label(new Rect(Screen.width * 0.4f,Screen.height * 0.5f,200,30),  "Well Done!!!", style);
			style.normal.textColor = Color.white;
			
			if(ApplicationScript.iDifLevel == 1){
				GUI.Label(new Rect(Screen.width * 0.2f,Screen.height * 0.5f + 40,200,30),  "Now Try with the difficulty on Medium", style);

			}
			else if(ApplicationScript.iDifLevel == 2){
				GUI.Label(new Rect(Screen.width * 0.2f,Screen.height * 0.5f + 40,200,30),  "Now Try with the difficulty on Hard", style);
			}
			else if(ApplicationScript.iDifLevel == 3){
				GUI.Label(new Rect(Screen.width * 0.3f,Screen.height * 0.5f + 40,200,30),  "A very impressive effort", style);
			}
		}
		
		if(fPowerUpTimer > 0.0f && iState == 0){
			if(transform.localScale.x < 0.15f){
				style.fontSize = 10;
			}
			else{
				style.fontSize = 15;
			}
			style.normal.textColor = Color.red;
			style.alignment = TextAnchor.MiddleCenter;	
			
			if(cam != null){
				Vector3 fromPos = cam.WorldToScreenPoint(flash[0].transform.position);
				// Screen y is flipped because GUI rectangles count from the top while
				// WorldToScreenPoint counts from the bottom.
				GUI.Label(new Rect(fromPos.x,Screen.height - fromPos.y,2.0f,2.0f),  ((int)fPowerUpTimer).ToString(), style);
			}
		}
	}
	
	void RestartGame(){
		if(ApplicationScript.bLoggedIn){
			// Score is the ball count plus ten times the distance, truncated; for example 12 balls
			// and 3.456 km give 12 + 34 = 46.
			long sData = iBallCount + (int)(10.0f*fDistanceTravelled);
			ApplicationScript.lScore = sData; 
			ApplicationScript.iBalls = iBallCount;
			if(ApplicationScript.GoogleGamesObj != null){
				ApplicationScript.GoogleGamesObj.SendMessage("UpdateScores");
			}
		}
		if(ApplicationScript.AdMobObj != null && ApplicationScript.bAdShown){
			ApplicationScript.AdMobObj.SendMessage("HideBanner");
		}
		
		// Restores the music level that Complete lowered, if it lowered it.
		if(iMusicLevel > 0){
			RPCMusicController.Instance.Volume = iMusicLevel;
		}
		
		Application.LoadLevel("BeginScene");
	}
	
	/// <summary>
	/// Marks a finish: bFinish stops the tilt force and shows the finish text, Update waits 90 s
	/// before restarting, and playing music is cut to an eighth by integer division (80 becomes 10)
	/// with the old level kept in iMusicLevel.
	/// </summary>
	void Complete(){
		fRestartGame = Time.time;
		bFinish = true;
		
		
		if(RPCMusicController.Instance.IsPlaying()){
			iMusicLevel = RPCMusicController.Instance.Volume;
			RPCMusicController.Instance.Volume = RPCMusicController.Instance.Volume / 8;
		}
	
		if(firework != null){
			firework.SetActive(true);
		}
		
	}
}
