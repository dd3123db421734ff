public enum LWHMiniGameState
{
    Playing = 0,
    Lost = 1,
    Resetting = 2,
    Won = 3,
}
