// The start: does the engine's part for the game's scripts. It builds the game's scenes in code,
// from the project's own components with the values the engine's inspector would hold, loads
// BeginScene and reads commands from standard input. Art is blank.
using System;
using System.Linq;
using Headless;
using UnityEngine;

/// <summary>
/// Builds the game's scenes in code: each scene method creates that scene's objects and sets on its
/// components the values the scene would otherwise carry, and Register hands each method to Host
/// under the scene's name.
/// </summary>
public static class GameScenes
{
	public static void Register()
	{
		Host.RegisterScene("BeginScene", BeginScene);
		// The settings, character and error screens need only the tagged camera and one GUI
		// script, whose texture and font fields Fill sets.
		Host.RegisterScene("GameSettings", () => MainCamera().AddComponent<SettingsScript>().Fill());
		Host.RegisterScene("GameCharacterScene", () => MainCamera().AddComponent<ChangeCharacterScript>().Fill());
		Host.RegisterScene("StoreScene", StoreScene);
		// HighScoreScene is the bare camera and nothing else.
		Host.RegisterScene("HighScoreScene", () => MainCamera());
		Host.RegisterScene("ErrorScene", () => MainCamera().AddComponent<ErrorGUIScript>().Fill());
		Host.RegisterScene("GameScene", GameScene);
		Host.RegisterScene("MusicBox", MusicBoxScene);
	}

	/// <summary>
	/// A 1x1 texture that carries only a name, so a GUI record can show which image a control drew.
	/// </summary>
	static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	static Sprite Sprite(string name)
	{
		Sprite s = new Sprite();
		s.name = name;
		return s;
	}

	/// <summary>Gives each texture and font field of a script a blank one named after the field.</summary>
	static T Fill<T>(this T script) where T : Component
	{
		// GetFields with no flags lists only public fields, inherited ones included, so private
		// fields stay unset. For ErrorGUIScript, background and exitbuttontexture get blank
		// textures named after themselves and fnt gets a blank font.
		foreach (var f in typeof(T).GetFields())
		{
			if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D))
				f.SetValue(script, Tex(f.Name));
			else if (f.FieldType == typeof(Font))
				f.SetValue(script, new Font());
		}
		return script;
	}

	static GameObject MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		// Camera.main matches this tag on an enabled camera, so scripts that look up the main
		// camera find this one.
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		go.AddComponent<CameraScript>();
		return go;
	}

	static void BeginScene()
	{
		GameObject cam = MainCamera();
		BeginScript begin = cam.AddComponent<BeginScript>();
		cam.AddComponent<BeginGUIScript>().Fill();
		cam.AddComponent<InitPlayerScript>();

		GameObject games = new GameObject("GoogleGames");
		games.AddComponent<HighScoreScript>().Fill();
		games.AddComponent<HighScoreGUIScript>().Fill();
		begin.GoogleGames = Host.Prefab(games);

		GameObject music = new GameObject("Music");
		// The tracklist is every asset found under Music in Resources, and Cast throws if one of
		// them is not an AudioClip. RPCMusicController keeps only its first instance, so a later
		// copy of BeginScene drops its own list along with its object.
		music.AddComponent<RPCMusicController>().Tracklist = Resources.LoadAll("Music").Cast<AudioClip>().ToList();
	}

	static void StoreScene()
	{
		GameObject cam = MainCamera();
		cam.AddComponent<RPCStore>();
		cam.AddComponent<StoreSettings>();
		new GameObject("Store Window").AddComponent<RPCStoreWindow>();
	}

	static GameObject Piece(string name, Vector3 position, int layer, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.localPosition = position;
		go.layer = layer;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	/// <summary>
	/// Builds the play field: the balloon player with its shield, a background in two scrolling
	/// parts, and the creator that spawns platforms, tacks, balls and power-ups from prefabs.
	/// </summary>
	static void GameScene()
	{
		MainCamera();

		// The name balloon matters, because BallScript hands a ball to a collider only when that
		// collider's name contains balloon.
		GameObject player = Piece("balloon", Vector3.zero, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(SpriteRenderer));
		player.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
		player.rigidbody2D.gravityScale = 0f;
		player.GetComponent<CircleCollider2D>().radius = 3.5f;
		Child(player, "kitty");
		GameObject shield = Child(player, "Shield");
		shield.renderer.enabled = false;
		PlayerScript ps = player.AddComponent<PlayerScript>();
		// Five sprites, balloon1 to balloon5, since Range(1, 5) counts five values starting at 1.
		ps.sprites = Enumerable.Range(1, 5).Select(i => Sprite("balloon" + i)).ToArray();
		ps.charsprites = new[] { "Hermies", "Persia", "Shakia", "Samsa" }.Select(Sprite).ToArray();
		ps.Shield = shield;
		// One shared clip serves all five sounds.
		ps.pop = ps.byebye = ps.powerup = ps.pickupball = ps.extralife = new AudioClip();
		ps.fnt = new Font();
		// AdBanner's Start keeps this object across scene loads and sets
		// ApplicationScript.bAdShown.
		ps.googleads = Host.Prefab(Piece("AdMob", Vector3.zero, 0, typeof(AdBanner)));
		ps.firework = new GameObject("Firework");
		// The firework starts inactive and shows nothing until something activates it.
		ps.firework.SetActive(false);

		GameObject background = Piece("Background", Vector3.zero, 0, typeof(Renderer));
		background.AddComponent<ParallaxMat>().scrollspeed = 0.1f;
		GameObject pieces = new GameObject("BackgroundPieces");
		ParallaxSpriteScript pss = pieces.AddComponent<ParallaxSpriteScript>();
		pss.scrollspeed = 1f;
		pss.Group = Enumerable.Range(0, 3).Select(i => Child(pieces, "Piece" + i)).ToArray();
		// The pieces are stacked 10 apart at z 1: Piece0 at y 20, Piece1 at y 10 and Piece2 at y
		// 0.
		for (int i = 0; i < 3; i++)
			pss.Group[i].transform.localPosition = new Vector3(0f, (2 - i) * 10f, 1f);
		GameObject objs = Piece("BackgroundObject", new Vector3(0f, 8f, 1f), 0, typeof(SpriteRenderer));
		ParallaxObjs po = objs.AddComponent<ParallaxObjs>();
		po.scrollspeed = 1f;
		po.ufo = Sprite("ufo"); po.crown = Sprite("crown"); po.sword = Sprite("sword"); po.bomb = Sprite("bomb"); po.bones = Sprite("bones");

		// BallScript finds this object by its exact name with GameObject.Find to have a ball
		// destroyed, so a renamed creator leaves balls in place.
		GameObject creator = new GameObject("PlatformCreatorObject");
		PlatformCreatorScript pc = creator.AddComponent<PlatformCreatorScript>();
		pc.player = player;
		// Both background parts receive Stop when the run reaches its finish distance.
		pc.parallax = new[] { pieces, objs };
		// Platforms and tacks sit on layer 8, and every other piece stays on layer 0.
		pc.platform = Host.Prefab(Piece("Platform", Vector3.zero, 8, typeof(SpriteRenderer), typeof(PolygonCollider2D)));
		pc.platform.AddComponent<PlatformScript>().scrollspeed = 2f;
		pc.tack = Host.Prefab(Piece("Tack", Vector3.zero, 8, typeof(SpriteRenderer), typeof(BoxCollider2D)));
		pc.tack.AddComponent<TackScript>().scrollspeed = 2f;
		// The base speed is 2. BallScript's Start adds 0.25 to 0.55 on medium (2.25 to 2.55) and
		// 0.4 to 0.7 on hard (2.4 to 2.7), because Random.Range(1, 5) gives 1 to 4.
		pc.ball = Host.Prefab(Piece("Ball", Vector3.zero, 0, typeof(SpriteRenderer), typeof(CircleCollider2D)));
		pc.ball.AddComponent<BallScript>().scrollspeed = 2f;
		// All three power-ups are built, but PlatformCreatorScript spawns only the one chosen by
		// the player's iCharacter.
		pc.balloonspowerup = PowerUp("PowerUpBalloons");
		pc.shieldpowerup = PowerUp("PowerUpShield");
		pc.shrinkpowerup = PowerUp("PowerUpShrink");
	}

	static GameObject PowerUp(string name)
	{
		GameObject go = Host.Prefab(Piece(name, Vector3.zero, 0, typeof(SpriteRenderer), typeof(CircleCollider2D)));
		go.AddComponent<PowerUpScript>().scrollspeed = 2f;
		return go;
	}

	static void MusicBoxScene()
	{
		GameObject go = new GameObject("MusicBox");
		go.AddComponent<MusicBox>();
		go.AddComponent<MusicBoxGUI>();
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Output = Console.WriteLine;
		GameScenes.Register();
		// Any argument equal to musicbox opens the music box in place of the title scene.
		Host.LoadScene(args.Contains("musicbox") ? "MusicBox" : "BeginScene");
		string line;
		// The loop ends at the end of input, on a quit command, or once Host reports that the game
		// has quit.
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			// Runs of spaces give no empty words, so a blank line yields none and is skipped.
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			switch (w[0])
			{
				// A missing number throws IndexOutOfRangeException and a word that is not a number
				// throws FormatException, either of which ends the program. float.Parse reads
				// numbers in the current culture.
				case "click": Host.Click(float.Parse(w[1]), float.Parse(w[2])); break;
				case "drag": Host.Drag(float.Parse(w[1]), float.Parse(w[2])); break;
				case "tilt": Host.Tilt(float.Parse(w[1])); break;
				case "frames": Host.Frames(int.Parse(w[1])); break;
				case "screen":
					// Prints each control the last GUI pass recorded. For example, a 160-pixel
					// button at 560,500 on a 1280 by 800 screen prints as Button (560,500 160x160)
					// [exitbuttontexture].
					foreach (GuiRecord r in Host.LastGui)
						Console.WriteLine("  " + r);
					break;
				// Returns at once, without the loop's other checks.
				case "quit": return 0;
				default: Console.WriteLine("Commands: click X Y, drag DX DY, tilt X, frames N, screen, quit"); break;
			}
		}
		return 0;
	}
}
