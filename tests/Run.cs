/*
 * Test helpers that give every test the same starting point and drive the headless Host a fixed
 * number of frames per action. Fresh clears the engine, the saved settings and every static flag
 * on ApplicationScript and StoreInventory, then registers the scenes. Begin, Load and Click build
 * on it, and Drew, Printed and Find read back what the last frame drew, printed or held.
 */
using System;
using System.IO;
using System.Linq;
using com.soomla.unity;
using Headless;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine, fresh saved settings and the start's own scenes.</summary>
static class Run
{
	/// <summary>
	/// Runs before any helper, so every PlayerPrefs read and write in the tests goes to one file in
	/// the temp folder.
	/// </summary>
	static Run()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests.playerprefs"));
	}

	/// <summary>
	/// Statics outlive scene loads, so any test that does not go through Begin must call this first
	/// or it inherits the last test's flags.
	/// </summary>
	public static void Fresh()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		ApplicationScript.iDifLevel = 1;
		ApplicationScript.bActive = false;
		ApplicationScript.sError = string.Empty;
		ApplicationScript.lScore = 0;
		ApplicationScript.iBalls = 0;
		ApplicationScript.bLoggedIn = false;
		ApplicationScript.bTryLoginOnce = false;
		ApplicationScript.bLevelComplete = false;
		ApplicationScript.bAdShown = false;
		ApplicationScript.GoogleGamesObj = null;
		ApplicationScript.AdMobObj = null;
		StoreInventory.MarketAnswersPaid = false;
		GameScenes.Register();
	}

	/// <summary>BeginScene with the agreement already accepted unless told otherwise.</summary>
	public static void Begin(bool accepted = true)
	{
		Fresh();
		if (accepted)
			PlayerPrefs.SetString("EULA", "Y");
		Host.LoadScene("BeginScene");
		// Two frames let the scene's start-up code run before the test looks at it.
		Host.Frames(2);
	}

	public static void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.Frames(2);
	}

	public static void Click(float x, float y)
	{
		Host.Click(x, y);
		Host.Frames(1);
	}

	/// <summary>
	/// Returns null when no record has exactly that text, which is why tests use NotNull and Null
	/// on it.
	/// </summary>
	public static GuiRecord Drew(string text) { return Host.LastGui.FirstOrDefault(r => r.Text == text); }
	public static bool Printed(string start) { return Host.Lines.Any(l => l.StartsWith(start)); }
	public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
}
