/*
 * Checks what BeginScene sets up on start: the difficulty level read from saved settings, sign-in
 * and music at the saved volume, and single shared games and music objects across scene changes.
 * It also checks that the settings check leaves the game inactive for strings other than the
 * expected one.
 */
using System.Linq;
using GooglePlayGames;
using Headless;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Theory]
	[InlineData("H", 3)]
	[InlineData("M", 2)]
	[InlineData("X", 1)]
	public void StoredDifficultyBecomesTheLevel(string diff, int level)
	{
		Run.Fresh();
		// H maps to 3 and M to 2, and any other stored value, such as X, leaves level 1.
		PlayerPrefs.SetString("Diff", diff);
		Run.Load("BeginScene");
		Assert.Equal(level, ApplicationScript.iDifLevel);
	}

	[Fact]
	public void StartSignsInPlaysMusicAtTheSavedLevelAndKeepsOneGamesObject()
	{
		Run.Fresh();
		PlayerPrefs.SetInt("MU", 30);
		Run.Load("BeginScene");
		GameObject games = ApplicationScript.GoogleGamesObj;
		Assert.True(ApplicationScript.bLoggedIn);
		Assert.True(Social.localUser.authenticated);
		Assert.True(RPCMusicController.Instance.IsPlaying());
		Assert.Equal(30, RPCMusicController.Instance.Volume);
		Run.Load("GameSettings");
		Run.Load("BeginScene");
		// After leaving BeginScene and coming back, the games object is the same one, and only one
		// high-score and one music controller exist.
		Assert.Same(games, ApplicationScript.GoogleGamesObj);
		Assert.Single(Host.Live<HighScoreScript>());
		Assert.Single(Host.Live<RPCMusicController>());
	}

	[Fact]
	public void SettingsCheckLeavesTheGameInactiveForAnyStringButTheKey()
	{
		Run.Begin();
		BeginScript begin = Run.Find<BeginScript>();
		begin.InitSettings("");
		// A frame after each call lets the result of the check take effect before bActive is read.
		Host.Frames(1);
		Assert.False(ApplicationScript.bActive);
		begin.InitSettings("not the signature");
		Host.Frames(1);
		Assert.False(ApplicationScript.bActive);
	}
}
