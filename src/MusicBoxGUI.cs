using UnityEngine;
using System.Linq;                  // To simplify resource loading; not required

using System.Collections.Generic;   // Required to build a new tracklist

public class MusicBoxGUI : MonoBehaviour {
	private List<AudioClip> tracks;
	private MusicBox musicbox;
	
	// GUI variables
	private string title;
	private int duration;
	private string toggle_label = "Pause";
	
	// OnTrackStart is an Action (It has no return value)
	private void OnTrackStart() {
		toggle_label = "Pause";
		title = musicbox.Title;
	}
	
	// OnTrackToggle is an Action (It has no return value)
	private void OnTrackToggle() {
		if (musicbox.isPlaying) {
			toggle_label = "Pause";
		}
		else {
			toggle_label = "Play";
		}
	}
	
	// Use this for initialization
	void Start () {
		// MusicBox must be on the same GameObject.
		musicbox = (MusicBox)gameObject.GetComponent("MusicBox");
		// Plain assignment replaces any handlers set before.
		musicbox.OnTrackStart = this.OnTrackStart;
		musicbox.OnTrackToggle = this.OnTrackToggle;
		
		// Everything under Resources/Music is cast, so any asset that is not an AudioClip throws
		// here.
		tracks = Resources.LoadAll("Music").Cast<AudioClip>().ToList();
		
		// This can be done at any time.
		// An empty track list is ignored by the Tracklist property.
		musicbox.Tracklist = tracks;
		musicbox.NextTrack();
	}
	
	void OnGUI () {
		int vol = musicbox.Volume;
		
		int elapsed = musicbox.TrackTime;
		// 125 seconds shows as "02:05".
		string elapsedString = zeroPad(elapsed / 60) + ":" + zeroPad(elapsed % 60);

		GUI.Box(new Rect(10.0f, 10.0f, 270.0f, 70.0f), string.Empty);
		GUI.TextField(new Rect(210.0f, 50.0f, 40.0f, 21.0f), elapsedString);
		GUI.TextField(new Rect(20.0f, 20.0f, 230.0f, 21.0f), title);
		// Top is 100 and bottom 0, so dragging up raises volume.
		vol = (int)GUI.VerticalSlider( new Rect( 260.0f, 20.0f, 10.0f, 51.0f), vol, 100.0f, 0.0f );
				
		if (GUI.Button(new Rect(20.0f, 50.0f, 85.0f, 21.0f), "Next")){
			musicbox.NextTrack();
		}
		if (GUI.Button(new Rect(115.0f, 50.0f, 85.0f, 21.0f), toggle_label)) {
			musicbox.Toggle();
		}
		
		// The slider value is only written back when a control changed this frame.
		if (GUI.changed) {
			musicbox.Volume = vol;
		}
	}
	
	private string zeroPad(int value) {
		if (value < 10.0f){
			return '0' + value.ToString();
		}
		return value.ToString();
	}
}
