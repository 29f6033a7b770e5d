/*
 * Unit tests for parts of the game that are built by hand rather than through the menu. They cover
 * the GameSettings store and the PlayerPrefs keys it seeds, saves and loads, volume and screen
 * scaling, GUITexture rescaling, the camera aspect, RSA key parsing, and the MusicBox player's
 * modes, panel and crossfade. Most tests begin with Run.Fresh. MusicBox tests load its scene and
 * then advance frames with Host.Frames, hooking OnTrackStart to see each track as it starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Headless;
using UnityEngine;
using Xunit;

public class PartsTests
{
	// openssl genrsa 512 | openssl rsa -pubout -outform DER | base64 -w0; the modulus as `openssl rsa -pubin -text -noout` printed it.
	const string PublicKey = "MFwwDQYJKoZIhvcNAQEBBQADSwAwSAJBALmVVmL5eV77aRAdcJArc/+cb58avqPhpWpRCJiU4gmF17ZZLus7cTwbaQfEjOMw0rfsiHRFhYB36Vx1qb5dPMcCAwEAAQ==";
	const string Modulus = "00b9955662f9795efb69101d70902b73ff9c6f9f1abea3e1a56a51089894e20985d7b6592eeb3b713c1b6907c48ce330d2b7ec887445858077e95c75a9be5d3cc7";

	// Awake queues a second GameSettings for destruction at the frame's end: no frames run with these.
	static GameSettings Store()
	{
		GameObject go = new GameObject("GameSettings");
		go.AddComponent<GameOptions>();
		go.AddComponent<GameTheme>();
		go.AddComponent<GameScene>();
		return go.AddComponent<GameSettings>();
	}

	[Fact]
	public void FirstRunSeedsEveryRecordOnceAndALaterRunLoadsTheOptions()
	{
		// FirstLoadCheck on an empty store seeds a record for every theme, robot and difficulty.
		Run.Fresh();
		Store().FirstLoadCheck();
		int themes = 0, scenes = 0;
		foreach (string theme in Enum.GetNames(typeof(GameSettings.ThemeId)))
			foreach (string robot in Enum.GetNames(typeof(GameSettings.RobotId)))
				foreach (string diff in Enum.GetNames(typeof(GameSettings.DifficultyId)))
				{
					string key = "_" + robot + "_" + diff;
					if (PlayerPrefs.HasKey(theme + "_Score" + key))
						themes++;
					for (int n = 0; n <= 11; n++)
						if (PlayerPrefs.HasKey(theme + "_Scene_" + n + "_starsObtained" + key))
							scenes++;
				}
		// 480 scene records over 48 combinations gives 10 scenes each, the same count stored as
		// NumberOfScenes.
		Assert.Equal(48, themes);
		Assert.Equal(480, scenes);
		Assert.Equal("FALSE", PlayerPrefs.GetString("AppFirstRun"));
		Assert.Equal("TRUE", PlayerPrefs.GetString("CabbageCapers_Enabled_PC3SteamPunkRobot_Hard"));
		Assert.Equal("FALSE", PlayerPrefs.GetString("WinterWorries_Enabled_PC3SteamPunkRobot_Hard"));
		Assert.Equal("TRUE", PlayerPrefs.GetString("WinterWorries_Scene_3_Enabled_PC3SteamPunkRobot_Hard"));
		Assert.Equal("FALSE", PlayerPrefs.GetString("WinterWorries_Scene_4_Enabled_PC3SteamPunkRobot_Hard"));
		Assert.Equal(10, PlayerPrefs.GetInt("HotHotDesert_NumberOfScenes_PC4FuturisticRobot_Easy"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("GameOptions_MusicVolumeLevel"));
		Assert.Equal("TRUE", PlayerPrefs.GetString("GameOptions_MusicEnable"));

		// These values are changed before a second run, which must load them rather than seed over
		// them, because AppFirstRun is already FALSE.
		PlayerPrefs.SetInt("PirateCove_Score_PC2FemaleRobot_Hard", 777);
		PlayerPrefs.SetFloat("GameOptions_MusicVolumeLevel", 0.25f);
		PlayerPrefs.SetString("GameOptions_MusicEnable", "FALSE");
		GameSettings later = Store();
		later.FirstLoadCheck();
		GameOptions options = later.GetComponent<GameOptions>();
		Assert.Equal(0.25f, options.MusicVolumeLevel);
		Assert.False(options.MusicEnable);
		Assert.Equal(777, PlayerPrefs.GetInt("PirateCove_Score_PC2FemaleRobot_Hard"));
	}

	[Fact]
	public void OptionsThemeAndSceneRoundTripThroughTheirKeys()
	{
		Run.Fresh();
		GameSettings saver = Store();
		GameOptions o = saver.GetComponent<GameOptions>();
		o.MusicVolumeLevel = 0.3f; o.AudioFxVolumeLevel = 0.7f; o.MusicEnable = false; o.SoundFxEnable = false;
		o.DesignLayout = 3; o.IsRightHanded = false; o.DoFlyThrough = false; o.DisplayMiniMap = false;
		o.CurrentlySelectedRobot = GameSettings.RobotId.PC3SteamPunkRobot; o.GameDifficulty = GameSettings.DifficultyId.Hard;
		saver.SaveGameOptions();
		GameTheme t = saver.GetComponent<GameTheme>();
		t.Completed = true; t.Enabled = true; t.Score = 1234; t.Stars = 7; t.ThemeDifficulty = 2; t.numberOfScenes = 3; t.Name = "PirateCove";
		saver.SaveGameTheme("PirateCove", "PC2FemaleRobot", "Hard");
		GameScene s = saver.GetComponent<GameScene>();
		s.SceneDifficulty = 1; s.Name = "PirateCove_Scene_4"; s.Completed = true; s.Stars = 2; s.Score = 900; s.Enabled = false;
		saver.SaveGameScene("PirateCove_Scene_4", "PC2FemaleRobot", "Hard");

		Assert.Equal("FALSE", PlayerPrefs.GetString("GameOptions_IsRightHanded"));
		Assert.Equal(2, PlayerPrefs.GetInt("GameOptions_CurrentRobot"));
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("GameOptions_AudioFxVolumeLevel"));
		Assert.Equal("TRUE", PlayerPrefs.GetString("PirateCove_Completed_PC2FemaleRobot_Hard"));
		Assert.Equal(1234, PlayerPrefs.GetInt("PirateCove_Score_PC2FemaleRobot_Hard"));
		// The stored count is 10 although the field was set to 3; loading gives 10 back.
		Assert.Equal(10, PlayerPrefs.GetInt("PirateCove_NumberOfScenes_PC2FemaleRobot_Hard"));
		Assert.Equal(2, PlayerPrefs.GetInt("PirateCove_Scene_4_starsObtained_PC2FemaleRobot_Hard"));
		Assert.Equal("FALSE", PlayerPrefs.GetString("PirateCove_Scene_4_Enabled_PC2FemaleRobot_Hard"));

		GameSettings loader = Store();
		loader.LoadGameOptions();
		GameOptions lo = loader.GetComponent<GameOptions>();
		Assert.Equal(new object[] { 0.3f, 0.7f, false, false, 3, false, false, false, GameSettings.RobotId.PC3SteamPunkRobot, GameSettings.DifficultyId.Hard },
			new object[] { lo.MusicVolumeLevel, lo.AudioFxVolumeLevel, lo.MusicEnable, lo.SoundFxEnable, lo.DesignLayout, lo.IsRightHanded, lo.DoFlyThrough, lo.DisplayMiniMap, lo.CurrentlySelectedRobot, lo.GameDifficulty });
		loader.LoadGameTheme("PirateCove", "PC2FemaleRobot", "Hard");
		GameTheme lt = loader.GetComponent<GameTheme>();
		Assert.Equal(new object[] { true, true, 1234, 7, 2, 10, "PirateCove" },
			new object[] { lt.Completed, lt.Enabled, lt.Score, lt.Stars, lt.ThemeDifficulty, lt.numberOfScenes, lt.Name });
		// Nothing was saved for Easy, so its score loads as 0.
		loader.LoadGameTheme("PirateCove", "PC2FemaleRobot", "Easy");
		Assert.Equal(0, lt.Score);
		loader.LoadGameScene("PirateCove_Scene_4", "PC2FemaleRobot", "Hard");
		GameScene ls = loader.GetComponent<GameScene>();
		Assert.Equal(new object[] { 1, "PirateCove_Scene_4", true, 2, 900, false },
			new object[] { ls.SceneDifficulty, ls.Name, ls.Completed, ls.Stars, ls.Score, ls.Enabled });
	}

	[Fact]
	public void VolumesAndScalingComeFromPrefsAndTheScreen()
	{
		Run.Fresh();
		// With no MU or FX keys both volumes are 0.5.
		Assert.Equal(0.5f, GameSettings.GetMusicVolume());
		Assert.Equal(0.5f, GameSettings.GetSoundFxVolume());
		// The keys hold percentages: 30 gives 0.3 and 80 gives 0.8.
		PlayerPrefs.SetInt("MU", 30);
		PlayerPrefs.SetInt("FX", 80);
		Assert.Equal(0.3f, GameSettings.GetMusicVolume(), 5);
		Assert.Equal(0.8f, GameSettings.GetSoundFxVolume(), 5);
		GameSettings.SetMusicVolume(0.25f);
		GameSettings.SetSoundFxVolume(0.7f);
		Assert.Equal(0.25f, GameSettings.GetMusicVolume(), 5);
		Assert.Equal(0.7f, GameSettings.GetSoundFxVolume(), 5);

		// With the stub screen at 1280 by 800, both axis ratios are 0.5, and the overall ratio is
		// 1280 / 800 = 1.6.
		Assert.Equal(0.5f, GameSettings.GetXScalingRatio());
		Assert.Equal(0.5f, GameSettings.GetYScalingRatio());
		Assert.Equal(1.6f, GameSettings.GetScalingRatio());
		Rect r = GameSettings.ScaleTheRect(100f, 200f, 400f, 300f);
		// Each value is halved: 100, 200, 400, 300 become 50, 100, 200, 150.
		Assert.Equal(new[] { 50f, 100f, 200f, 150f }, new[] { r.x, r.y, r.width, r.height });
	}

	[Fact]
	public void FlyThroughOffNeedsTheEnabledSettingsListening()
	{
		Run.Fresh();
		GameSettings store = Store();
		GameSettings.DoingFlyThrough = false;
		Assert.False(GameSettings.DoingFlyThrough);
		store.enabled = false;
		// Turning fly-through off goes out as a broadcast that needs an enabled GameSettings to
		// receive it; once the store is disabled it throws.
		Assert.Throws<BroadcastException>(() => GameSettings.DoingFlyThrough = false);
		// Turning it on needs no receiver.
		GameSettings.DoingFlyThrough = true;
		Assert.True(GameSettings.DoingFlyThrough);
	}

	[Fact]
	public void GuiTexturesAreRescaledFromTheNativeScreen()
	{
		Run.Fresh();
		GUITexture a = new GameObject("A").AddComponent<GUITexture>();
		GUITexture b = new GameObject("B").AddComponent<GUITexture>();
		a.pixelInset = new Rect(100f, 200f, 10f, 10f);
		b.pixelInset = new Rect(-40f, 60f, 10f, 10f);
		GUITextureScaling scaling = new GameObject("Scaling").AddComponent<GUITextureScaling>();
		scaling.guiTextures = new[] { a, b };
		scaling.itemWidth = 300f;
		scaling.itemHeight = 120f;
		Host.Frames(1);
		// The positions are halved (100, 200 to 50, 100, and -40 to -20 for b), and the sizes come
		// from itemWidth 300 and itemHeight 120 halved to 150 by 60. The insets' own 10 by 10
		// sizes play no part.
		Assert.Equal(new[] { 50f, 100f, 150f, 60f }, new[] { a.pixelInset.x, a.pixelInset.y, a.pixelInset.width, a.pixelInset.height });
		Assert.Equal(new[] { -20f, 30f, 150f, 60f }, new[] { b.pixelInset.x, b.pixelInset.y, b.pixelInset.width, b.pixelInset.height });
	}

	[Fact]
	public void CameraScriptFixesTheAspect()
	{
		Run.Fresh();
		GameObject cam = new GameObject("Camera");
		cam.AddComponent<Camera>().aspect = 1f;
		cam.AddComponent<CameraScript>();
		// Adding the script sets the aspect at once, with no frame run, to the stub screen's 1280
		// / 800 = 1.6.
		Assert.Equal(1.6f, cam.GetComponent<Camera>().aspect);
	}

	[Fact]
	public void RsaParsesModulusAndExponentOfADerPublicKey()
	{
		byte[] modulus = null, exponent = null;
		RSA.SimpleParseASN1(PublicKey, ref modulus, ref exponent);
		// The hex text is turned into bytes two digits at a time, and the parsed modulus must
		// match it byte for byte.
		Assert.Equal(Enumerable.Range(0, Modulus.Length / 2).Select(i => Convert.ToByte(Modulus.Substring(i * 2, 2), 16)).ToArray(), modulus);
		Assert.Equal(new byte[] { 1, 0, 1 }, exponent);
	}

	/// <summary>
	/// One frame after the mode is set, the box has begun playing in that mode.
	/// </summary>
	static MusicBox Box(MusicBox.PlayMode mode)
	{
		Run.Fresh();
		Host.LoadScene("MusicBox");
		MusicBox box = Run.Find<MusicBox>();
		box.Mode = mode;
		Host.Frames(1);
		return box;
	}

	/// <summary>
	/// Panel controls are told apart by their x position: the title field at 20, the time field at
	/// 210, and the play/pause button at 115.
	/// </summary>
	static GuiRecord Field(float x) { return Host.LastGui.First(r => r.Kind == "TextField" && r.Rect.x == x); }
	static string Toggle() { return Host.LastGui.First(r => r.Kind == "Button" && r.Rect.x == 115f).Text; }

	// Titles of the tracks started in the next frames (the panel's own handler still runs).
	static List<string> Starts(MusicBox box, int frames)
	{
		List<string> titles = new List<string>();
		// The panel's handler is kept and called first, so the displayed title stays current while
		// starts are recorded.
		Action panel = box.OnTrackStart;
		box.OnTrackStart = () => { panel(); titles.Add(box.Title); };
		Host.Frames(frames);
		return titles;
	}

	[Fact]
	public void PanelShowsTitleAndTimeAndItsControlsWork()
	{
		MusicBox box = Box(MusicBox.PlayMode.Normal);
		// Frames run until a full second of the track has played, with at most 400 tries, so the
		// time field reads 00:01.
		for (int i = 0; i < 400 && box.TrackTime < 1; i++)
			Host.Frames(1);
		Assert.Equal(box.Title, Field(20f).Text);
		Assert.StartsWith("track", box.Title);
		Assert.Equal("00:01", Field(210f).Text);

		// A pause holds: no track change queued behind a fade starts the music again.
		Host.Click(150f, 60f);
		Host.Frames(300);
		Assert.False(box.isPlaying);
		Assert.Equal("Play", Toggle());
		Host.Click(150f, 60f);
		Host.Frames(1);
		Assert.True(box.isPlaying);
		Assert.Equal("Pause", Toggle());

		int track = box.Track;
		Host.Click(60f, 60f);
		// With two tracks, the next index wraps: 1 goes to 0.
		Assert.Equal((track + 1) % 2, box.Track);

		// A click near the top of the volume slider sets it close to 100, and one near the bottom
		// close to 0.
		Host.Click(265f, 22f);
		Assert.InRange(box.Volume, 90, 100);
		Host.Click(265f, 69f);
		Assert.InRange(box.Volume, 0, 10);
	}

	[Fact]
	public void NormalGoesInOrderShuffleNeverRepeatsLoopRepeats()
	{
		List<string> normal = Starts(Box(MusicBox.PlayMode.Normal), 800);
		Assert.True(normal.Count >= 5);
		// Normal order alternates, starting with the first track: track1, track2, track1, and so
		// on.
		Assert.Equal(normal.Select((t, i) => i % 2 == 0 ? "track1" : "track2").ToArray(), normal.ToArray());

		List<string> shuffle = Starts(Box(MusicBox.PlayMode.Shuffle), 800);
		Assert.True(shuffle.Count >= 5);
		Assert.Subset(new HashSet<string> { "track1", "track2" }, new HashSet<string>(shuffle));
		// Shuffle uses both tracks, but no start repeats the one before it.
		Assert.DoesNotContain(true, shuffle.Zip(shuffle.Skip(1), (a, b) => a == b));

		List<string> loop = Starts(Box(MusicBox.PlayMode.Loop), 800);
		Assert.True(loop.Count >= 3);
		Assert.All(loop, t => Assert.Equal("track1", t));
	}

	[Fact]
	public void CrossfadeKeepsPlayingSetsTheTrackAsItStartsAndIsClamped()
	{
		MusicBox box = Box(MusicBox.PlayMode.Shuffle);
		AudioSource[] sources = box.gameObject.GetComponentsInChildren<AudioSource>();
		// Run with no frames, this only installs the recording hook.
		List<string> starts = Starts(box, 0);
		List<int> tracks = new List<int>();
		// Added after the hook, this records the index at each start, so the titles and indexes
		// must name the same tracks.
		box.OnTrackStart += () => tracks.Add(box.Track);
		for (int i = 0; i < 400 && starts.Count < 2; i++)
			Host.Frames(1);
		Assert.Equal(2, starts.Count);
		Assert.Equal(starts.ToArray(), tracks.Select(t => "track" + (t + 1)).ToArray());

		// One second of fade: both tracks sound and the box stays playing.
		for (int i = 0; i < 45; i++)
		{
			Host.Frames(1);
			Assert.True(box.isPlaying);
			Assert.True(sources.All(s => s.isPlaying));
		}
		// A change asked for during a fade waits for it to end, keeping the index till then.
		int track = box.Track;
		// The change is deferred, not dropped, so the index must not move yet.
		box.NextTrack();
		Assert.Equal(track, box.Track);

		// Crossfade is clamped to the range 0 to 10.
		box.Crossfade = -3;
		Assert.Equal(0, box.Crossfade);
		box.Crossfade = 25;
		Assert.Equal(10, box.Crossfade);
		int seen = starts.Count;
		for (int i = 0; i < 400 && starts.Count == seen; i++)
			Host.Frames(1);
		// With about 45 frames to a second, 55 frames are about 1.2 s into a 10 s fade, so the
		// incoming track should be near 0.12 volume.
		Host.Frames(55);
		AudioSource incoming = sources.First(s => s.clip.name == box.Title && s.isPlaying);
		Assert.InRange(incoming.volume, 0.05f, 0.2f);
	}
}
