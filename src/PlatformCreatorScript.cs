using UnityEngine;

/// <summary>
/// Makes what scrolls down at the player (platforms, tacks, balls and the chosen character's
/// power-up), removes what PlatformScript, TackScript, BallScript and PowerUpScript hand back, and
/// ends the run at the exit distance.
/// </summary>
public class PlatformCreatorScript : MonoBehaviour {
	public GameObject platform;
	public GameObject tack;
	public GameObject ball;
	
	public GameObject balloonspowerup;
	public GameObject shieldpowerup;
	public GameObject shrinkpowerup;
	
	public GameObject player;
	public GameObject[] parallax;
	
	public float fSpawnTime = 2.0f;
	public float fPowerUpTime = 15.0f;
	public float fXRange = 5.0f;
	public float fYStart = 6.0f;
	
	private float fNextSpawn;
	private float fNextPowerUp;
	private GameObject powerup;
	private PlayerScript playerscr;
	private bool bFinished;
	
	// Use this for initialization
	void Start () {
		fNextSpawn = Time.time + fSpawnTime;
		fNextPowerUp = Time.time + fPowerUpTime;
		bFinished = false;
		playerscr = player.GetComponent<PlayerScript>();
		
		// Each bought cat's special ability, as the store describes it; Hermies has none.
		if (playerscr.iCharacter == 2) {
			powerup = balloonspowerup;
		}
		else if (playerscr.iCharacter == 3) {
			powerup = shieldpowerup;
		}
		else if (playerscr.iCharacter == 4) {
			powerup = shrinkpowerup;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (bFinished)
			return;
		
		if (playerscr.fDistanceTravelled >= playerscr.fDistanceToFinish) {
			// The finish: power-ups remove themselves, the player celebrates and the background stops.
			bFinished = true;
			ApplicationScript.bLevelComplete = true;
			player.SendMessage("Complete");
			foreach (GameObject go in parallax) {
				go.SendMessage("Stop");
			}
			return;
		}
		
		if (Time.time >= fNextSpawn) {
			fNextSpawn = Time.time + fSpawnTime;
			int iWhich = Random.Range(0, 3);
			Spawn(iWhich == 0 ? platform : (iWhich == 1 ? tack : ball));
		}
		
		if (powerup != null && Time.time >= fNextPowerUp) {
			fNextPowerUp = Time.time + fPowerUpTime;
			Spawn(powerup);
		}
	}
	
	void Spawn(GameObject prefab) {
		// Above the screen at a random x within the play field.
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.position = new Vector3(Random.Range(-fXRange, fXRange), fYStart, 0.0f);
	}
	
	void DestroyObject(GameObject go) {
		Destroy(go);
	}
	
	void DestroyTackObject(GameObject go) {
		Destroy(go);
	}
}
