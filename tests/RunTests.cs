/*
 * Drives GameScene through the Run helpers and Host frame stepping, checking each rule of a run by
 * what the cat, spawned objects, drawn GUI and posted reports show. Play is the usual entry: it
 * resets state, stores difficulty, character and music level, passes through BeginScene so sign-in
 * and the games object exist, makes the board the active social platform and loads GameScene.
 * Touch and Collect stand objects on the cat, and timed rules are checked with frame counts that
 * bracket the expected moment. Dispose restores PlayGamesPlatform as the active platform after
 * every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using Headless;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>A run in GameScene: steering, hits, power-ups, balls, game over, the finish, difficulty and adverts.</summary>
public class RunTests : IDisposable
{
	/// <summary>Stands in for the games services while a test runs, keeping every report in order; the first Fails score posts fail.</summary>
	class Board : ISocialPlatform
	{
		public readonly List<string> Calls = new List<string>();
		public int Fails;
		public ILocalUser localUser { get { return PlayGamesPlatform.Instance.localUser; } }
		/// <summary>
		/// Fails starts at 0, so by default each post succeeds: 0 drops to -1. With Fails at 10 the
		/// first ten posts see 9 down to 0 and report failure.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> done) { Calls.Add(board + "=" + score); done(--Fails < 0); }
		public void ReportProgress(string id, double progress, Action<bool> done) { Calls.Add(id); done(true); }
	}

	readonly Board board = new Board();
	PlayerScript ps;
	PlatformCreatorScript pc;

	public void Dispose() { Social.Active = PlayGamesPlatform.Instance; }

	/// <summary>Signed in at the menu with these settings, then into GameScene; quiet stops the creator's spawns.</summary>
	void Play(string diff = "E", bool quiet = true, int character = 1, bool run = true)
	{
		Run.Fresh();
		PlayerPrefs.SetString("EULA", "Y");
		PlayerPrefs.SetString("Diff", diff);
		PlayerPrefs.SetInt("Player", character);
		PlayerPrefs.SetInt("MU", 60);
		Run.Load("BeginScene");
		// Set once BeginScene has run and before GameScene loads, so every report made during the
		// run is added to Calls.
		Social.Active = board;
		Host.LoadScene("GameScene");
		ps = Run.Find<PlayerScript>();
		pc = Run.Find<PlatformCreatorScript>();
		if (quiet)
			pc.fSpawnTime = pc.fPowerUpTime = 1e6f;
		// With run false the test can read or change values before the scene's first frames.
		if (run)
			Host.Frames(2);
	}

	static GameObject Put(GameObject prefab, Vector3 at)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.position = at;
		return go;
	}

	/// <summary>Puts a copy on the cat and runs the frame it touches in.</summary>
	GameObject Touch(GameObject prefab)
	{
		GameObject go = Put(prefab, ps.transform.position);
		Host.Frames(1);
		return go;
	}

	/// <summary>Balls touched one at a time, a frame apart.</summary>
	void Collect(int balls)
	{
		for (int i = 0; i < balls; i++)
		{
			Touch(pc.ball);
			Host.Frames(1);
		}
	}

	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 1e-4f, expected + 1e-4f); }

	/// <summary>
	/// The colour a hit platform or tack is left with, as the hit test checks.
	/// </summary>
	static Color Greyed { get { return new Color(0.5f, 0.5f, 0.5f, 0.5f); } }

	[Theory]
	[InlineData(0.3f)]
	[InlineData(-0.3f)]
	public void TiltingSteersTheCatThatWay(float tilt)
	{
		Run.Begin();
		Run.Click(1180, 500);
		Run.Click(1130, 700);
		Assert.Equal("GameScene", Host.CurrentScene);
		Transform cat = Run.Find<PlayerScript>().transform;
		Host.Tilt(tilt);
		Host.Frames(50);
		// Multiplying by the tilt's sign checks both directions with one bound: after 50 frames
		// the cat must be more than 0.3 off centre on the tilted side.
		Assert.True(cat.position.x * Math.Sign(tilt) > 0.3f, "x " + cat.position.x);
		Assert.Equal(0f, cat.position.y);
	}

	[Theory]
	[InlineData("Platform")]
	[InlineData("Tack")]
	public void AHitOnTheLastBalloonPopsItAndTheCatFallsAndComesBackAtTheCentreALifeLess(string what)
	{
		Play();
		// Moving the cat off centre first makes its return to Vector3.zero after the fall visible.
		ps.transform.position = new Vector3(2f, 0f, 0f);
		GameObject hit = Touch(what == "Tack" ? pc.tack : pc.platform);
		Assert.Equal(Greyed, hit.GetComponent<SpriteRenderer>().color);
		Assert.False(hit.GetComponent<Collider2D>().enabled);
		Host.Frames(10);
		Assert.True(ps.transform.position.y < -0.1f, "y " + ps.transform.position.y);
		Host.Frames(150);
		Assert.Equal(Vector3.zero, ps.transform.position);
		// Lives start at 5, as the extra balloons test shows, so one popped last balloon leaves 4.
		Assert.Equal(4, ApplicationScript.iLivesLeft);
		Assert.NotNull(Run.Drew("Lives Left : 4"));
		// A positive respawn start after the return means the grace period has begun.
		Assert.True(ps.fRespawnStart > 0f);
	}

	[Fact]
	public void GraceIgnoresHitsBlinksInItsLastSecondsAndThenHitsCountAgain()
	{
		Play();
		SpriteRenderer kitty = GameObject.Find("kitty").GetComponent<SpriteRenderer>();
		// A nonzero respawn start puts the cat in grace, so the platform touched next stays
		// enabled and white and iState stays 0.
		ps.fRespawnStart = 2.5f;
		GameObject ignored = Touch(pc.platform);
		Assert.True(ignored.GetComponent<Collider2D>().enabled);
		Assert.Equal(Color.white, ignored.GetComponent<SpriteRenderer>().color);
		Assert.Equal(0, ps.iState);
		Host.Frames(40);
		var seen = new HashSet<bool>();
		for (int i = 0; i < 4; i++)
		{
			Host.Frames(1);
			seen.Add(kitty.color == Color.clear);
		}
		// Over four single frames the kitty is seen both clear and not clear, which shows it is
		// blinking.
		Assert.Equal(2, seen.Count);
		Host.Frames(100);
		Assert.Equal(0f, ps.fRespawnStart);
		Assert.Equal(Color.white, kitty.color);
		// Once grace has ended, the same touch disables the platform and sets iState to 1.
		Assert.False(Touch(pc.platform).GetComponent<Collider2D>().enabled);
		Assert.Equal(1, ps.iState);
	}

	[Fact]
	public void ShieldIgnoresHitsForThirtySecondsWithTheSecondsLeftShownByTheCat()
	{
		Play();
		Touch(pc.shieldpowerup);
		Renderer shield = ps.Shield.renderer;
		Assert.True(shield.enabled);
		// The power-up is removed once it is picked up.
		Assert.Empty(Host.Live<PowerUpScript>());
		Host.Frames(100);
		// About two seconds in, the label reads 27 and sits within a pixel of the cat's screen
		// point.
		GuiRecord secs = Host.LastGui.Single(r => r.Kind == "Label" && r.Text == "27");
		Vector3 cat = Camera.main.WorldToScreenPoint(ps.transform.position);
		Assert.InRange(secs.Rect.x, cat.x - 1f, cat.x + 1f);
		Assert.InRange(secs.Rect.y, cat.y - 1f, cat.y + 1f);
		GameObject tack = Touch(pc.tack);
		Assert.True(tack.GetComponent<Collider2D>().enabled);
		Assert.Equal(0, ps.iState);
		// 1402 frames after the pickup the shield is still on and 1502 frames after it is off, so
		// the thirty seconds end between those two counts.
		Host.Frames(1300);
		Assert.True(shield.enabled);
		Host.Frames(100);
		Assert.False(shield.enabled);
		// After the shield ends, collisions between layers 0 and 8 are no longer ignored.
		Assert.False(Physics2D.GetIgnoreLayerCollision(0, 8));
	}

	[Fact]
	public void ShrinkMakesTheCatSmallerForThirtySeconds()
	{
		Play();
		Touch(pc.shrinkpowerup);
		// 0.1125 is three quarters of the normal 0.15 scale.
		Near(0.1125f, ps.transform.localScale.x);
		Host.Frames(1400);
		Near(0.1125f, ps.transform.localScale.x);
		Host.Frames(100);
		Near(0.15f, ps.transform.localScale.x);
	}

	[Fact]
	public void ExtraBalloonsLetTheCatTakeAHitWithoutFalling()
	{
		Play();
		Touch(pc.balloonspowerup);
		SpriteRenderer look = ps.GetComponent<SpriteRenderer>();
		// The sprite name shows the balloon count: three after the power-up, two after one hit,
		// and the cat stays at y 0 with all 5 lives.
		Assert.Equal("balloon3", look.sprite.name);
		Touch(pc.platform);
		Host.Frames(10);
		Assert.Equal("balloon2", look.sprite.name);
		Assert.Equal(0f, ps.transform.position.y);
		Assert.Equal(5, ApplicationScript.iLivesLeft);
	}

	[Fact]
	public void EachBallTouchedAddsOneToTheCount()
	{
		Play();
		Collect(1);
		Assert.NotNull(Run.Drew("Balls Collected : 1"));
		Collect(2);
		Assert.NotNull(Run.Drew("Balls Collected : 3"));
		// Touched balls are removed, so none remain.
		Assert.Empty(Host.Live<BallScript>());
	}

	[Fact]
	public void GameOverPostsTheScoreAndAchievementsEightSecondsLaterAndGoesBackToTheMenu()
	{
		Play();
		int volume = RPCMusicController.Instance.Volume;
		Collect(250);
		ps.fDistanceTravelled = 3.47f;
		ApplicationScript.iLivesLeft = 0;
		Host.Frames(1);
		Assert.NotNull(Run.Drew("Game Over"));
		Host.Frames(390);
		Assert.Equal("GameScene", Host.CurrentScene);
		Assert.Empty(board.Calls);
		Host.Frames(20);
		Assert.Equal("BeginScene", Host.CurrentScene);
		// The posted score is 34 from the distance plus one per ball, so 284 with 250 balls, and
		// 250 balls earn two achievements as in the achievement test. Nothing is posted until the
		// scene changes between 391 and 411 frames after lives reach 0.
		Assert.Equal(new[] { "LEADERBOARD_ID_1=284", "ACHIEVEMENT_ID_1", "ACHIEVEMENT_ID_2" }, board.Calls);
		Assert.Equal(volume, RPCMusicController.Instance.Volume);
	}

	[Fact]
	public void AScorePostThatKeepsFailingIsRetriedThreeTimesThenDroppedSoTheMenuWorksAgain()
	{
		Play();
		board.Fails = 10;
		ps.fDistanceTravelled = 3.47f;
		ApplicationScript.iLivesLeft = 0;
		Host.Frames(420);
		Assert.Equal("BeginScene", Host.CurrentScene);
		// The first post plus three retries gives four identical calls, and after that the menu
		// still answers a click.
		Assert.Equal(Enumerable.Repeat("LEADERBOARD_ID_1=34", 4), board.Calls);
		Run.Click(1180, 500);
		Assert.Equal("GameSettings", Host.CurrentScene);
	}

	[Theory]
	[InlineData("E", "Now Try with the difficulty on Medium", "LEADERBOARD_ID_1")]
	[InlineData("M", "Now Try with the difficulty on Hard", "LEADERBOARD_ID_2")]
	[InlineData("H", "A very impressive effort", "LEADERBOARD_ID_3")]
	public void AtTheExitTheRunIsWonTheSceneStandsStillAndNinetySecondsLaterTheScoreIsPosted(string diff, string hint, string table)
	{
		// Spawns stay on and the cat is moved to x 100, out of their path, so 300 frames of a
		// normal run pass before the finish.
		Play(diff, quiet: false);
		ps.transform.position = new Vector3(100f, 0f, 0f);
		Host.Frames(300);
		int volume = RPCMusicController.Instance.Volume;
		Assert.True(RPCMusicController.Instance.IsPlaying());
		ps.fDistanceTravelled = ps.fDistanceToFinish;
		Host.Frames(1);
		Assert.NotNull(Run.Drew("Well Done!!!"));
		Assert.NotNull(Run.Drew(hint));
		Assert.True(ps.firework.activeSelf);
		Assert.True(ApplicationScript.bLevelComplete);
		// On a win the music drops to an eighth of its volume and is restored once the menu loads.
		Assert.Equal(volume / 8, RPCMusicController.Instance.Volume);
		Func<string> background = () => string.Join(" ", Host.Live<ParallaxObjs>().Select(o => o.transform.position)
			.Concat(Host.Live<ParallaxSpriteScript>().SelectMany(s => s.Group).Select(g => g.transform.position)));
		Func<List<GameObject>> clones = () => Host.LiveObjects().Where(g => g.name.EndsWith("(Clone)")).ToList();
		// Background positions and the set of clones are captured at the win. 500 frames later
		// both must be unchanged, meaning nothing scrolls and nothing new is spawned.
		string still = background();
		List<GameObject> before = clones();
		Host.Frames(500);
		Assert.Equal(still, background());
		Assert.Empty(clones().Except(before));
		Host.Frames(3980);
		Assert.Equal("GameScene", Host.CurrentScene);
		Host.Frames(30);
		Assert.Equal("BeginScene", Host.CurrentScene);
		// The score goes only to the leaderboard for the difficulty played, and no achievements
		// are posted because no balls were collected.
		Assert.Equal(new[] { table + "=160" }, board.Calls);
		Assert.Equal(volume, RPCMusicController.Instance.Volume);
	}

	[Theory]
	[InlineData("E", 0f, 0f, 0f, 0f)]
	[InlineData("M", 0.15f, 0.5f, 0.25f, 0.55f)]
	[InlineData("H", 0.3f, 0.75f, 0.4f, 0.7f)]
	public void HarderLevelsScrollFaster(string diff, float step, float mat, float low, float high)
	{
		Play(diff, run: false);
		// The start speeds are read before any frame runs, while Play was told not to run, so the
		// rise the level adds can be measured.
		float mat0 = Run.Find<ParallaxMat>().scrollspeed, sprite0 = Run.Find<ParallaxSpriteScript>().scrollspeed;
		Host.Frames(2);
		// Twelve copies of each of four prefabs are placed far off to the right, which is where
		// the 48 in the final count comes from.
		foreach (GameObject prefab in new[] { pc.platform, pc.tack, pc.ball, pc.shieldpowerup })
			for (int i = 0; i < 12; i++)
				Put(prefab, new Vector3(100f, 4f, 0f));
		Host.Frames(1);
		Near(mat0 + mat, Run.Find<ParallaxMat>().scrollspeed);
		Near(sprite0 + step, Run.Find<ParallaxSpriteScript>().scrollspeed);
		foreach (PlatformScript s in Host.Live<PlatformScript>())
			Near(pc.platform.GetComponent<PlatformScript>().scrollspeed + step, s.scrollspeed);
		foreach (PowerUpScript s in Host.Live<PowerUpScript>())
			Near(pc.shieldpowerup.GetComponent<PowerUpScript>().scrollspeed + step, s.scrollspeed);
		float tack = pc.tack.GetComponent<TackScript>().scrollspeed, ball = pc.ball.GetComponent<BallScript>().scrollspeed;
		// Tacks and balls gain a speed within a range rather than a fixed step. On E every step
		// and range is 0, so nothing speeds up.
		foreach (float s in Host.Live<TackScript>().Select(t => t.scrollspeed - tack).Concat(Host.Live<BallScript>().Select(b => b.scrollspeed - ball)))
			Assert.InRange(s, low - 1e-4f, high + 1e-4f);
		Assert.Equal(48, Host.Live<PlatformScript>().Count + Host.Live<PowerUpScript>().Count + Host.Live<TackScript>().Count + Host.Live<BallScript>().Count);
	}

	[Theory]
	[InlineData(1, null)]
	[InlineData(2, "PowerUpBalloons(Clone)")]
	[InlineData(3, "PowerUpShield(Clone)")]
	[InlineData(4, "PowerUpShrink(Clone)")]
	public void TheChosenCharactersPowerUpComesEveryPowerUpTime(int character, string made)
	{
		Play(quiet: false, character: character, run: false);
		// Only the power-up timer stays live, and the cat is kept at x 100 so it never picks one
		// up.
		pc.fSpawnTime = 1e6f;
		ps.transform.position = new Vector3(100f, 0f, 0f);
		var seen = new HashSet<PowerUpScript>();
		var spawned = new List<string>();
		for (int f = 0; f < 1600; f++)
		{
			Host.Frames(1);
			foreach (PowerUpScript p in Host.Live<PowerUpScript>())
				if (seen.Add(p))
					spawned.Add(Math.Round(Time.time) + " " + p.name);
		}
		Assert.Equal(made == null ? new string[0] : new[] { "15 " + made, "30 " + made }, spawned);
	}

	[Fact]
	public void TheAdvertIsMadeOnTheFirstRunHiddenWhenARunEndsAndShownAgainOnTheNext()
	{
		Play();
		GameObject ad = ApplicationScript.AdMobObj;
		Assert.NotNull(ad);
		Assert.NotNull(Run.Drew("Advert"));
		ApplicationScript.iLivesLeft = 0;
		Host.Frames(410);
		Assert.Equal("BeginScene", Host.CurrentScene);
		Assert.Null(Run.Drew("Advert"));
		Run.Load("GameScene");
		// Returning to GameScene reuses the same advert object, and only one banner exists.
		Assert.Same(ad, ApplicationScript.AdMobObj);
		Assert.Single(Host.Live<AdBanner>());
		Assert.NotNull(Run.Drew("Advert"));
	}

	[Theory]
	[InlineData(99, 0)]
	[InlineData(100, 1)]
	[InlineData(250, 2)]
	[InlineData(600, 5)]
	[InlineData(900, 5)]
	public void OneAchievementPerHundredBallsAtMostFive(int balls, int achievements)
	{
		Run.Begin();
		Social.Active = board;
		ApplicationScript.lScore = 7;
		ApplicationScript.iBalls = balls;
		ApplicationScript.GoogleGamesObj.SendMessage("UpdateScores");
		// The score post comes first, then one achievement per full hundred balls, capped at five:
		// 99 gives none, 250 gives two, 900 gives five.
		Assert.Equal(new[] { "LEADERBOARD_ID_1=7" }.Concat(Enumerable.Range(1, achievements).Select(i => "ACHIEVEMENT_ID_" + i)), board.Calls);
		Assert.DoesNotContain(Host.Lines, l => l.StartsWith("Exception"));
	}
}
