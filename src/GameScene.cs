/*
 * Keeps one scene's progress record (difficulty, name, completion, and stars and score against a
 * possible total), all reset in Awake and exposed through pass-through properties.
 */
using UnityEngine;

public class GameScene : MonoBehaviour {

    public enum Difficulty
    {
        Easy,
        Hard,
        Difficult,
    }

    public Difficulty difficulty;   // Used by the editor window to set difficulty level

    public int sceneDifficulty;     // Used by to set difficulty level, mainly for saving/loading purposes

    bool _enabled;
    public string _name;
    public bool completed;
    public int starsPossible;
    public int starsObtained;
    public int scorePossible;
    public int scoreObtained;

	private void Awake () {

        difficulty = Difficulty.Easy;
        // sceneDifficulty is copied from difficulty only here, so Easy gives 0; later changes to
        // either field do not update the other.
        sceneDifficulty = (int)difficulty;
        enabled = true;
        _name = string.Empty;
        completed = false;
        starsPossible = 100;
        starsObtained = 0;
        scorePossible = 100;
        scoreObtained = 0;


    }

	// Use this for initialization
	void Start () {
	
	}

    public int SceneDifficulty
    {
        get { return sceneDifficulty; }
        set { sceneDifficulty = value; }
    }

    /// <summary>
    /// Reads and writes the component's own enabled flag inherited from Behaviour rather than a
    /// separate field, so setting it false disables this component.
    /// </summary>
    public bool Enabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public bool Completed
    {
        get { return completed; }
        set { completed = value; }
    }

    public int StarsPossible
    {
        get { return starsPossible; }
        set { starsPossible = value; }
    }

    /// <summary>
    /// Stars and Score map to the obtained counts, not the possible totals.
    /// </summary>
    public int Stars
    {
        get { return starsObtained; }
        set { starsObtained = value; }
    }

    public int ScorePossible
    {
        get { return scorePossible; }
        set { scorePossible = value; }
    }

    public int Score
    {
        get { return scoreObtained; }
        set { scoreObtained = value; }
    }
}
