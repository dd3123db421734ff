using UnityEngine;

/// <summary>
/// Shows the hours in which a game may be played: the window as text ("9:00 - 17:00")
/// and, on a 12-hour dial, a hand at each end of it. Hidden for a game that is not time bound.
/// </summary>
public class BoundsClock : MonoBehaviour
{
    [SerializeField]
    private TextMesh hoursText;
    [SerializeField]
    private Transform startHand;
    [SerializeField]
    private Transform endHand;

    public void Init(GameEvent game)
    {
        if (!game.TimeBound)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        TimeBounds bounds = game.TimeBounds;
        hoursText.text = timeText(bounds.Start) + " - " + timeText(bounds.End);
        pointHand(startHand, bounds.Start);
        pointHand(endHand, bounds.End);
    }

    private static string timeText(GameTime time)
    {
        return time.Hour + ":" + time.Minute.ToString("00");
    }

    private static void pointHand(Transform hand, GameTime time)
    {
        // 30 degrees an hour, clockwise from twelve o'clock.
        float hours = (time.Hour % 12) + time.Minute / 60f;
        hand.localRotation = Quaternion.Euler(0, 0, -hours * 30f);
    }
}
