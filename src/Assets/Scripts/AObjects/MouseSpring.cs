/*
 * Ties a Rigidbody2D to this object's required SpringJoint2D so the body is pulled along with it;
 * the joint is looked up in Start, so the other members rely on Start having run.
 */
using UnityEngine;

[RequireComponent(typeof(SpringJoint2D))]
public class MouseSpring : MonoBehaviour
{
	private SpringJoint2D 	joint2D;
	private Vector2			touchStartPosition;

    private Collider2D		hitCollider;
    private bool			springFlag;

	void Start ()
	{
		joint2D = GetComponent<SpringJoint2D>();
	}

	void FixedUpdate ()
	{
    }

	public bool Attached { get { return joint2D.connectedBody != null; } }

    public void AttachObject(Rigidbody2D body)
    {
		Debug.Log("Attached to " + body);
		// Replaces any previously connected body.
		joint2D.connectedBody = body;
    }

    public void Detach()
    {
        if (joint2D.connectedBody != null)
        {
            joint2D.connectedBody = null;
        }
    }
}
