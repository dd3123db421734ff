using UnityEngine;

#region Usings

#endregion Usings
/// <summary>
/// Stats for the students.
/// </summary>
public class TamPlayerStats : MonoBehaviour
{
    private int physicalHealth;
    private int mentalHealth;
    /// <summary>
    /// A bubble shows when its stat is at or below this value.
    /// </summary>
    [SerializeField]
    private int speechBubbleBounds; // number at which they show when going under

    private static TamPlayerStats instance;

    /// <summary>
    /// Per-hour decay rates used by updateStatistics.
    /// </summary>
    [SerializeField]
    private float hungerReductionPerHour = 1;
    [SerializeField]
    private float sleepReductionPerHour = 1;
    [SerializeField]
    private float happinessReductionPerHour = 1;
    [SerializeField]
    private float educationReductionPerHour = 1;

    /// <summary>
    /// Tam's current hunger.
    /// </summary>
	public float Hunger
    {
        get;
        private set;
    }

    /// <summary>
    /// Tam's current sadness.
    /// </summary>
	public float Sadness
    {
        get;
        private set;
    }

    /// <summary>
    /// Tam's current tiredness.
    /// </summary>
	public float Tiredness
    {
        get;
        private set;
    }

    /// <summary>
    /// Tam's current education.
    /// </summary>
	public float Education
    {
        get;
        private set;
    }

    public StatEnum StatBoosted
    {
        get;
        private set;
    }

    public float StatBoostAmount
    {
        get;
        private set;
    }

	/// <summary>
	/// Cap for Education. It is at most 90, since each stat is at most 100. The load defaults of
	/// 85, 30 and 72 give 56.1.
	/// </summary>
	public float EducationLimit
	{
		get
		{
			return (Sadness * 0.3f) + (Hunger * 0.3f) + (Tiredness * 0.3f);
		}
	}

    public PlayerStatsAnimState CurrentAnimState
    {
        get;
        set;
    }

    public bool DontSave
    {
        get;
        set;
    }

    public bool CompletedTutorial
    {
        get;
        set;
    }

    public bool ShowHungerBubble
    {
        get; 
        private set;
    }

    public bool ShowSadnessBubble
    {
        get; 
        private set;
    }

    public bool ShowTiredBubble
    {
        get; 
        private set;
    }

	public bool inMiniGame { get; set; }

	private void Awake()
	{
		inMiniGame = false;
	}

    private void Start()
    {

    }

    /// <summary>
    /// Education is clamped last, so its cap is computed from the already clamped stats. Moving it
    /// earlier would change the cap.
    /// </summary>
    private void clampStats()
    {
        Hunger = Mathf.Clamp(Hunger, 0, 100);
        Sadness = Mathf.Clamp(Sadness, 0, 100);
        Tiredness = Mathf.Clamp(Tiredness, 0, 100);
        Education = Mathf.Clamp(Education, 0, EducationLimit);
    }

    /// <summary>
    /// Bubbles are checked before the clamp, so a stat that decays below zero still counts as at or
    /// below the bound.
    /// </summary>
    private void updateStatistics(float numberOfHours)
    {
        Hunger -= hungerReductionPerHour * numberOfHours;
        Sadness -= happinessReductionPerHour * numberOfHours;
        Tiredness -= sleepReductionPerHour * numberOfHours;
        // The other stats fall too, so the education cap also drops.
        Education -= educationReductionPerHour * numberOfHours;
        checkForBubbles();
        clampStats();
    }

    #region Save/Load Functions

    /// <summary>
    /// Save Stats
    /// </summary>
	public void SaveStats()
	{
		// Only these four stats and the tutorial flag persist. Anim state, boost and bubble flags
		// do not.
		PlayerPrefs.SetFloat("Hunger", Hunger);
		PlayerPrefs.SetFloat("Sadness", Sadness);
		PlayerPrefs.SetFloat("Tiredness", Tiredness);
		PlayerPrefs.SetFloat("Education", Education);
        int completed = CompletedTutorial ? 1 : 0;
        PlayerPrefs.SetInt("CompletedTutorial", completed);

        PlayerPrefs.Save();
	}

    /// <summary>
    /// Load Stats
    /// </summary>
    public void LoadStats()
    {
        // These defaults apply to a fresh game or after PlayerPrefs is cleared. Loaded values are
        // not clamped here.
        Hunger = PlayerPrefs.GetFloat("Hunger", 85f);
        Sadness = PlayerPrefs.GetFloat("Sadness", 30f);
        Tiredness = PlayerPrefs.GetFloat("Tiredness", 72f);
        Education = PlayerPrefs.GetFloat("Education", 30f);
        CompletedTutorial = (PlayerPrefs.GetInt("CompletedTutorial", 0) == 1) ? true : false;
        // Bubble flags are rebuilt from the loaded values, not stored.
        checkForBubbles();
    }

    #endregion

    private void checkForBubbles()
    {
        ShowHungerBubble = (Hunger <= speechBubbleBounds) ? true : false;
        ShowSadnessBubble = (Sadness <= speechBubbleBounds) ? true : false;
        ShowTiredBubble = (Tiredness <= speechBubbleBounds) ? true : false;
    }

    #region Set & Get Functions

    /// <summary>
    /// Records the boost only. No stat is changed here.
    /// </summary>
    public void BoostStat(StatEnum stat, float amount)
    {
        StatBoosted = stat;
        StatBoostAmount = amount;
    }

    /// <summary>
    /// Any other enum value returns false and changes nothing.
    /// </summary>
    public bool AddStat(StatEnum stat, float amount)
    {
        switch (stat)
        {
            case StatEnum.food:
                return EatFood(amount);

            case StatEnum.sleep:
                return GoToSleep(amount);

            case StatEnum.happiness:
                return MakeHappy(amount);

            case StatEnum.education:
                return Study(amount);

            default:
                return false;
        }
    }

    /// <summary>
    /// Eat Some Food!
    /// </summary>
    /// <param name="amount">How much food does Tam want?</param>
    /// <returns>true if you're feeding Tam too much food!</returns>
    public bool EatFood(float amount)
    {
        CurrentAnimState = PlayerStatsAnimState.Eating;
        Hunger += amount;
        clampStats();
        // Re-checks every bubble, then forces hunger's off even if hunger is still at or below the
        // bound.
        checkForBubbles(); // check to hide speech bubble
        ShowHungerBubble = false;

        // Because of the clamp, this is true exactly when hunger reaches 100.
        if(Hunger >= 100)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Go to sleep!
    /// </summary>
    /// <param name="amount">How much sleep does Tam want?</param>
    /// <returns>true if you're forcing Tam to get too much sleep!</returns>
    public bool GoToSleep(float amount)
    {
        CurrentAnimState = PlayerStatsAnimState.Sleep;
        Tiredness += amount;
        clampStats();
        checkForBubbles(); // check to hide speech bubble
        ShowTiredBubble = false;
        if(Tiredness >= 100)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Make Tam happy!
    /// </summary>
    /// <param name="amount">How much happiness does Tam want?</param>
    /// <returns>true if Tam is already as happy as can be!</returns>
    public bool MakeHappy(float amount)
    {
        CurrentAnimState = PlayerStatsAnimState.Happy;
        Sadness += amount;
        clampStats();
        checkForBubbles(); // check to hide speech bubble
        ShowSadnessBubble = false;
        if(Sadness >= 100)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Improving education.
    /// </summary>
    /// <param name="amount">How much education does Tam want?</param>
    /// <returns>true if education has reached its limit.</returns>
    public bool Study(float amount)
    {
        // Unlike the other actions, studying leaves CurrentAnimState unchanged.
        Education += amount;
        clampStats();
        // After the clamp, this is true whenever the cap is reached, including a cap of 0.
        if (Education >= EducationLimit)
        {
            return true;
        }

        return false;
    }

    #endregion
}
