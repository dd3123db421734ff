/// <summary>
/// Twelve player states numbered 0 to 11; alley, crossing and shortcut each have approaching and
/// failed states.
/// </summary>
public enum SWHPlayerStates
{
    Normal = 0,
    Dead = 1,
    FollowedByRandomMugger = 2,
    ApproachingAlley = 3,
    FailedAlley = 4,
    BeingRung = 5,
    RemovingHeadphones = 6,
    ApproachingCrossing = 7,
    FailedCrossing = 8,
    ApproachingShortcut = 9,
    FailedShortcut = 10,
    PassedShortcut = 11,
}

/// <summary>
/// Vertical phone movement, with NotMoving as the zero default.
/// </summary>
public enum PhoneMovementState
{
    NotMoving = 0,
    MovingUp = 1,
    MovingDown = 2,
}

/// <summary>
/// Swipe result; NotSwiped is zero, so unset fields read as not swiped.
/// </summary>
public enum SwipeState
{
    NotSwiped = 0,
    SwipedLeft = 1,
    SwipedRight = 2,
}
