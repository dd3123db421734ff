/*
 * Sets a message and starts a BoundsClock for a game event, or starts the clock alone and leaves
 * the text unchanged.
 */
using UnityEngine;

public class TimeBoundInfo : MonoBehaviour
{

    [SerializeField]
    private TextMesh info;

    [SerializeField]
    private BoundsClock clock;

    public void SetMessage(string message, GameEvent game)
    {
        info.text = message;
        clock.Init(game);
    }

    public void SetClockWithoutMessage(GameEvent game)
    {
        clock.Init(game);
    }

}
