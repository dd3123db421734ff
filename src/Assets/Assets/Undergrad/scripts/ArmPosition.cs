/// <summary>
/// Pairs a horizontal position with a flag marking it as taken.
/// </summary>
public struct ArmPosition
{
    public float xPosition;
    public bool taken;
}
