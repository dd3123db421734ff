using UnityEngine;

/// <summary>
/// The player in the shop: walks the grid in its direction; a swipe picks the way to turn at the next junction (TurnNode).
/// </summary>
public class ShopPlayer : MonoBehaviour
{
    [SerializeField]
    private float speed = 2f;

    [SerializeField]
    private Vector2 startDirection = Vector2.right;

    private Vector3 swipeStart;

    public Vector2 Direction { get; private set; }

    public Vector2 SwipeTurn { get; set; }

    private void Start()
    {
        Direction = startDirection;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            swipeStart = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Vector2 swipe = Input.mousePosition - swipeStart;
            if (swipe.magnitude > Screen.width / 10f)
            {
                SwipeTurn = Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y) ? new Vector2(Mathf.Sign(swipe.x), 0) : new Vector2(0, Mathf.Sign(swipe.y));
            }
        }
        transform.position += (Vector3)(Direction * speed * Time.deltaTime);
    }

    public void Turn(Vector2 newDirection, Vector3 nodePosition)
    {
        transform.position = new Vector3(nodePosition.x, nodePosition.y, transform.position.z);
        Direction = newDirection;
        SwipeTurn = Vector2.zero;
    }
}
