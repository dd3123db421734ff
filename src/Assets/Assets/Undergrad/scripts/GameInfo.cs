/// <summary>
/// Three info screen states: game overview, how to play, exam.
/// </summary>
public enum GameInfoStates
{
    GameOverview = 0,
    HowToPlay = 1,
    Exam = 2,
}
