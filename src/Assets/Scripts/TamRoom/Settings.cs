/*
 * Four on/off options are stored in PlayerPrefs, and an unset key reads as on. Instance returns
 * the existing Settings, or creates one when none exists. Awake keeps the first copy across scene
 * loads and removes any later component. DrawGUI must be called from OnGUI each frame while
 * ShowSettingsGUI is set; its buttons flip and save the options, and it reports when Credits is
 * picked.
 */
using UnityEngine;

/// <summary>
/// The player's options, kept in PlayerPrefs under their own names (1 = on, the default).
/// There is one Settings for the whole game: Instance finds it, or makes it the first time
/// it is asked for, so it can be read from any Awake.
/// </summary>
public class Settings : MonoBehaviour
{
    #region Fields

    private const string PlayBackgroundMusicKey = "PlayBackgroundMusic";
    private const string PlaySoundEffectsKey = "PlaySoundEffects";
    private const string ShowTutorialsKey = "ShowTutorials";
    private const string UseInternetKey = "UseInternet";

    private static Settings instance;

    [SerializeField]
    private GUISkin settingsSkin;
    [SerializeField]
    private Rect windowRect = new Rect(390, 110, 500, 500);

    #endregion Fields

    #region Properties

    public static Settings Instance
    {
        get
        {
            // If no object is found, AddComponent runs Awake at once while instance is still null,
            // so that Awake also sets instance and calls DontDestroyOnLoad.
            if(instance == null)
            {
                instance = FindObjectOfType<Settings>();
                if(instance == null)
                {
                    GameObject settingsObject = new GameObject("Settings");
                    instance = settingsObject.AddComponent<Settings>();
                }
            }
            return instance;
        }
    }

    public bool PlayBackgroundMusic
    {
        get { return getFlag(PlayBackgroundMusicKey); }
        private set { setFlag(PlayBackgroundMusicKey, value); }
    }

    public bool PlaySoundEffects
    {
        get { return getFlag(PlaySoundEffectsKey); }
        private set { setFlag(PlaySoundEffectsKey, value); }
    }

    public bool ShowTutorials
    {
        get { return getFlag(ShowTutorialsKey); }
        private set { setFlag(ShowTutorialsKey, value); }
    }

    public bool UseInternet
    {
        get { return getFlag(UseInternetKey); }
        private set { setFlag(UseInternetKey, value); }
    }

    public bool ShowSettingsGUI { get; set; }

    #endregion Properties

    #region Methods

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            // Only the first one counts.
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Draws the settings window while ShowSettingsGUI is set. Call it from OnGUI.
    /// </summary>
    /// <returns>True when the player picked Credits.</returns>
    public bool DrawGUI()
    {
        if(!ShowSettingsGUI)
        {
            return false;
        }

        bool creditsPicked = false;
        // The caller's skin is saved here and restored at the end, so other OnGUI code keeps its
        // own look.
        GUISkin previousSkin = GUI.skin;
        if(settingsSkin != null)
        {
            GUI.skin = settingsSkin;
        }
        // windowRect is in 1280x720 design units. On a 1920x1080 screen the scale is 1.5, so the
        // box draws at (585, 165) with a size of 750x750 pixels.
        Utility.SetGUIScalingMatrix();

        GUI.Box(windowRect, "Settings");
        // The area is inset by 20 at the sides, 40 at the top and 20 at the bottom. With the
        // default rectangle this gives (410, 150, 460, 440).
        GUILayout.BeginArea(new Rect(windowRect.x + 20, windowRect.y + 40, windowRect.width - 40, windowRect.height - 60));
        GUILayout.BeginVertical();

        if(GUILayout.Button(flagLabel("Music", PlayBackgroundMusic)))
        {
            // The setter writes and saves the new value immediately. Turning music off fades out
            // whatever is playing; turning it on starts nothing here.
            PlayBackgroundMusic = !PlayBackgroundMusic;
            if(!PlayBackgroundMusic)
            {
                stopMusic();
            }
        }
        if(GUILayout.Button(flagLabel("Sound Effects", PlaySoundEffects)))
        {
            PlaySoundEffects = !PlaySoundEffects;
        }
        if(GUILayout.Button(flagLabel("Tutorials", ShowTutorials)))
        {
            ShowTutorials = !ShowTutorials;
        }
        if(GUILayout.Button(flagLabel("Internet", UseInternet)))
        {
            UseInternet = !UseInternet;
        }

        GUILayout.FlexibleSpace();

        if(GUILayout.Button("Credits"))
        {
            // The window closes, and true is returned for this call only, so the caller must act
            // on it straight away.
            ShowSettingsGUI = false;
            creditsPicked = true;
        }
        if(GUILayout.Button("Close"))
        {
            ShowSettingsGUI = false;
        }

        GUILayout.EndVertical();
        GUILayout.EndArea();

        Utility.ResetGUIScalingMatrix();
        GUI.skin = previousSkin;

        return creditsPicked;
    }

    private static string flagLabel(string name, bool on)
    {
        return name + (on ? ": On" : ": Off");
    }

    private static bool getFlag(string key)
    {
        // Any stored value other than 1 reads as off.
        return PlayerPrefs.GetInt(key, 1) == 1;
    }

    private static void setFlag(string key, bool on)
    {
        PlayerPrefs.SetInt(key, on ? 1 : 0);
        PlayerPrefs.Save();
    }

    private static void stopMusic()
    {
        // Only tracks that are playing are faded; a fade-out stops its AudioSource once the volume
        // reaches zero.
        BackgroundMusic[] music = FindObjectsOfType<BackgroundMusic>();
        for(int i = 0; i < music.Length; i++)
        {
            if(music[i].IsPlaying())
            {
                music[i].FadeMusicOut();
            }
        }
    }

    #endregion Methods
}
