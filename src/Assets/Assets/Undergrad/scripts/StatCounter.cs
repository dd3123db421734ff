/// <summary>
/// Stat kinds with none as zero, and animation states for player stats.
/// </summary>
public enum StatEnum
{
    none = 0,
    education = 1,
    happiness = 2,
    sleep = 3,
    food = 4,
}

public enum PlayerStatsAnimState
{
    Idle = 0,
    Eating = 1,
    Happy = 2,
    Sleep = 3,
}
