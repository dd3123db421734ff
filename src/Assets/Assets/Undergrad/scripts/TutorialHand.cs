/// <summary>
/// Gesture a tutorial hand shows: none, a tap, or a swipe.
/// </summary>
public enum TutorialHandActions
{
    None = 0,
    Tap = 1,
    Swipe = 2,
}
