/*
 * A ScriptableObject that animates a score popup. Initialize loads the meal's name and reward and
 * places the rect, then each Update call slides the rect down and fades it until IsActive turns
 * false.
 */
using UnityEngine;

public class ScorePrompt : ScriptableObject
{
    public bool IsActive
    {
        get;
        private set;
    }

    public string MealName
    {
        get;
        private set;
    }

    public int Score
    {
        get;
        private set;
    }

    public float ScoreMultiplier
    {
        get;
        private set;
    }

    public float TimeIncrease
    {
        get;
        private set;
    }

    private Rect promptRect;
    public Rect PromptRect
    {
        get
        {
            return this.promptRect;
        }
    }

    private Color promptColor;
    public Color PromptColor
    {
        get
        {
            return this.promptColor;
        }
    }

    public ScorePrompt()
    {
        // The rect spans 40% by 30% of the dev screen size and sits at the bottom-left corner
        // until Initialize moves it.
        this.promptRect.width = Utility.DevScreenSize.x * 0.4f;
        this.promptRect.height = Utility.DevScreenSize.y * 0.3f;
        this.promptRect.x = 0f;
        this.promptRect.y = Utility.DevScreenSize.y - this.promptRect.height;
    }

    public void Initialize(Meal completedMeal, float multiplier, float timeIncrease)
    {
        this.MealName = completedMeal.DisplayName;
        this.Score = completedMeal.ScoreReward;
        this.ScoreMultiplier = multiplier;
        this.TimeIncrease = timeIncrease;
        this.promptRect.center = new Vector2(0f, Utility.DevScreenSize.y * 0.6f);
        this.promptColor = Color.white;
        this.IsActive = true;
    }

    public void Update()
    {
        if (this.IsActive)
        {
            // Alpha is the rect's center height relative to half the screen, read before this
            // frame's move. Example: the center starts at 0.6 of the height, giving 1.2, and falls
            // by 0.2 of the height per second, so alpha reaches 0 and the prompt deactivates after
            // about three seconds.
            float textDecimal = (this.promptRect.center.y / (Utility.DevScreenSize.y / 2f));
            this.promptRect.y -= Utility.DevScreenSize.y * 0.2f * Time.deltaTime;
            this.promptColor.a = textDecimal;
            if (this.promptColor.a <= 0f)
            {
                this.IsActive = false;
            }
        }
    }
}
