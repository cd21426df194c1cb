/*
 * Static access point for the game's managers. One persistent GameObject carries all ten manager
 * components, and its Awake caches each in a static field behind a read-only property, so any
 * script can write Managers.Audio, Managers.Time and so on. Only the first instance registers.
 * Until that Awake runs, every property returns null.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add each listed manager along with this component, so each
/// GetComponent in Awake finds one.
/// </summary>
[RequireComponent(typeof(GameManager))]
[RequireComponent(typeof(LocalizationTextManager))]
[RequireComponent(typeof(AudioManager))]
[RequireComponent(typeof(ControlsManager))]
[RequireComponent(typeof(DataManager))]
[RequireComponent(typeof(PlayerPrefsManager))]
[RequireComponent(typeof(TimeManager))]
[RequireComponent(typeof(CameraManager))]
[RequireComponent(typeof(LevelManager))]
[RequireComponent(typeof(ScreenManager))]
public class Managers : MonoBehaviour
{
    private static CameraManager cameraManager;
    public static CameraManager Camera { get { return cameraManager; } }

    private static TimeManager timeManager;
    /// <summary>
    /// Inside this class a bare Time, Screen or Camera means these properties, not the UnityEngine
    /// classes.
    /// </summary>
    public static TimeManager Time { get { return timeManager; } }

    private static ControlsManager controlsManager;
    public static ControlsManager Controls { get { return controlsManager; } }

    private static GameManager gameManager;
    public static GameManager Game { get { return gameManager; } }

    private static ScreenManager screenManager;
    public static ScreenManager Screen { get { return screenManager; } }
    
    private static AudioManager soundManager;
    public static AudioManager Audio { get { return soundManager; } }

    private static DataManager dataManager;
    public static DataManager Data { get { return dataManager; } }

    private static PlayerPrefsManager playerPrefsManager;
    public static PlayerPrefsManager Settings { get { return playerPrefsManager; } }

    private static LocalizationTextManager localizationTextManager;
    public static LocalizationTextManager LocalizationText { get { return localizationTextManager; } }

    private static LevelManager levelManager;
    public static LevelManager Level { get { return levelManager; } }

    private static Managers instance;


    void Awake()
    {
        Application.targetFrameRate = 50;
        // Unity's bool conversion is false for null and for destroyed objects, so a new instance
        // takes over once the old one is gone.
        if ((bool)instance)
        {
            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so returning stops the duplicate from
            // overwriting the static fields.
            return;
        }
        instance = this;

        timeManager = GetComponent<TimeManager>();
        cameraManager = GetComponent<CameraManager>();
        soundManager = GetComponent<AudioManager>();
        playerPrefsManager = GetComponent<PlayerPrefsManager>();
        dataManager = GetComponent<DataManager>();
        localizationTextManager = GetComponent<LocalizationTextManager>();
        controlsManager = GetComponent<ControlsManager>();
        gameManager = GetComponent<GameManager>();
        screenManager = GetComponent<ScreenManager>();
        levelManager = GetComponent<LevelManager>();

        // The object survives scene loads, so a copy placed in a later scene finds instance
        // already set.
        DontDestroyOnLoad(gameObject);
    }
}
