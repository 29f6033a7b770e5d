/*
 * Holds the game's shared enums, tag names, message names and tuning constants, and saves player
 * progress and options through Unity PlayerPrefs. On Awake the first instance keeps itself alive
 * across scene loads and builds name lists for themes, robots and difficulties from the enums.
 * FirstLoadCheck then does one of two things. On the first run it writes a record for every theme
 * and scene under every robot and difficulty; on later runs it reloads the saved options. The Load
 * and Save methods copy values between PlayerPrefs and the GameTheme, GameScene and GameOptions
 * components on the same GameObject, which serve as shared scratch records rather than one object
 * per theme or scene. Static helpers store volumes as 0 to 100 integers and scale GUI rectangles
 * from a 2560 by 1600 design size to the current screen.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Most members are static or const, so they can be used without a reference to the surviving
/// instance. The Load and Save methods need an instance whose GameObject also carries GameTheme,
/// GameScene and GameOptions.
/// </summary>
public class GameSettings : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake and never cleared in this class, so every later GameSettings destroys
    /// itself in its own Awake.
    /// </summary>
    private static bool GameSettingsExists;
    /// <summary>
    /// Once a flag is true its cached ratio is returned as it is, so a resolution change after the
    /// first calculation is not picked up.
    /// </summary>
    private static bool haveSetXScalingRatio=false;
    private static bool haveSetYScalingRatio=false;
    
    #region Public Objects
    public enum Axis : int
    {
        X,
        Y,
        Z
    }

    /// <summary>
    /// DifficultyId and RobotId values are saved as their integers by SaveGameOptions, and their
    /// names form part of every theme and scene key. Reordering or renaming members therefore
    /// changes how existing saved data is read.
    /// </summary>
    public enum DifficultyId : int
    {
        Easy,
        Medium,
        Hard
    }

    public enum EnemyColour : int
    {
        Blue,
        Green,
        Red,
        None
    }

    /// <summary>
    /// The trailing numbers match the implicit values. Colour order is not uniform: the first five
    /// species run Red, Green, Blue, the rest run Blue, Green, Red, and Butterfly has no colour.
    /// Colour cannot be derived from the value by one arithmetic rule.
    /// </summary>
    public enum EnemyType : int
    {
        CatapillarRed,  //0
        CatapillarGreen,//1
        CatapillarBlue, //2
        AntRed,         //3
        AntGreen,       //4
        AntBlue,        //5
        AphidRed,       //6
        AphidGreen,     //7
        AphidBlue,      //8
        SlugRed,        //9
        SlugGreen,      //10
        SlugBlue,       //11
        SnailRed,       //12
        SnailGreen,     //13
        SnailBlue,      //14
        CartoonFlyBlue, //15
        CartoonFlyGreen,//16
        CartoonFlyRed,  //17
        GhekoBlue,      //18
        GhekoGreen,     //19
        GhekoRed,       //20
        WoodLouseBlue,  //21
        WoodLouseGreen, //22
        WoodLouseRed,   //23
        ScorpionBlue,   //24
        ScorpionGreen,  //25
        ScorpionRed,    //26
        WeevilBlue,     //27
        WeevilGreen,    //28
        WeevilRed,      //29
        CrabBlue,       //30
        CrabGreen,      //31
        CrabRed,        //32
        HermitCrabBlue, //33
        HermitCrabGreen,//34
        HermitCrabRed,  //35
        OctopusBlue,    //36
        OctopusGreen,   //37
        OctopusRed,     //38
        StarfishBlue,   //39
        StarfishGreen,  //40
        StarfishRed,    //41
        TortoiseBlue,   //42
        TortoiseGreen,  //43
        TortoiseRed,    //44
        LadyBirdBlue,   //45
        LadyBirdGreen,  //46
        LadyBirdRed,    //47
        RabbitBlue,     //48
        RabbitGreen,    //49
        RabbitRed,      //50
        SheepBlue,      //51
        SheepGreen,     //52
        SheepRed,       //53
        SnowManBlue,    //54
        SnowManGreen,   //55
        SnowManRed,     //56
        WormBlue,       //57
        WormGreen,      //58
        WormRed,        //59
        Butterfly       //60
    }

    public enum PlantType : int
    {
        Cabbage,
        Lettuce,
        None
    }

    public enum RobotId : int
    {
        PC1CurrentRobot,
        PC2FemaleRobot,
        PC3SteamPunkRobot,
        PC4FuturisticRobot
    }

    public enum SpecialMoveType : int
    {
        ElectricityBalls,
        GroundExplosions,
        PetHelper,
        PlasmaBalls,
        ThunderBolts,
        None
    }

    /// <summary>
    /// Member names double as PlayerPrefs key prefixes and as the Name stored for each theme;
    /// InitializeDataStore enables only CabbageCapers on the first run.
    /// </summary>
    public enum ThemeId : int
    {
        CabbageCapers,
        PirateCove,
        WinterWorries,
        HotHotDesert
    }

    public enum ToolType : int
    {
        Fertiliser,
        SprayBlue,
        SprayGreen,
        SprayRed,
        SpraySlug,
        Swat,
        WateringCan,
        Bomb,
        Trap,
        Water,
        Energy,
        Crystal,
        None
    }

    public enum ToolUseType : int
    {
        Implement,
        buff
    }


    public const string PLAYER_SPAWN_POINT          = "PlayerSpawnPoint";
    public const string CHARGE_BAY_SPAWN_POINT      = "ChargeBaySpawnPoint";
    public const string WATER_BAY_SPAWN_POINT       = "WaterBaySpawnPoint";
    public const string ENEMY_SPAWN_POINT_TAG       = "EnemySpawnPoint";
    public const string TOOL_SPAWN_POINT_TAG        = "ToolSpawnPoint";
    public const string POWER_UP_SPAWN_POINT_TAG    = "PowerUpSpawnPoint";
    public const string PLANT_SPAWN_POINT_TAG       = "PlantSpawnPoint";
    public const string COLD_FRAME_TAG              = "ColdFrame";
    public const string PLAYER_CAMERA_TAG           = "PlayerCamera";
    public const string ENEMY_TAG                   = "Enemy";
    public const string PLAYER_TAG                  = "Player";
    public const string CARTOON_FX_TAG              = "CartoonFX";
    public const string FLY_THROUGH_TAG             = "FlyThrough";
    public const float  INITIAL_PlANT_HEALTH        = 100f;
    public const int SCENE_COMPLETED_VALUE          = 200;
    public const int THEME_COMPLETED_VALUE          = 1;
    public const int SCORE_POWERUP_CRYSTAL          = 10500;
    public const int SCORE_POWERUP_FERTILIZER       = 4500;
    public const int SCORE_POWERUP_WATER            = 6500;
    public const int SCORE_POWERUP_ENERGY           = 5500;
    public const int SCORE_POWERUP_TRAP             = 3500;
    public const int SCORE_BOSS_BOMB                = 8500;
    public const int SCORE_USED_SPECIAL_MOVE        = 5000;
    /// <summary>
    /// InitializeDataStore enables scenes whose zero-based index is below
    /// NUMBER_DEFAULT_SCENES_ENABLED, so scenes 1 to 3 of each theme start unlocked.
    /// NUMBER_OF_SCENES_PER_THEME is embedded in each themeNameArray entry and parsed back as the
    /// scene count.
    /// </summary>
    public const int NUMBER_DEFAULT_SCENES_ENABLED  = 3;
    public const int NUMBER_OF_SCENES_PER_THEME     = 10;
    public const float MINIMUM_ENERGY_LEVEL_TO_WATER = 0f;
    public const float MINIMUM_ENERGY_LEVEL_TO_END_GAME = 0f;
    public const float NUMBER_OF_STARS              = 3f;
    public const float GAME_SPEED_UP_AMOUNT       = 25f;

    public const int MINIMUM_NUMBER_OF_STARS_TO_UNLOCK_NEXT_LEVEL   = 1;

    public const float PLAYER_REDUCED_SPEED_LEVEL                   = 0.33f;               

    public const float INITIAL_COLD_FRAME_WATERLEVEL                = 100f;
    public const float MAXIMUM_COLD_FRAME_WATERLEVEL                = 100f;

    /// <summary>
    /// Message names for Messenger; within this class only DOING_FLY_THROUGH_MESSAGE is broadcast
    /// or listened for.
    /// </summary>
    public const string FERTILISE_THE_PLANTS_MESSAGE                = "FertiliseThePlantsMessage";
    public const string WATER_THE_PLANTS_MESSAGE                    = "WaterThePlantsMessage";
    public const string WATER_THE_PLANTS_MANUALLY_MESSAGE           = "WaterThePlantsManuallyMessage";
    public const string WATERPUMP_THE_PLANTS_MESSAGE                = "WaterPumpThePlantsMessage";
    public const string ENERGISE_THE_PLAYER_MESSAGE                 = "EnergiseThePlayerMessage";
    public const string DOING_FLY_THROUGH_MESSAGE                   = "DoingFlyThroughMessage";
    public const string PAUSE_THE_GAME_MESSAGE                      = "PauseTheGameMessage";
    public const string PLAYER_CAMERA_NOW_AVAILABLE_MESSAGE         = "PlayerCameraNowAvailableMessage";
    public const string DECREMENT_COLDFRAME_MARKER_MESSAGE          = "DecrementColdFrameMarkerMessage";
    /// <summary>
    /// Each buff pairs a message name with a duration in seconds, and some add a 0.5 amount. Every
    /// duration is 15 except the special move at 4.
    /// </summary>
    public const string BUFF_BOMBS_AWAY_MESSAGE                     = "BuffBombsAwayMessage";
    public const float BUFF_BOMBS_AWAY_SECONDS                      = 15f;
    public const string BUFF_PLAYER_SPEED_UP_MESSAGE                = "BuffPlayerSpeedUpMessage";
    public const float BUFF_PLAYER_SPEED_UP_SECONDS                 = 15f;
    public const float BUFF_PLAYER_SPEED_UP_AMOUNT                  = 0.5f;
    public const string BUFF_ENEMY_SLOW_DOWN_MESSAGE                = "BuffEnemySlowDownMessage";
    public const float BUFF_ENEMY_SLOW_DOWN_SECONDS                 = 15f;
    public const float BUFF_ENEMY_SLOW_DOWN_AMOUNT                  = 0.5f;
    public const string BUFF_PLANT_INSTI_GROW_MESSAGE               = "BuffPlantInstiGrowMessage";
    public const float BUFF_PLANT_INSTI_GROW_SECONDS                = 15f;
    public const string BUFF_PLANT_SHIELD_MESSAGE                   = "BuffPlantShieldMessage";
    public const float BUFF_PLANT_SHIELD_SECONDS                    = 15f;
    public const float BUFF_PLANT_SHIELD_AMOUNT                     = 0.5f;
    public const string BUFF_PLAYER_FAST_RECHARGE_MESSAGE           = "BuffPlayerFastRechargeMessage";
    public const float BUFF_PLAYER_FAST_RECHARGE_SECONDS            = 15f;
    public const string BUFF_PLAYER_ULTIMATE_WEAPON_MESSAGE         = "BuffPlayerUltimateWeaponMessage";
    public const float BUFF_PLAYER_ULTIMATE_WEAPON_SECONDS          = 15f;
    public const float BUFF_PLAYER_ULTIMATE_WEAPON_AMOUNT           = 0.5f;
    public const string BUFF_PLAYER_SPECIAL_MOVE_MESSAGE            = "BuffPlayerSpecialMoveMessage";
    public const float BUFF_PLAYER_SPECIAL_MOVE_SECONDS             = 4f;
    public const string PLAYER_IMPLEMENT_SWAT                       = "swat";
    public const string PLAYER_IMPLEMENT_PRIMARY_GUN                = "primary_gun";
    public const string PLAYER_IMPLEMENT_WATERING_CAN               = "wateringcan";
    public const string POWERUP_AND_TOOL_EFFECT_MOUNT_POINT_0       = "Top";
    public const string POWERUP_AND_TOOL_EFFECT_MOUNT_POINT_1       = "side";
    public const string POWERUP_TRAP_NAME                           = "PowerUpTrap";
    public const int   MAX_NUMBER_OF_STORE_POWERUPS                 = 7;
    public const int   MAX_NUMBER_OF_SPECIAL_MOVES                  = 1;
    public const int   MAX_NUMBER_OF_ENEMIES_PER_COLDFRAME          = 5;

    #endregion

    #region Private Objects
    /// <summary>
    /// Scratch references that each Load or Save method refetches with GetComponent before use, so
    /// they hold whatever component was fetched last.
    /// </summary>
    private GameScene gsh;
    private GameTheme gth;
    private GameOptions gmo;
    /// <summary>
    /// Entries have the form scene count, newline, theme name, e.g. "10\nCabbageCapers". Awake
    /// builds them, and SaveGameTheme and InitializeDataStore split them back apart.
    /// </summary>
    private List<string> themeNameArray;
    /// <summary>
    /// Stay at 1 until the first GetXScalingRatio, GetYScalingRatio or ScaleTheRect call computes
    /// them from the screen size.
    /// </summary>
    private static float xScalingRatio = 1f;
    private static float yScalingRatio = 1f;
    private List<string> robotNameArray;
    private List<string> difficultyNameArray;
    /// <summary>
    /// Design resolution the GUI rectangles are laid out for; changing these after a ratio is
    /// cached does not affect that ratio.
    /// </summary>
    public static float nativeWidth         = 2560f; //widescreen
    public static float nativeHeight        = 1600f; //widescreen
    /// <summary>
    /// Static, so one flag is shared by all instances and readable without one; starts true.
    /// </summary>
    private static bool doingFlyThrough     = true;
    #endregion

    /// <summary>
    /// The enum member name is the robot part of every theme and scene save key.
    /// </summary>
    public static string GetRobotName(RobotId id)
    {
        return (id.ToString());
    }

    /// <summary>
    /// One name per RobotId member in declaration order, so InitializeDataStore seeds records for
    /// each robot.
    /// </summary>
    private List<string> GetRobotNames()
    {
        List<string> names = new List<string>();
        foreach (RobotId id in Enum.GetValues(typeof(RobotId)))
        {
            names.Add(id.ToString());
        }
        return names;
    }

    public static string GetThemeName(ThemeId id)
    {
        return (id.ToString());
    }

    /// <summary>
    /// string.Split() with no arguments splits on whitespace, newline included, so an entry such as
    /// "10\nPirateCove" later splits into ["10", "PirateCove"].
    /// </summary>
    private List<string> GetThemeNames()
    {
        List<string> names = new List<string>();
        foreach (ThemeId id in Enum.GetValues(typeof(ThemeId)))
        {
            names.Add(NUMBER_OF_SCENES_PER_THEME + "\n" + id.ToString() );
        }
        return names;
    }

    public static string GetDifficultyName(DifficultyId id)
    {
        return (id.ToString());
    }

    private List<string> GetDifficultyNames()
    {
        List<string> names = new List<string>();
        foreach (DifficultyId id in Enum.GetValues(typeof(DifficultyId)))
        {
            names.Add(id.ToString());
        }
        return names;
    }

    /// <summary>
    /// Setting false stores the flag and then broadcasts DOING_FLY_THROUGH_MESSAGE with false.
    /// Setting true only stores it. Enabled GameSettings instances subscribe to that message in
    /// OnEnable.
    /// </summary>
    public static bool DoingFlyThrough      
    {
        get {  return doingFlyThrough; }
        
        set {
                doingFlyThrough = value;
                if (!value) 
                {
			        Messenger<bool>.Broadcast(GameSettings.DOING_FLY_THROUGH_MESSAGE,false, MessengerMode.REQUIRE_LISTENER);	
		        }
                
        }
    }

    /// <summary>
    /// OnDisable removes the same handler, and Unity calls it when the object is destroyed, so a
    /// destroyed duplicate drops its subscription.
    /// </summary>
    public void OnEnable() 
    {
	    Messenger<bool>.AddListener(GameSettings.DOING_FLY_THROUGH_MESSAGE, OnDoingFlyThrough);
    }
	
    public void OnDisable() 
    {
	    Messenger<bool>.RemoveListener(GameSettings.DOING_FLY_THROUGH_MESSAGE, OnDoingFlyThrough);
    }

    private void OnDoingFlyThrough(bool state) 
    {
        if (!state)
        {
        }
    }


    /// <summary>
    /// The name lists are built before the singleton check, so even a duplicate that is about to be
    /// destroyed fills them. The first instance is kept across scene loads; every later one
    /// destroys its whole GameObject, including any other components on it.
    /// </summary>
    void Awake() {
        themeNameArray      = GetThemeNames();
        robotNameArray      = GetRobotNames();
        difficultyNameArray = GetDifficultyNames();

        if ( !GameSettingsExists ) 
        {
            DontDestroyOnLoad(gameObject);
            GameSettingsExists = true;
        }
        else 
        {
            Destroy(gameObject);
        }
    }

    void Start() 
    {
    }

    /// <summary>
    /// Reads each option from its GameOptions_ key into the GameOptions component. Booleans are
    /// stored as the text TRUE or FALSE, so any other text or a missing key reads as false. Missing
    /// numeric keys read as 0, so an empty store gives zero volumes, PC1CurrentRobot and Easy.
    /// </summary>
    public void LoadGameOptions()
    {
        gmo = gameObject.GetComponent<GameOptions>();
        gmo.AudioFxVolumeLevel = PlayerPrefs.GetFloat("GameOptions_AudioFxVolumeLevel");
        if (PlayerPrefs.GetString("GameOptions_MusicEnable") == "TRUE")
        {
            gmo.MusicEnable = true;
        }
        else
        {
            gmo.MusicEnable = false;
        }

        gmo.MusicVolumeLevel = PlayerPrefs.GetFloat("GameOptions_MusicVolumeLevel");
        
        if (PlayerPrefs.GetString("GameOptions_SoundFxEnable") == "TRUE")
        {
            gmo.SoundFxEnable = true;
        }
        else
        {
            gmo.SoundFxEnable = false;
        }

        gmo.DesignLayout = PlayerPrefs.GetInt("GameOptions_DesignLayout");

        if (PlayerPrefs.GetString("GameOptions_IsRightHanded") == "TRUE")
        {
            gmo.IsRightHanded = true;
        }
        else
        {
            gmo.IsRightHanded = false;
        }

        if (PlayerPrefs.GetString("GameOptions_DoFlyThrough") == "TRUE")
        {
            gmo.DoFlyThrough = true;
        }
        else
        {
            gmo.DoFlyThrough = false;
        }

        if (PlayerPrefs.GetString("GameOptions_DisplayMiniMap") == "TRUE")
        {
            gmo.DisplayMiniMap = true;
        }
        else
        {
            gmo.DisplayMiniMap = false;
        }

        // Stored integers are cast back without a range check; an out-of-range integer becomes an
        // unnamed enum value rather than an error.
        gmo.CurrentlySelectedRobot = (RobotId)PlayerPrefs.GetInt("GameOptions_CurrentRobot");
        gmo.GameDifficulty = (DifficultyId)PlayerPrefs.GetInt("GameOptions_GameDifficulty");
        
    }

    /// <summary>
    /// Mirrors LoadGameOptions with the same keys: booleans are written as TRUE or FALSE text and
    /// enums as their integer values.
    /// </summary>
    public void SaveGameOptions()
    {
        gmo = gameObject.GetComponent<GameOptions>();
        PlayerPrefs.SetFloat("GameOptions_AudioFxVolumeLevel",gmo.AudioFxVolumeLevel);

        if (gmo.MusicEnable)
        {
            PlayerPrefs.SetString("GameOptions_MusicEnable", "TRUE");
        }
        else
        {
            PlayerPrefs.SetString("GameOptions_MusicEnable", "FALSE");
        }

        PlayerPrefs.SetFloat("GameOptions_MusicVolumeLevel", gmo.MusicVolumeLevel);

        if (gmo.SoundFxEnable)
        {
            PlayerPrefs.SetString("GameOptions_SoundFxEnable", "TRUE");
        }
        else
        {
            PlayerPrefs.SetString("GameOptions_SoundFxEnable", "FALSE");
        }

        PlayerPrefs.SetInt("GameOptions_DesignLayout",gmo.DesignLayout);

        if (gmo.IsRightHanded)
        {
            PlayerPrefs.SetString("GameOptions_IsRightHanded", "TRUE");
        }
        else
        {
            PlayerPrefs.SetString("GameOptions_IsRightHanded", "FALSE");
        }

        if (gmo.DoFlyThrough)
        {
            PlayerPrefs.SetString("GameOptions_DoFlyThrough", "TRUE");
        }
        else
        {
            PlayerPrefs.SetString("GameOptions_DoFlyThrough", "FALSE");
        }

        if (gmo.DisplayMiniMap)
        {
            PlayerPrefs.SetString("GameOptions_DisplayMiniMap", "TRUE");
        }
        else
        {
            PlayerPrefs.SetString("GameOptions_DisplayMiniMap", "FALSE");
        }

        PlayerPrefs.SetInt("GameOptions_CurrentRobot", (int) gmo.CurrentlySelectedRobot);
        PlayerPrefs.SetInt("GameOptions_GameDifficulty", (int)gmo.GameDifficulty);

    }

    /// <summary>
    /// Keys join the theme name, a field suffix, the robot and the difficulty, e.g.
    /// PirateCove_Completed_PC2FemaleRobot_Hard. Each theme therefore has a separate record per
    /// robot and difficulty. Values overwrite the shared GameTheme component. If PlayerPrefs
    /// throws, fields read before the failure keep their new values and the rest keep their old
    /// ones; the error is only logged.
    /// </summary>
    public void LoadGameTheme(string themeName, string robotName, string difficulty)
    {
        string key = "_" + robotName + "_" + difficulty;
        gth = gameObject.GetComponent<GameTheme>();
        try
        {
            if (PlayerPrefs.GetString(themeName + "_Completed" + key) == "TRUE") 
            {
                gth.Completed = true;
            } 
            else 
            {
                gth.Completed = false;
            }

            if (PlayerPrefs.GetString(themeName + "_Enabled" + key) == "TRUE") 
            {
                gth.Enabled = true;
            }
            else
            {
                gth.Enabled = false;
            }

            gth.Score     = PlayerPrefs.GetInt(themeName + "_Score" + key );
            gth.Stars     = PlayerPrefs.GetInt(themeName + "_Stars" + key );
            gth.ThemeDifficulty = PlayerPrefs.GetInt(themeName + "_ThemeDifficulty" + key);
            gth.numberOfScenes  = PlayerPrefs.GetInt(themeName + "_NumberOfScenes" + key);
            gth.Name = PlayerPrefs.GetString(themeName + "_ThemeName" + key);

        }
        catch (PlayerPrefsException e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Before writing, the scene count is looked up in themeNameArray by exact theme name. For
    /// "10\nPirateCove", Split gives ["10", "PirateCove"] and numberOfScenes becomes 10. If no
    /// entry matches, the component's current numberOfScenes is saved. Each field is then written
    /// under the keys LoadGameTheme reads, after any earlier entry for that key is deleted.
    /// </summary>
    public void SaveGameTheme(string themeName, string robotName, string difficulty)
    {
        string key = "_" + robotName + "_" + difficulty;
        // let's get the number of scenes for this game from the theme name array
        gth = gameObject.GetComponent<GameTheme>();
        foreach (var  item  in themeNameArray) 
        {
            string[] line = item.Split();
            if (themeName == line[1])
            {
                gth.numberOfScenes = int.Parse(line[0]);
                break;//jump out of the for loop as we have found the value
            }
        }

        if (PlayerPrefs.HasKey(themeName + "_Completed" + key))
        {
            PlayerPrefs.DeleteKey(themeName + "_Completed" + key);
        }

        if (gth.Completed) 
        {
            PlayerPrefs.SetString(themeName + "_Completed" + key, "TRUE");
        } 
        else 
        {
            PlayerPrefs.SetString(themeName + "_Completed" + key, "FALSE");
        }

        if (PlayerPrefs.HasKey(themeName + "_Enabled" + key))
        {
            PlayerPrefs.DeleteKey(themeName + "_Enabled" + key);
        }

        if (gth.Enabled) 
        {
            PlayerPrefs.SetString(themeName + "_Enabled" + key, "TRUE");
        }
        else
        {
            PlayerPrefs.SetString(themeName + "_Enabled" + key, "FALSE");
        }

        if (PlayerPrefs.HasKey(themeName + "_Score" + key)) 
        {
            PlayerPrefs.DeleteKey(themeName + "_Score" + key);
        }

        PlayerPrefs.SetInt(themeName + "_Score" + key, gth.Score);

        if (PlayerPrefs.HasKey(themeName + "_Stars" + key))
        {
            PlayerPrefs.DeleteKey(themeName + "_Stars" + key);
        }

        PlayerPrefs.SetInt(themeName + "_Stars" + key, gth.Stars);

        if (PlayerPrefs.HasKey(themeName + "_ThemeDifficulty" + key))
        {
            PlayerPrefs.DeleteKey(themeName + "_ThemeDifficulty" + key);
        }

        PlayerPrefs.SetInt(themeName + "_ThemeDifficulty" + key, gth.ThemeDifficulty);

        if (PlayerPrefs.HasKey(themeName + "_NumberOfScenes" + key))
        {
            PlayerPrefs.DeleteKey(themeName + "_NumberOfScenes" + key);
        }

        PlayerPrefs.SetInt(themeName + "_NumberOfScenes" + key, gth.numberOfScenes);

        if (PlayerPrefs.HasKey(themeName + "_ThemeName" + key))
        {
            PlayerPrefs.DeleteKey(themeName + "_ThemeName" + key);
        }

        PlayerPrefs.SetString(themeName + "_ThemeName" + key, gth.Name);

       
    }

    /// <summary>
    /// Writes the shared GameScene component under the scene name, a field suffix and the robot and
    /// difficulty, e.g. CabbageCapers_Scene_2_starsObtained_PC1CurrentRobot_Easy. LoadGameScene
    /// reads the same six keys.
    /// </summary>
    public void SaveGameScene(string sceneName, string robotName, string difficulty)
    {
        string key      = "_" + robotName + "_" + difficulty;
        gsh             = gameObject.GetComponent<GameScene>();

        if (PlayerPrefs.HasKey(sceneName + "_sceneDifficulty" + key)) 
        {
            PlayerPrefs.DeleteKey(sceneName + "_sceneDifficulty" + key);
        }

        PlayerPrefs.SetInt(sceneName + "_sceneDifficulty" + key, gsh.SceneDifficulty);

        if (PlayerPrefs.HasKey(sceneName + "_sceneName" + key))
        {
            PlayerPrefs.DeleteKey(sceneName + "_sceneName" + key);
        }

        PlayerPrefs.SetString(sceneName + "_sceneName" + key, gsh.Name);

        if (PlayerPrefs.HasKey(sceneName + "_completed" + key))
        {
            PlayerPrefs.DeleteKey(sceneName + "_completed" + key);
        }

        if (gsh.completed)
        {
            PlayerPrefs.SetString(sceneName + "_completed" + key, "TRUE");
        }
        else
        {
            PlayerPrefs.SetString(sceneName + "_completed" + key, "FALSE");
        }

        if (PlayerPrefs.HasKey(sceneName + "_starsObtained" + key))
        {
            PlayerPrefs.DeleteKey(sceneName + "_starsObtained" + key);
        }

        PlayerPrefs.SetInt(sceneName + "_starsObtained" + key, gsh.Stars);

        if (PlayerPrefs.HasKey(sceneName + "_scoreObtained" + key))
        {
            PlayerPrefs.DeleteKey(sceneName + "_scoreObtained" + key);
        }
        PlayerPrefs.SetInt(sceneName + "_scoreObtained" + key, gsh.Score);

        if (PlayerPrefs.HasKey(sceneName + "_Enabled" + key))
        {
            PlayerPrefs.DeleteKey(sceneName + "_Enabled" + key);
        }

        if (gsh.Enabled) 
        {
            PlayerPrefs.SetString(sceneName + "_Enabled" + key, "TRUE");
        }
        else
        {
            PlayerPrefs.SetString(sceneName + "_Enabled" + key, "FALSE");
        }
    }

    /// <summary>
    /// Copies the six stored scene values into the shared GameScene component; missing keys give 0
    /// for numbers and false for flags. A PlayerPrefsException is logged, and fields after the
    /// failing read keep their previous values.
    /// </summary>
    public void LoadGameScene(string sceneName, string robotName, string difficulty)
    {
        
        string key  = "_" + robotName + "_" + difficulty;
        gsh         = gameObject.GetComponent<GameScene>();
        try
        {
            gsh.SceneDifficulty = PlayerPrefs.GetInt(sceneName + "_sceneDifficulty" + key);
            gsh.Name            = PlayerPrefs.GetString(sceneName + "_sceneName" + key);

            if (PlayerPrefs.GetString(sceneName + "_completed" + key) == "TRUE") 
            {
                gsh.Completed = true;
            } 
            else 
            {
                gsh.Completed = false;
            } 

            gsh.Stars               = PlayerPrefs.GetInt(sceneName + "_starsObtained" + key);
            gsh.Score               = PlayerPrefs.GetInt(sceneName + "_scoreObtained" + key );

            if (PlayerPrefs.GetString(sceneName + "_Enabled" + key) == "TRUE")
            {
                gsh.Enabled = true;
            }
            else
            {
                gsh.Enabled = false;
            }
        }
        catch (PlayerPrefsException e)
        {
            Debug.Log("File Not Written Properly (" + e.Message + ")");
        }
    }

    /// <summary>
    /// Must run after Awake, because InitializeDataStore walks the name lists built there. The
    /// AppFirstRun marker is created as TRUE only when absent, and InitializeDataStore sets it to
    /// FALSE after seeding. Seeding therefore happens once per store, and later calls only load the
    /// options.
    /// </summary>
    public void FirstLoadCheck()
    {
        if (!PlayerPrefs.HasKey("AppFirstRun"))
        {
            //this means that the app has never been run before!
            PlayerPrefs.SetString("AppFirstRun", "TRUE");
        }

        InitializeDataStore();
       
    }

    /// <summary>
    /// On the first run this writes one theme record plus one record per scene for every theme,
    /// robot and difficulty. With 4 themes, 4 robots and 3 difficulties that is 48 theme records
    /// and 480 scene records. The same GameTheme and GameScene components are filled and saved
    /// again for each combination.
    /// </summary>
    private void InitializeDataStore()
    {
        if (PlayerPrefs.GetString("AppFirstRun") == "TRUE")
        {
            gth = gameObject.GetComponent<GameTheme>();
            gsh = gameObject.GetComponent<GameScene>();
            foreach (var themeItem in themeNameArray)
            {
                string[] line = themeItem.Split();
                
                gth.Completed   = false;

                // Only CabbageCapers starts enabled; every other theme starts locked.
                if(line[1] == GetThemeName(ThemeId.CabbageCapers)) 
                {
                    gth.Enabled     = true;
                }
                else
                {
                    gth.Enabled     = false;
                }

                gth.Name        = line[1];
                // Parses the count from an entry such as "10\nHotHotDesert"; SaveGameTheme
                // recomputes the same value from themeNameArray.
                gth.numberOfScenes = int.Parse(line[0]);
                gth.Score       = 0;
                gth.Stars       = 0;
                gth.ThemeDifficulty = 100;

                foreach (var robotItem in robotNameArray)
                {
                    foreach (var difficultyItem in difficultyNameArray)
                    {
                       
                        SaveGameTheme(line[1], robotItem, difficultyItem);

                        // gth.numberOfScenes is the value SaveGameTheme just set, 10 for every
                        // theme.
                        for (int j = 0; j < gth.numberOfScenes; j++)
                        {
                            gsh.Completed = false;

                            // With 3 default scenes, j = 0, 1 and 2 (scenes 1 to 3) start enabled
                            // and j = 3 to 9 start disabled.
                            if ( j < NUMBER_DEFAULT_SCENES_ENABLED) 
                            {
                                gsh.Enabled = true;
                            }
                            else
                            {
                                gsh.Enabled = false;
                            }

                            gsh.SceneDifficulty = 100;
                            gsh.Score = 0;
                            gsh.ScorePossible = 1000;
                            gsh.Stars = 0;
                            gsh.StarsPossible = 5;
                            // Scene numbers are 1-based, e.g. WinterWorries_Scene_1 to
                            // WinterWorries_Scene_10. This name is both the stored Name and the
                            // key prefix.
                            gsh.Name = gth.Name + "_Scene_" + (j + 1).ToString();
                            SaveGameScene(gsh.Name, robotItem, difficultyItem);


                        }
                    }
                    
                }

            }

            //ok so we need to do the game settings here now !
            gmo = gameObject.GetComponent<GameOptions>();
            // Fields not set here, such as DesignLayout and CurrentlySelectedRobot, are saved with
            // whatever the GameOptions component already holds.
            gmo.AudioFxVolumeLevel = 0.5f;
            gmo.MusicVolumeLevel = 0.5f;
            gmo.SoundFxEnable = true;
            gmo.MusicEnable = true;
            gmo.IsRightHanded = true;
            gmo.DoFlyThrough = true;
            gmo.DisplayMiniMap = true;            
            gmo.GameDifficulty = DifficultyId.Easy;

            // The marker is set to FALSE before the options are saved, so later FirstLoadCheck
            // calls take the load branch.
            PlayerPrefs.SetString("AppFirstRun", "FALSE");
            SaveGameOptions();
        }
        else
        {
            //So we don't have to load anything in here but we may have to reload our game options if we wish.
            LoadGameOptions();
        }
    }

    //load the music volume setting
    public static float GetMusicVolume() {
        // The 0.5 fallback is returned only if PlayerPrefs throws. The integer stored under MU
        // (default 50) is assigned to a float before dividing, so 75 gives 0.75 instead of integer
        // division's 0. The MU and FX keys are separate from the GameOptions_ volume keys used by
        // LoadGameOptions.
        float volume = 0.5f;
        try
        {
            volume = PlayerPrefs.GetInt("MU", 50); //parameter 2 is the default value.
            volume = volume / 100;
        }
        catch (PlayerPrefsException pe)
        {
            Debug.LogException(pe);
        }
        return volume;
    }

    public static void SetMusicVolume(float val) {
        try
        {
            // The stored value is an integer on a 0 to 100 scale, and GetMusicVolume divides it by
            // 100, so the 0 to 1 value is scaled by 100 first; Convert.ToInt16 rounds to the nearest
            // whole number with halves going to even. Values outside the Int16 range throw
            // OverflowException, which this catch does not take.
            PlayerPrefs.SetInt("MU", System.Convert.ToInt16(val * 100));
            PlayerPrefs.Save();
        }
        catch (PlayerPrefsException pe)
        {
            Debug.LogException(pe);
        }
    }

    //load the sound fx setting
    public static float GetSoundFxVolume() {
        // Same scheme as GetMusicVolume under the FX key; an absent key gives 50 / 100 = 0.5.
        float volume = 0.5f;
        try
        {
            volume = PlayerPrefs.GetInt("FX", 50);
            volume = volume / 100;
        }
        catch (PlayerPrefsException pe)
        {
            Debug.LogException(pe);
        }
        return volume;
    }

    public static void SetSoundFxVolume(float val)
    {
        try
        {
            // Same 0 to 100 encoding as SetMusicVolume, e.g. 0.42 is stored as 42 and flushed at
            // once with PlayerPrefs.Save.
            PlayerPrefs.SetInt("FX", System.Convert.ToInt16(val * 100));
            PlayerPrefs.Save();
        }
        catch (PlayerPrefsException pe)
        {
            Debug.LogException(pe);
        }
    }

    /// <summary>
    /// Fills whichever ratio is not yet computed, using the same flags as GetXScalingRatio and
    /// GetYScalingRatio, so all three paths cache the same values. Screen.width is an int but
    /// nativeWidth is a float, so the division is floating point: 1280 / 2560 gives 0.5.
    /// </summary>
    private static void CalculateScalingRatio()
    {
        if (!haveSetXScalingRatio)
        {
            haveSetXScalingRatio = true;
            xScalingRatio = Screen.width / nativeWidth;
        }

        if (!haveSetYScalingRatio)
        {
            haveSetYScalingRatio = true;
            yScalingRatio = Screen.height / nativeHeight;
        }
    }


    /// <summary>
    /// Same one-time calculation for the X ratio alone; a 1920-wide screen gives 1920 / 2560 =
    /// 0.75.
    /// </summary>
    public static float GetXScalingRatio()
    {
        if(!haveSetXScalingRatio) 
        {
            haveSetXScalingRatio = true;
            xScalingRatio = Screen.width / nativeWidth;
        }

        return xScalingRatio;
    }

    /// <summary>
    /// Same one-time calculation for the Y ratio alone; a 1080-high screen gives 1080 / 1600 =
    /// 0.675.
    /// </summary>
    public static float GetYScalingRatio()
    {
        if(!haveSetYScalingRatio) 
        {
            haveSetYScalingRatio = true;
            yScalingRatio = Screen.height / nativeHeight;
        }
        return yScalingRatio;
    }

    /// <summary>
    /// Unlike the cached ratios, this is the screen's width over height, computed on every call and
    /// independent of the native size. 1920 by 1080 gives about 1.778.
    /// </summary>
    public static float GetScalingRatio() {
        return (float)Screen.width / (float)Screen.height;
    }

    /// <summary>
    /// Wraps the four values in a Rect and scales it with the overload below.
    /// </summary>
    public static Rect ScaleTheRect(float x, float y, float width, float height)
    {
        return ScaleTheRect(new Rect(x, y, width, height));
    }

    /// <summary>
    /// Works on a copy, so the caller's Rect is unchanged. Position and size are scaled separately
    /// on each axis, so shapes stretch when the screen's aspect differs from 2560 by 1600. On 1920
    /// by 1080, Rect(100, 200, 400, 100) becomes (75, 135, 300, 67.5).
    /// </summary>
    public static Rect ScaleTheRect(Rect rect)
    {
        CalculateScalingRatio();

        Rect newRect    = new Rect(rect);
        newRect.width  *= xScalingRatio;
        newRect.height *= yScalingRatio;
        newRect.x      *= xScalingRatio;
        newRect.y      *= yScalingRatio;

        return newRect;

    }
 
}
