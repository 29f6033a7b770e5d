/*
 * Connects the game to Google Play Games. It picks a leaderboard for the current difficulty, signs
 * in on first start and retries sign-in from Update, posts the stored score and ball-based
 * achievements when UpdateScores is called, and opens the platform's leaderboard and achievement
 * screens. It shares login status, difficulty, score and ball count with ApplicationScript through
 * that class's static fields. The result callbacks clear the shared score and ball count once a
 * report succeeds, so the same values are not posted again.
 */
using UnityEngine;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class HighScoreScript : MonoBehaviour
{
    string sTable;
    /// <summary>
    /// UpdateScores reads these in order, so the first entries are unlocked first, one per hundred
    /// balls.
    /// </summary>
    string[] sAchievements = new string[5]{
    "ACHIEVEMENT_ID_1",
    "ACHIEVEMENT_ID_2",
    "ACHIEVEMENT_ID_3",
    "ACHIEVEMENT_ID_4",
    "ACHIEVEMENT_ID_5" };

    public Texture2D achievementstexture;
    public Texture2D highscorestexture;
    public Texture2D backbuttontexture;
    public Texture2D scoresachievements;
    public Font fnt;

    int iRetry;
    int iPostRetry;
    int iOne;
    public bool bShowUI;
    bool bAttemptLogin;
    bool bLogOff;

    void Start()
    {
        if( ApplicationScript.iDifLevel == 1)
        {
            sTable = "LEADERBOARD_ID_1";
        }
        else if (ApplicationScript.iDifLevel == 2)
        {
            sTable = "LEADERBOARD_ID_2";
        }
        else
        {
            sTable = "LEADERBOARD_ID_3";
        }

        // After the first login result, later instances skip activation, sign-in, hiding the GUI
        // script and DontDestroyOnLoad; they only choose the table.
        if (ApplicationScript.bTryLoginOnce)
        {
            return;
        }

        ApplicationScript.bLoggedIn = false;
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        iRetry = 0;
        bLogOff = false;
        if (!Social.localUser.authenticated)
        {
            bAttemptLogin = true;
            Social.localUser.Authenticate(Login);
        }

        // The GUI on the same object stays hidden while this instance handles sign-in.
        HighScoreGUIScript otherscript = GetComponent<HighScoreGUIScript>();
        if (otherscript != null)
        {
            otherscript.enabled = false;
        }

        // Keeps the object alive across scene loads, including the switch to ErrorScene after a
        // failed sign-in.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Once LogOut has been called and the platform reports the user signed out, the main
        // camera's object is told to exit.
        if (bLogOff && !Social.localUser.authenticated)
        {
            Camera.main.SendMessage("Exit");
        }

        // Retries sign-in while no attempt is pending. iRetry counts only these retries, so
        // together with the attempt made in Start there are at most four.
        if( !bLogOff && !ApplicationScript.bLoggedIn && !bAttemptLogin && iRetry < 3)
        {
            bAttemptLogin = true;
            Social.localUser.Authenticate(Login);
            iRetry++;
        }
    }

    public void UpdateScores()
    {
        if( ApplicationScript.lScore > 0)
        {
            Social.ReportScore(ApplicationScript.lScore, sTable, ReportScoreResult);
        }

        if (ApplicationScript.iBalls > 0)
        {
            // Integer division: 250 balls gives 2, unlocking the first two achievements; 900 gives
            // 9, capped at 5; fewer than 100 gives 0 and nothing is sent.
            iOne = ApplicationScript.iBalls / 100;

            if (iOne > 5)
            {
                iOne = 5;
            }

            for (int i = 0; i < iOne; i++)
            {
                // Each success callback clears iBalls, so one successful report is enough to reset
                // the count.
                Social.ReportProgress(sAchievements[i], 100, ReportProgressResult);
            }

            iOne = 0;
        }
    }

    /// <summary>
    /// The cast relies on PlayGamesPlatform.Activate having made Play Games the active social
    /// platform.
    /// </summary>
    public void ShowLeaderboard()
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(sTable);
    }

    public void ShowAchievements()
    {
        ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
    }

    public void ReportScoreResult(bool bResult)
    {
        if (bResult)
        {
            // Cleared on success, so the same score is not posted twice.
            ApplicationScript.lScore = 0L;
            iPostRetry = 0;
        }
        else
        {
            // A failed post re-runs UpdateScores, which resends both the score and the achievement
            // progress, at most three times; then the score is dropped so the menu works again.
            if (!bResult && ApplicationScript.lScore > 0)
            {
                if (iPostRetry < 3)
                {
                    iPostRetry++;
                    UpdateScores();
                }
                else
                {
                    iPostRetry = 0;
                    ApplicationScript.lScore = 0L;
                }
            }
        }
    }

    public void ReportProgressResult(bool bResult)
    {
        if (bResult)
        {
            ApplicationScript.iBalls = 0;
        }
    }

    public void Login(bool bLoggedin)
    {
        if (bLoggedin)
        {
            string sUser = "Username: " + Social.localUser.userName + "\nUser ID: " + Social.localUser.id + "\nIsUnderage: " + Social.localUser.underage;
            ApplicationScript.bLoggedIn = true;
        }
        else
        {
            ApplicationScript.sError = "Authentication Failure, unable to use Online Game Services";
            Application.LoadLevel("ErrorScene");
            ApplicationScript.bLoggedIn = false;
        }
        // Cleared whether sign-in succeeded or not, which lets Update start a retry after a
        // failure; bTryLoginOnce makes later instances return early in Start.
        bAttemptLogin = false;
        ApplicationScript.bTryLoginOnce = true;
    }

    public void LogOut()
    {
        if (ApplicationScript.bLoggedIn)
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
        }
        // Also stops Update from retrying sign-in.
        bLogOff = true;
    }

    /// <summary>
    /// Start picks the table only once, so this has to be called after iDifLevel changes; any level
    /// other than 1 or 2 uses the third table.
    /// </summary>
    public void UpdateTableSelect()
    {
        if (ApplicationScript.iDifLevel == 1)
        {
            sTable = "LEADERBOARD_ID_1";
        }
        else if (ApplicationScript.iDifLevel == 2)
        {
            sTable = "LEADERBOARD_ID_2";
        }
        else
        {
            sTable = "LEADERBOARD_ID_3";
        }
    }
}
