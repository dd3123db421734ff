/*
 * Shows a labelled pair of swipe arrows for a corner after a delay. Each corner method hides all
 * four arrows, resets the delay timer, sets two labels and queues the pair. Update activates the
 * queued pair once delayTimer.Tick returns true, then clears the queue so the pair is activated
 * once per call.
 */
using UnityEngine;

public class SwipeArrowControl : MonoBehaviour
{
    [SerializeField]
    SwipeArrow up;
    [SerializeField]
    SwipeArrow down;
    [SerializeField]
    SwipeArrow left;
    [SerializeField]
    SwipeArrow right;

    [SerializeField]
    private float delay = 1f;
    private Timer delayTimer;
    private SwipeArrow first;
    private SwipeArrow second;

    // Localisation
    private string labelLinks = "LINKS";
    private string labelSafety = "SAFETY";
    private string labelGames = "GAMES";
    private string labelInfo = "INFO";

    void Awake()
    {
        delayTimer = new Timer(delay);
    }

    // Update is called once per frame
    void Update()
    {
        if (first && second && delayTimer.Tick(false))
        {
            first.Activate();
            second.Activate();
            first = second = null;
        }
    }

    public void TopLeft()
    {
        DeactivateAll();
        // From the top left, the down arrow reads LINKS and the right arrow reads GAMES.
        down.ArrowLabel.text = labelLinks;
        right.ArrowLabel.text = labelGames;
        first = down;
        second = right;
    }

    public void TopRight()
    {
        DeactivateAll();
        down.ArrowLabel.text = labelInfo;
        left.ArrowLabel.text = labelSafety;
        first = down;
        second = left;
    }

    public void BottomLeft()
    {
        DeactivateAll();
        up.ArrowLabel.text = labelSafety;
        right.ArrowLabel.text = labelInfo;
        first = up;
        second = right;
    }

    public void BottomRight()
    {
        DeactivateAll();
        up.ArrowLabel.text = labelGames;
        left.ArrowLabel.text = labelLinks;
        first = up;
        second = left;
    }

    public void DeactivateAll()
    {
        left.Deactivate();
        right.Deactivate();
        up.Deactivate();
        down.Deactivate();
        delayTimer.Reset();
        // Clearing the queue stops a pending pair from appearing after the arrows have been
        // hidden.
        first = second = null;
    }
}
