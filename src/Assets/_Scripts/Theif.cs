using UnityEngine;

/// <summary>
/// The thief in the shop: walks the grid and lets the junctions (TurnNode) choose its way, by whether it is chasing or fleeing.
/// </summary>
public class Theif : MonoBehaviour
{
    [SerializeField]
    private float speed = 2f;

    [SerializeField]
    private Vector2 startDirection = Vector2.right;

    [SerializeField]
    private bool chasing;

    [SerializeField]
    private bool fleeing;

    public Vector2 Direction { get; private set; }

    public bool Chasing { get { return chasing; } }

    public bool Fleeing { get { return fleeing; } }

    private void Start()
    {
        Direction = startDirection;
    }

    private void Update()
    {
        transform.position += (Vector3)(Direction * speed * Time.deltaTime);
    }

    public void Turn(Vector2 newDirection, Vector3 nodePosition)
    {
        transform.position = new Vector3(nodePosition.x, nodePosition.y, transform.position.z);
        Direction = newDirection;
    }
}
