using UnityEngine;

/// <summary>
/// Purpose of this class is give access to player/tam/player character
/// and also for him to control game over and some events.
/// </summary>
[RequireComponent(typeof(TamPlayerStats))]
[RequireComponent(typeof(DateTime))]
public class TamControl : MonoBehaviour
{
    /// <summary>
    /// These statics are set in Awake and stay null until it has run.
    /// </summary>
    public static TamControl Control
    {
        get;
        private set;
    }

    /// <summary>
    /// Can use static to have access to TamControls player stats and such
    /// </summary>
    public static TamPlayerStats Stats
    {
        get;
        private set;
    }

    public static DateTime DateTime
    {
        get;
        private set;
    }

    public static Events Events
    {
        get;
        private set;
    }

    public static AchievementControl Achievements
    {
        get;
        private set;
    }

    public bool DontSave
    {
        get;
        set;
    }

    private void Awake()
    {
        // Last Awake wins: a second TamControl overwrites every static here.
        Control = this;
        Stats = GetComponent<TamPlayerStats>();
        DateTime = GetComponent<DateTime>();
        // Events and AchievementControl are not in RequireComponent, so GetComponent returns null
        // if they are absent.
        Events = GetComponent<Events>();
        Achievements = GetComponent<AchievementControl>();

        // Loaded in Awake so other scripts can read stats in their Start.
        load();
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        // R clears PlayerPrefs and sets DontSave, so a later pause or quit cannot write the old
        // values back.
        if(Input.GetKeyDown(KeyCode.R))
        {
            DontSave = true;
            PlayerPrefs.DeleteAll();
        }
    }

    public void DeleteSavedData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Achievements.Achievements.Delete();

        // create an empty collection and delete it to empty the save file
        CustomisationCollection collection = new CustomisationCollection();
        collection.Delete();
    }

    private void save()
    {
        // saving stats unless we specified not to save
        if(!DontSave)
        {
            Stats.SaveStats();
            DateTime.SaveDateTime();
            Achievements.SaveAchievements();
            PlayerPrefs.Save();
        }
    }

    private void load()
    {
        Stats.LoadStats();
        DateTime.LoadDateTime();
        Achievements.LoadAchievements();
    }

    private void OnApplicationQuit()
    {
        save();
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Saves only when pausing, not on resume. On mobile the app may be closed without
        // OnApplicationQuit being called.
        if(isPaused)
        {
            save();
        }
    }
}
