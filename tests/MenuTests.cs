/*
 * Drives the menu scenes as a player would. Each test starts through Run.Begin and clicks screen
 * points with Run.Click, then checks the current scene, the controls that Run.Drew or Host.LastGui
 * report as drawn, PlayerPrefs values, printed lines and Host.HasQuit. The points lie within the
 * stub screen's 1280 by 800 pixels, so moving a button in a scene means moving its point here too.
 */
using System.Linq;
using Headless;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void AgreementCoversTheMenuScrollsAndStaysClosedOnceAccepted()
	{
		Run.Begin(accepted: false);
		Assert.NotNull(Run.Drew("Accept"));
		// While the agreement is open, this click must leave the scene at BeginScene.
		Run.Click(1180, 500);
		Assert.Equal("BeginScene", Host.CurrentScene);

		float y = Run.Drew("You may:").Rect.y;
		// A drag of 100 must move the text by exactly 100: a line at y 300 is then drawn at 200.
		Host.Drag(0, 100);
		Assert.Equal(y - 100, Run.Drew("You may:").Rect.y);

		// Accepting stores "Y" under EULA, and reloading BeginScene must not show the agreement
		// again.
		Run.Click(400, 750);
		Assert.Equal("Y", PlayerPrefs.GetString("EULA"));
		Assert.Null(Run.Drew("Accept"));
		Run.Load("BeginScene");
		Assert.Null(Run.Drew("Accept"));

		// This menu point brings the agreement back even after it was accepted.
		Run.Click(1180, 360);
		Assert.NotNull(Run.Drew("Accept"));
	}

	[Fact]
	public void DecliningTheAgreementSignsOutAndQuits()
	{
		Run.Begin(accepted: false);
		Run.Click(800, 750);
		// The checks come only after two frames have run.
		Host.Frames(2);
		Assert.Equal("N", PlayerPrefs.GetString("EULA"));
		Assert.False(Social.localUser.authenticated);
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void PlayShowsTheErrorScreenBecauseTheSignatureCheckFailsAndExitQuits()
	{
		Run.Begin();
		Run.Click(1180, 680);
		Assert.Equal("ErrorScene", Host.CurrentScene);
		Assert.False(ApplicationScript.bActive);
		Assert.NotNull(Run.Drew("Unable to initialize correctly, try re-installing"));
		// The error screen's exit button quits instead of going back to the menu.
		Run.Click(640, 580);
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void SettingsSetTheLevelsAndDifficultyAndSaveThemOnEveryWayOut()
	{
		Run.Begin();
		Run.Click(1180, 500);
		// The music slider is clicked at 20, the level shown in RPCMusicController, and Hard is
		// picked: difficulty 3, with its button drawn in the highlighted texture.
		Run.Click(260, 200);
		Assert.Equal(20, RPCMusicController.Instance.Volume);
		Run.Click(440, 330);
		Run.Click(720, 480);
		Assert.Equal(3, ApplicationScript.iDifLevel);
		Assert.Equal("buttontextureH", Host.LastGui.First(r => r.Text == "Hard").Texture);
		Run.Click(990, 700);
		Assert.Equal("BeginScene", Host.CurrentScene);
		Assert.Equal(new object[] { 20, 80, "H" }, new object[] { PlayerPrefs.GetInt("MU"), PlayerPrefs.GetInt("FX"), PlayerPrefs.GetString("Diff") });
		// The leaderboard shown matches difficulty 3.
		ApplicationScript.GoogleGamesObj.SendMessage("ShowLeaderboard");
		Assert.True(Run.Printed("Leaderboard LEADERBOARD_ID_3"));

		Run.Load("BeginScene");
		Run.Click(1180, 500);
		// Reopening the settings shows the saved 20 and 80 on the sliders.
		Assert.Equal(new[] { 20f, 80f }, Host.LastGui.Where(r => r.Kind == "HorizontalSlider").Select(r => r.Value));
		// Medium is picked and the scene left by the other way out, which saves "M" as well.
		Run.Click(560, 480);
		Run.Click(850, 700);
		Assert.Equal("GameCharacterScene", Host.CurrentScene);
		Assert.Equal("M", PlayerPrefs.GetString("Diff"));
		// The GameSettings scene's own button leads on to GameScene.
		Run.Load("GameSettings");
		Run.Click(1130, 700);
		Assert.Equal("GameScene", Host.CurrentScene);
	}

	[Fact]
	public void RateGameOpensTheMarketPage()
	{
		Run.Begin();
		Run.Click(1000, 500);
		Assert.True(Run.Printed("OpenURL: market://details?id=com.software.alchemy.kitty.addiction"));
	}

	[Fact]
	public void HighScoresShowTheBoardsWhenSignedIn()
	{
		Run.Begin();
		Run.Click(820, 500);
		Assert.Equal("HighScoreScene", Host.CurrentScene);
		Assert.NotNull(Run.Drew("Kitty Addiction High Scores\n & Achievements"));
		Run.Click(460, 360);
		Assert.True(Run.Printed("Leaderboard LEADERBOARD_ID_1"));
		Run.Click(820, 360);
		Assert.True(Run.Printed("Achievements"));
		// Leaving also disables the high score GUI on the shared GoogleGamesObj, so it stops
		// drawing over the menu.
		Run.Click(990, 700);
		Assert.Equal("BeginScene", Host.CurrentScene);
		Assert.False(ApplicationScript.GoogleGamesObj.GetComponent<HighScoreGUIScript>().enabled);
	}

	[Fact]
	public void HighScoresShowTheServicesErrorWhenSignedOut()
	{
		Run.Begin();
		// The stand-in signs in at once: use up HighScoreScript's three retries.
		for (int i = 0; i < 4; i++)
		{
			ApplicationScript.bLoggedIn = false;
			Host.Frames(1);
		}
		Run.Click(820, 500);
		Assert.Equal("ErrorScene", Host.CurrentScene);
		Assert.StartsWith("Unable to use Online Game Services", Host.LastGui.First(r => r.Kind == "Label").Text);
	}

	[Fact]
	public void ExitStopsTheMusicSignsOutAndQuits()
	{
		Run.Begin();
		// Two frames run before the checks, so the music stop, sign-out and quit are all in place
		// when they are read.
		Run.Click(820, 680);
		Host.Frames(2);
		Assert.False(RPCMusicController.Instance.IsPlaying());
		Assert.False(Social.localUser.authenticated);
		Assert.True(Host.HasQuit);
	}
}
