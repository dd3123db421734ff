/*
 * Animates one swipe hint arrow and its label sliding off a screen edge. Positions are kept in
 * screen pixels, running from a tenth of the screen width inside the edge to the same distance
 * outside it, and are converted to world space through the main camera each frame. Activate places
 * the arrow at its start. Update then moves and fades it, and after two completed passes the arrow
 * deactivates itself.
 */
using UnityEngine;

public class SwipeArrow : MonoBehaviour
{
    private enum Directions4Way { up, down, left, right }

    [SerializeField]
    private Directions4Way side;

    [SerializeField]
    private TextMesh arrowLabel;

    [SerializeField]
    private Color labelColor;

    private float movementSpeed = 60f * 3;
    private const int numberOfMovements = 2;

    private int numberOfTimesMoved;

    /// <summary>
    /// These are computed from the screen size when the component is created.
    /// </summary>
    private Vector3 upStart = new Vector3(Screen.width / 2, Screen.height - Screen.width * 0.1f);
    private Vector3 upEnd = new Vector3(Screen.width / 2, Screen.height + Screen.width * 0.1f);

    private Vector3 downStart = new Vector3(Screen.width / 2, 0 + Screen.width * 0.1f);
    private Vector3 downEnd = new Vector3(Screen.width / 2, 0 - Screen.width * 0.1f);

    private Vector3 leftStart = new Vector3(0 + Screen.width * 0.1f, Screen.height / 2);
    private Vector3 leftEnd = new Vector3(0 - Screen.width * 0.1f, Screen.height / 2);

    private Vector3 rightStart = new Vector3(Screen.width - Screen.width * 0.1f, Screen.height / 2);
    private Vector3 rightEnd = new Vector3(Screen.width + Screen.width * 0.1f, Screen.height / 2);

    private Vector3 screenLocation;

    SpriteRenderer spriteRenderer;
    TextMesh labelRenderer;

    Color color, textColor;

    public TextMesh ArrowLabel
    {
        get { return this.arrowLabel; }
    }

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        ArrowLabel.renderer.sortingOrder = 10;

        color = spriteRenderer.color;
        textColor = labelColor;
        // Runs after spriteRenderer is cached, so the arrow and label start hidden; Deactivate
        // does nothing while spriteRenderer is null.
        Deactivate();
    }

    void Update()
    {
        if (spriteRenderer.enabled)
        {
            switch (side)
            {
                case Directions4Way.up:
                    moveArrow(upStart, upEnd);
                    break;

                case Directions4Way.down:
                    moveArrow(downStart, downEnd);
                    break;

                case Directions4Way.left:
                    moveArrow(leftStart, leftEnd);
                    break;

                case Directions4Way.right:
                    moveArrow(rightStart, rightEnd);
                    break;
            }
        }
    }

    void moveArrow(Vector3 start, Vector3 target)
    {
        // On a 1000-pixel-wide screen a pass covers 200 pixels at 180 pixels per second, about 1.1
        // s. Alpha falls by 1 per second, so the arrow is nearly clear before it arrives.
        screenLocation = Vector3.MoveTowards(screenLocation, target, Time.deltaTime * movementSpeed);

        color.a -= Time.deltaTime;

        // A pass ends within 0.2 pixels of the target, and the arrow jumps back to its start fully
        // opaque.
        if (Vector3.Distance(target, screenLocation) < 0.2f)
        {
            screenLocation = start;
            color.a = 1f;
            numberOfTimesMoved++;
            if (numberOfTimesMoved >= numberOfMovements)
                this.Deactivate();
        }

        spriteRenderer.color = color;
        textColor.a = color.a;
        ArrowLabel.color = textColor;

        Vector3 target3D = Camera.main.ScreenToWorldPoint(screenLocation);
        target3D.z = 0;
        transform.position = target3D;
    }

    public void Activate()
    {
        spriteRenderer.enabled = true;
        ArrowLabel.gameObject.SetActive(true);

        numberOfTimesMoved = 0;
        switch (side)
        {
            case Directions4Way.up:
                screenLocation = upStart;
                break;

            case Directions4Way.down:
                screenLocation = downStart;
                break;

            case Directions4Way.left:
                screenLocation = leftStart;
                break;

            case Directions4Way.right:
                screenLocation = rightStart;
                break;
        }
    }

    public void Deactivate()
    {
        if (spriteRenderer != null)
        {
            color.a = 1f;
            spriteRenderer.color = color;
            spriteRenderer.enabled = false;
            ArrowLabel.gameObject.SetActive(false);
            // The label stays blank until its text is set again.
            ArrowLabel.text = "";
        }
    }
}
