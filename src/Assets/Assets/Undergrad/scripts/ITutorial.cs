/// <summary>
/// Contract for an object holding a TutorialHand and receiving action and section completions by
/// index.
/// </summary>
public interface ITutorial
{
    TutorialHand HandInstance
    {
        get;
        set;
    }

    void ActionComplete(int actionIndex);
    void SectionComplete(int actionIndex, bool repeatComplete);
}
