/// <summary>
/// Hazard kinds numbered 0 to 5, with None as the zero default.
/// </summary>
public enum SWHHazards
{
    None = 0,
    Alleyway = 1,
    PhoneCall = 2,
    RoadCrossing = 3,
    Shortcut = 4,
    RandomMugger = 5,
}
