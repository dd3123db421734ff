/// <summary>
/// Fade direction, with NotFading as the zero default for unset fields.
/// </summary>
public enum FadeStates
{
    NotFading = 0,
    FadingIn = 1,
    FadingOut = 2,
}
