/// <summary>
/// Five student states, zero being Safe, the default for an unset field.
/// </summary>
public enum SWHStudentStates
{
    Safe = 0,
    Followed = 1,
    Tempted = 2,
    TakingShortcut = 3,
    Phone = 4,
}
