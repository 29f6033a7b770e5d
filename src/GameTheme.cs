/*
 * Keeps a theme's progress record the same way a scene does, with a scene count, difficulty, name,
 * completion, stars and score, all reset in Awake except numberOfScenes.
 */
using UnityEngine;

public class GameTheme : MonoBehaviour {

    public enum Difficulty
    {
        Easy,
        Hard,
        Difficult,
    }

    /// <summary>
    /// Awake does not touch this field, so the inspector value survives.
    /// </summary>
    public int numberOfScenes;
    public Difficulty difficulty;   // Used by the editor window to set difficulty level

    public int themeDifficulty;     // Used by to set difficulty level, mainly for saving/loading purposes

    bool isEnabled;    // Used to signify that a world is enabled
    public string theName;
    public bool completed;
    public int starsPossible;
    public int starsObtained;
    public int scorePossible;
    public int scoreObtained;

	private void Awake () {

        difficulty = Difficulty.Easy;
        themeDifficulty = (int)difficulty;
        // Unlike the scene record, Enabled here is a plain field, so setting it has no effect on
        // the component itself.
        isEnabled = true;
        theName = string.Empty;
        completed = false;
        starsPossible = 100;
        starsObtained = 0;
        scorePossible = 100;
        scoreObtained = 0;


    }

	// Use this for initialization
	void Start () {
	
	}

    public int ThemeDifficulty
    {
        get { return themeDifficulty; }
        set { themeDifficulty = value; }
    }

    public bool Enabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }
    public string Name
    {
        get { return theName; }
        set { theName = value; }
    }

    public bool Completed
    {
        get { return completed; }
        set { completed = value; }
    }

    /// <summary>
    /// StarsPossible and ScorePossible have no setters, so apart from Awake's 100 they change only
    /// through the public fields.
    /// </summary>
    public int StarsPossible
    {
        get { return starsPossible; }
    }

    public int Stars
    {
        get { return starsObtained; }
        set { starsObtained = value; }
    }

    public int ScorePossible
    {
        get { return scorePossible; }
    }

    public int Score
    {
        get { return scoreObtained; }
        set { scoreObtained = value; }
    }
}
