/*
 * Moves its arm to a fresh lane slot from ArmPositions, which frees the slot at the arm's current
 * x; the arm keeps its height.
 */
using UnityEngine;

public class EnemyArm : MonoBehaviour 
{
    private int xPosition;
    private float screenXStart;
    private float screenXEnd;

	// Use this for initialization
	void Start () 
    {
        screenXStart = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x;
        screenXEnd = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void randomisePosition()
    {
        float x = ArmPositions.Instance.getNewXPosition(transform.position.x);
        transform.position = new Vector2(x, transform.position.y);
    }
}
