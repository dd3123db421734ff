/// <summary>
/// Section repeat modes: no repeat, a single repeat, or continuous repetition.
/// </summary>
public enum SectionRepeatTypes
{
    DontRepeat = 0,
    Once = 1,
    Continuous = 2,
}
