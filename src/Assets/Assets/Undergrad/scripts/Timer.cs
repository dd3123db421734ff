using UnityEngine;

/// <summary>
/// Zero-based: one is 0 and twelve is 11, so the int value is one less than the hour.
/// </summary>
public enum Hour
{
    one = 0,
    two = 1,
    three = 2,
    four = 3,
    five = 4,
    six = 5,
    seven = 6,
    eight = 7,
    nine = 8,
    ten = 9,
    eleven = 10,
    twelve = 11,
}

public enum TimeOfDay
{
    am = 0,
    pm = 1,
}

public enum TimeState
{
    inbounds = 0,
    outOfBoundsAcceptable = 1,
    outOfBoundsUnacceptable = 2,
}

/// <summary>
/// Counts down from TimerLength. The ticker is the time remaining.
/// </summary>
public class Timer
{
    private float ticker;

    public float TimerLength { get; set; }

    public Timer(float length)
    {
        TimerLength = length;
        ticker = length;
    }

    /// <summary>
    /// Takes this frame's time off the ticker. Returns true once the time has run out;
    /// a repeating timer is then reloaded, a non-repeating one stays expired.
    /// </summary>
    public bool Tick(bool repeat = false)
    {
        // Uses Time.deltaTime, so call it once per frame; a second call in the same frame counts
        // the time twice.
        ticker -= Time.deltaTime;
        if (ticker <= 0)
        {
            if (repeat)
            {
                // Adding the length instead of resetting carries the overshoot: with length 2 and
                // ticker -0.3, it reloads to 1.7.
                ticker += TimerLength;
            }
            // A non-repeating timer keeps falling below zero and returns true on every later call
            // until Reset.
            return true;
        }
        return false;
    }

    public float GetTicker()
    {
        return ticker;
    }

    /// <summary>
    /// The time remaining as a fraction of the length (1 at the start, 0 at the end).
    /// </summary>
    public float GetDecimalPercentage()
    {
        // Goes below 0 once expired or above 1 after AddToTicker; a zero TimerLength gives
        // infinity or NaN.
        return ticker / TimerLength;
    }

    public float GetPercentage()
    {
        return GetDecimalPercentage() * 100;
    }

    public void Reset()
    {
        ticker = TimerLength;
    }

    public void AddToTicker(float amount)
    {
        ticker += amount;
    }

    public void SetTicker(float value)
    {
        ticker = value;
    }
}

/// <summary>
/// A time of the game's day, compared by hour then minute.
/// </summary>
[System.Serializable]
public class GameTime
{
    [SerializeField]
    private int hour;
    [SerializeField]
    private int minute;

    public int Hour
    {
        get { return hour; }
        set { hour = value; }
    }

    public int Minute
    {
        get { return minute; }
        set { minute = value; }
    }

    public static bool operator >(GameTime a, GameTime b)
    {
        // Hour is compared first, so 10:05 > 9:59.
        return a.hour > b.hour || (a.hour == b.hour && a.minute > b.minute);
    }

    public static bool operator <(GameTime a, GameTime b)
    {
        return b > a;
    }
}

/// <summary>
/// A window of the game's day, from Start to End.
/// </summary>
[System.Serializable]
public class TimeBounds
{
    [SerializeField]
    private GameTime start = new GameTime();
    [SerializeField]
    private GameTime end = new GameTime();

    public GameTime Start
    {
        get { return start; }
        set { start = value; }
    }

    public GameTime End
    {
        get { return end; }
        set { end = value; }
    }

    /// <summary>
    /// True while the current game time is within the window (both ends included).
    /// </summary>
    public bool InBounds()
    {
        GameTime now = TamControl.DateTime.Time;
        // Not-before and not-after, so Start and End themselves count as inside. A Start later
        // than End matches no time.
        return !(now < start) && !(now > end);
    }
}
