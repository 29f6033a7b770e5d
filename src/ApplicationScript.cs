using UnityEngine;

/// <summary>
/// Game-wide state shared by the scripts across scene loads: difficulty, sign-in, the last score and
/// the kept games and advert objects.
/// </summary>
public class ApplicationScript {
	// 1 easy, 2 medium, 3 hard
	public static int iDifLevel = 1;
	// Set only from BeginScript's settings check.
	public static bool bActive;
	public static string sError = string.Empty;
	public static long lScore;
	public static int iBalls;
	public static int iLivesLeft;
	public static bool bLoggedIn;
	public static bool bTryLoginOnce;
	public static bool bLevelComplete;
	public static bool bAdShown;
	public static GameObject GoogleGamesObj;
	public static GameObject AdMobObj;
}
