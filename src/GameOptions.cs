/*
 * Holds the player's option values (music and effects volume and their on/off switches, layout
 * choice, selected robot, handedness, fly-through, minimap and difficulty) as a component whose
 * Awake resets every one of them to a default. Other code reads and writes them through the
 * properties, which pass values straight to the backing fields, except DesignLayout, which
 * converts between the private enum and an int. Because Awake assigns every field, values typed
 * into the public fields in the inspector are replaced when the component loads.
 */
using UnityEngine;

public class GameOptions : MonoBehaviour
{
    public float _musicVolumeLevel;
    public float _audioFxVolumeLevel;
    public bool _musicEnable;
    public bool _soundFxEnable;

    /// <summary>
    /// Private, so code outside this class sees the layout only as the int 0 to 4 exposed by
    /// DesignLayout.
    /// </summary>
    private enum InGameLayoutDesign
    {
        DesignOptionDefault,
        DesignOptionA,
        DesignOptionB,
        DesignOptionC,
        DesignOptionD
    }

    private InGameLayoutDesign _designLayout;

    private GameSettings.RobotId _currentlySelectedRobot;

    private bool _isRightHanded;

    private bool _doFlyThrough;

    private bool _displayMiniMap;

    public GameSettings.DifficultyId _gameDifficulty;

    private void Awake()
    {
        // Volumes start at the midpoint; no setter below limits the range, so any float passed in
        // is stored unchanged.
        _musicVolumeLevel = 0.5F;
        _audioFxVolumeLevel = 0.5F;
        _musicEnable = true;
        _soundFxEnable = true;
        _designLayout = InGameLayoutDesign.DesignOptionDefault;
        _currentlySelectedRobot = GameSettings.RobotId.PC1CurrentRobot;
        _isRightHanded = true;
        _doFlyThrough = true;
        _displayMiniMap = true;
        _gameDifficulty = GameSettings.DifficultyId.Easy;
    }


    public float MusicVolumeLevel
    {
        get
        {
            return _musicVolumeLevel;
        }

        set
        {
            _musicVolumeLevel = value;
        }
    }

    public float AudioFxVolumeLevel
    {
        get
        {
            return _audioFxVolumeLevel;
        }

        set
        {
            _audioFxVolumeLevel = value;
        }
    }

    public bool MusicEnable
    {
        get
        {
            return _musicEnable;
        }

        set
        {
            _musicEnable = value;
        }
    }

    public bool SoundFxEnable
    {
        get
        {
            return _soundFxEnable;
        }

        set
        {
            _soundFxEnable = value;
        }
    }

    /// <summary>
    /// Maps Default, A, B, C and D to 0, 1, 2, 3 and 4. The setter casts the int straight to the
    /// enum with no range check, so setting 7 stores an undefined enum value that the getter's
    /// default branch reads back as 0; setting -1 does the same.
    /// </summary>
    public int DesignLayout
    {
        get
        {
            switch (_designLayout)
            {
                case InGameLayoutDesign.DesignOptionA:
                    return 1;
                case InGameLayoutDesign.DesignOptionB:
                    return 2;
                case InGameLayoutDesign.DesignOptionC:
                    return 3;
                case InGameLayoutDesign.DesignOptionD:
                    return 4;
                default:
                    return 0;
            }
        }

        set
        {
            _designLayout = (InGameLayoutDesign)value;
        }
    }

    public GameSettings.RobotId CurrentlySelectedRobot
    {
        get
        {
            return _currentlySelectedRobot;
        }
        set
        {
            _currentlySelectedRobot = value;
        }
    }

    public bool IsRightHanded
    {
        get
        {
            return _isRightHanded;
        }
        set
        {
            _isRightHanded = value;
        }
    }

    public bool DoFlyThrough
    {
        get
        {
            return _doFlyThrough;
        }

        set
        {
            _doFlyThrough = value;
        }
    }

    public bool DisplayMiniMap
    {
        get
        {
            return _displayMiniMap;
        }

        set
        {
            _displayMiniMap = value;
        }
    }
    public GameSettings.DifficultyId GameDifficulty
    {
        get
        {
            return _gameDifficulty;
        }

        set
        {
            _gameDifficulty = value;
        }
    }
}
