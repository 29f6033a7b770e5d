using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MusicBox : MonoBehaviour {
	public enum PlayMode { Shuffle, Normal, Loop };
	
	/// <summary>
	/// sources[0] always holds the current track and sources[1] the other one; fadeTracks swaps
	/// them on every track change.
	/// </summary>
	protected AudioSource[] sources;
	
	[SerializeField]
	private string title;
	
	[SerializeField]
	private int volume = 100;      // 0 to 100
	
	[SerializeField]
	private int fade_time = 1;     // 0 to 10
	
	[SerializeField]
	private int total_time = 0;    // Length of current track
	
	[SerializeField]
	private int time = 0;			// Elapsed time, in seconds
	
	[SerializeField]
	private bool show_tracks = true;

	[SerializeField]
	private bool is_playing = false;
	
	[SerializeField]
	private List<AudioClip> tracks = (new List<AudioClip>() { new AudioClip() });
	
	private ArrayList random = new ArrayList();
	
	private bool is_fading = false;
	protected bool is_empty = true;
	
	private int rand_result = -1;
	private int rand_size = 1;
	private int index = -1;
	
	public PlayMode Mode;
	public bool Autorun = true;
	
	public Action OnTrackStart;
	public Action OnTrackToggle;

	protected virtual void Awake() {
		// Two sources are needed so the outgoing and incoming clips can overlap during a
		// crossfade.
		this.sources = new AudioSource[2] { gameObject.AddComponent<AudioSource>(),
				gameObject.AddComponent<AudioSource>() };
		
		sources[0].hideFlags = sources[1].hideFlags = HideFlags.HideInInspector;
	}
	
	// Use this for initialization
	protected virtual void Start () {
		if (Autorun) NextTrack();
	}
	
	private void Update() {
		if(!is_empty) {
			is_playing = sources[0].isPlaying;
			if (is_playing) {
                try
                {
                    // Whole seconds come from samples divided by sample rate, truncated; 441000
                    // samples at 44100 Hz gives 10.
                    time = sources[0].timeSamples / sources[0].clip.frequency;
                }
                catch {
                    time = 0;
                }
			}
			
			// The switch starts fade_time seconds before the end so the crossfade ends with the
			// clip; a 180 s track with fade 1 switches at 179. No new switch is asked for while a
			// fade runs, or the requests pile up behind it.
			if (!is_fading && time >= total_time - fade_time) {
				if (Mode == PlayMode.Loop) {
					// Loop mode restarts the same index, with a crossfade.
					Track = index;
				}
				else {
					NextTrack();
				}
			}
		}
	}
	
	public void NextTrack() {
		switch (Mode) {
		case PlayMode.Shuffle:
			Track = RandDeck;
			break;
		
		default:
			// index starts at -1, so the first call plays track 0; past the last track it wraps to
			// 0.
			index++;
			if (index >= tracks.Count){
				index = 0;
			}
			Track = index;
			break;
		}
	}
	
	/// <summary>
	/// Toggle play/pause state of the MusicBox.
	/// Fires the OnTrackToggle event.
	/// </summary>
	/// <returns>True if and only if the tracks are playing.</returns>
	public bool Toggle() {
		if (is_playing) {
			sources[0].Pause();
			if (is_fading){
				sources[1].Pause();
			}
		}
		else {
			sources[0].Play();
			if (is_fading){
				sources[1].Play();
			}
		}
		
		is_playing = !is_playing;
		if (OnTrackToggle != null) {
			OnTrackToggle();
		}
		
		return is_playing;
	}
	
	/// <summary>
	/// Get current track index OR set the current track to be played.
	/// 
	/// Setting the property will fade out the currently playing track
	/// and will fade in the set track over the time specified by the
	/// Crossfade property.
	/// </summary>
	public int Track {
		get {
			return index;
		}
		set {
			try {
				sources[1].clip = tracks[value];
			}
			catch {
				// An out-of-range index throws here and leaves current playback untouched.
				return;
			}
			// The new index only takes effect once any running fade has finished.
			StartCoroutine(waitForFadeEnd(value));
		}
	}
	
	/// <summary>
	/// Get current Tracklist OR set the Tracklist.
	/// 
	/// Tracklist is a List of AudioClips. Setting this property
	/// will assume all AudioClips reference their own unique file.
	/// </summary>
	public List<AudioClip> Tracklist {
		get {
			return tracks;
		}
		set {
			// A null or empty list is ignored. Resetting index makes Normal mode restart at track
			// 0.
			if (value != null && value.Count > 0) {
				index = -1;
				tracks = value;
			}
		}
	}
	
	/// <summary>
	/// Get current volume OR set/override volume.
	/// 
	/// Applies to all currently playing tracks.
	/// </summary>
	public int Volume {
		get {
			return volume;
		}
		set {
			volume = value;
			// During a fade, fadeTracks ramps the volumes. The stored value is applied when the
			// fade ends.
			if (!is_fading) {
                try
                {
                    // 0–100 maps to 0.0–1.0, so 75 becomes 0.75.
                    sources[0].volume = sources[1].volume = (float)(volume / 100.0);
                }
                catch { }
			}
		}
	}
	
	/// <summary>
	/// Get current crossfade OR the crossfade time.
	/// </summary>
	public int Crossfade {
		get {
			return fade_time;
		}
		set {
			if (value < 0) {
				value = 0;
			}
			else if (value > 10) {
				value = 10;
			}
			fade_time = value;
		}
	}
	
	/// <summary>
	/// Get playback state.
	/// </summary>
	public bool isPlaying {
		get {
			return is_playing;
		}
	}
	
	/// <summary>
	/// Get track Title.
	/// </summary>
	public string Title {
		get {
			return title;
		}
	}
	
	/// <summary>
	/// Get Current track time, in seconds.
	/// </summary>
	public int TrackTime {
		get {
			 return time;
		}
	}
	
	/// <summary>
	/// Get Current track duration, in seconds.
	/// </summary>
	public int TrackTotal {
		get {
			return total_time;
		}
	}
	
	private IEnumerator waitForFadeEnd(int track) {
		// Waiting here stops two fades from swapping the sources at the same time.
		while (is_fading) {	// To prevent audio glitching
			yield return 0;
		}
		
		index = track;
		StartCoroutine(fadeTracks());
	}
	
	private IEnumerator fadeTracks() {
		is_fading = true;
		
		// Swap sources
		AudioSource source = sources[0];
		// After the swap, sources[0] is the incoming source that runTrack loads and plays, and
		// sources[1] fades out.
		sources[0] = sources[1];
		sources[1] = source;
		
		// Set crossfade rates
		int fade_steps = 20;
		// With fade_time 1 each of the 20 steps waits 0.05 s. At volume 100 each step moves 0.05,
		// reaching 1.0.
		float wait_time = (float)fade_time / (float)fade_steps;
		float volume_step = (float)(volume / (fade_steps * 100.0));
		
		// Set track information (Uses sources[0])
		sources[0].volume = 0.0f;
		runTrack();
		
		// Crossfade
		for (int i = 0; i < fade_steps; ++i) {
			yield return new WaitForSeconds(wait_time);
			
			sources[0].volume += volume_step;
			sources[1].volume -= volume_step;
		}
		
		// End crossfade
		sources[1].Stop();
		is_fading = false;
		// This sets both sources to the exact stored volume, clearing stepping drift and any
		// change made during the fade.
		Volume = volume;
	}
	
	private void runTrack() {
		time = 0;
		try {
			sources[0].clip = tracks[index];
			total_time = (int)(sources[0].clip.length);
			title = sources[0].clip.name;
		}
		catch {
			// A failed load marks the box empty, so Update stops polling it.
			is_empty = true;
			total_time = 0;
			title = string.Empty;
			return;
		}
		
		is_empty = false;
		
		sources[0].Play();
		
		if (OnTrackStart != null) {
			OnTrackStart();
		}
	}
	
	/// <summary>
	/// If set, rebuilds the random pool with the given
	/// number of tracks.
	/// 
	/// Otherwise, draws the next track from the random pool,
	/// never repeating the previously drawn track.
	/// </summary>
	private int RandDeck {
		set {
			random.Clear();
			rand_size = value;
			
			for (int i = 0; i < rand_size; ++i) {
				random.Add(i);
			}
		}
		
		get {
			int next_track = 0;
			int max_size = tracks.Count;
			
			// The deck is rebuilt whenever the track count changes.
			if (max_size != rand_size) {
				RandDeck = max_size;
			}
			
			// With one track this always returns 0.
			if (rand_size > 1) {
				if (random.Count < 1) {
					// Refill random deck
					RandDeck = rand_size;
				}
				
				int rand_index;
				// Tracks are drawn without replacement until the deck is empty. Rejecting the last
				// draw stops a refill from repeating it.
				do {
					rand_index = UnityEngine.Random.Range(0, random.Count);
					next_track = (int)random[rand_index];
				}
				while (rand_result == next_track);
				
				random.RemoveAt(rand_index);
			}
			
			rand_result = next_track;
			return next_track;
		}
	}
}
