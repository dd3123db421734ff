/// <summary>
/// Fade stages for moving items, from no fade through low and high to finished.
/// </summary>
public enum MovingItemFadeState
{
    DontFade = 0,
    FadeLow = 1,
    FadeHigh = 2,
    FinishFade = 3,
}
