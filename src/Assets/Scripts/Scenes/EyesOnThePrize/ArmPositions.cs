/*
 * Divides the screen width into evenly spaced x slots and hands them out so that arms do not share
 * a slot; Instance is set in Start.
 */
using UnityEngine;

public class ArmPositions : MonoBehaviour
{
    [SerializeField]
    private int numberOfLanes;

    private ArmPosition[] positions;
    private float screenXStart;
    private float screenXEnd;

    public static ArmPositions Instance;

	// Use this for initialization
	void Start ()
    {
        Instance = this;

        screenXStart = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x;
        screenXEnd = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x;

        // numberOfLanes lanes have numberOfLanes + 1 edges, both screen edges included. Example: 4
        // lanes over x = -5 to 5 give -5, -2.5, 0, 2.5 and 5.
        positions = new ArmPosition[numberOfLanes + 1];
        for (int i = 0; i <= numberOfLanes; i++)
        {
            ArmPosition ap;
            float xPosition = screenXStart + 1f/numberOfLanes * i * (screenXEnd - screenXStart);
            ap.xPosition = xPosition;
            ap.taken = false;
            positions[i] = ap;
        }
	}

    /// <summary>
    /// Frees the slot at exactly oldXPosition, then picks random slots until a free one turns up
    /// and marks it taken; the old slot may be picked again.
    /// </summary>
    public float getNewXPosition(float oldXPosition)
    {
        for (int i = 0; i < positions.Length; i++)
        {
            if (positions[i].xPosition == oldXPosition)
            {
                positions[i].taken = false;
            }
        }


        while (true)
        {
            int selectedIndex = Random.Range(0, positions.Length);
            if (!positions[selectedIndex].taken)
            {
                positions[selectedIndex].taken = true;
                return positions[selectedIndex].xPosition;
            }
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
