public enum SWHBinMuggerDirection
{
    NotMoving = 0,
    MovingUp = 1,
    MovingDown = 2,
}
