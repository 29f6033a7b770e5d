using UnityEngine;

/// <summary>
/// The game's music: a MusicBox kept across scene loads. BeginScene holds a copy and loads again and
/// again, so only the first instance stays and any later copy destroys itself.
/// </summary>
public class RPCMusicController : MusicBox {
	public static RPCMusicController Instance;
	
	protected override void Awake () {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start () {
		// The saved music level (0 to 1) as the box's 0 to 100.
		Volume = (int)(GameSettings.GetMusicVolume() * 100 + 0.5f);
		base.Start();
	}
	
	public bool IsPlaying () {
		return isPlaying;
	}
}
