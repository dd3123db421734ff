/*
 * Gives an object a tumbling death. Kill, called by a subclass, flings it with a force to a random
 * side, raises its gravity, turns off its collider and records a target tilt. FixedUpdate then
 * eases the rotation toward that tilt. It raises the sorting order once vertical speed is within 2
 * while the object still moves sideways, and it destroys the object below a set height after
 * calling a hook for subclasses.
 */
using UnityEngine;

public class PhysicsDeath : MonoBehaviour 
{
	[SerializeField] private Vector2 deathForce = new Vector2(40.0f, 190.0f);
	[SerializeField] private float gravityUponDeath = 10;
	[SerializeField] private float deathRotationAmount = 35;
	[SerializeField] private float rotationSpeedModifier = 5;
	[SerializeField] private float AcceptableYPositionForDestroy = -10;
	[SerializeField] private int finalDeathSortingOrder = 20;

	protected bool dead = false;
	
	//has to be public so the father class can call the sprite renderer without creating a new one
	[HideInInspector] public SpriteRenderer spriteRenderer;
	Quaternion targetAngle;
	
	// Use this for initialization
	protected virtual void Start () 
	{
		dead = false;
		GetSpriteRenderer();
	}

	protected void GetSpriteRenderer()
	{
		if(spriteRenderer == null)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
	}
	
	protected virtual void FixedUpdate()
	{

		if(dead)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation,targetAngle,Time.deltaTime * rotationSpeedModifier);
			float velocitySideWaysMaximum = 2;
			if(Mathf.Abs(rigidbody2D.velocity.y) <= velocitySideWaysMaximum)
			{
				if(rigidbody2D.velocity.x != 0)
				{
					spriteRenderer.sortingOrder = finalDeathSortingOrder;
				}
			}
				
			if(transform.position.y <= AcceptableYPositionForDestroy)
			{
				OnDestroyingTheGameObject();
				Destroy(gameObject);
			}
		}
	}

	protected virtual void OnDestroyingTheGameObject(){ }
	
	protected void Kill()
	{
		if(dead)
			return;

		// An integer Range(0, 2) yields 0 or 1. On 1, both the horizontal force and the tilt are
		// mirrored.
		int isLeft = Random.Range( 0, 2 );
		if (isLeft == 1)
		{
			deathForce = new Vector2(deathForce.x * -1.0f, deathForce.y);
			deathRotationAmount *= -1.0f;
		}

		// Rotates forward to capture the target tilt, then rotates back, so the object starts
		// upright and FixedUpdate eases toward the stored angle.
		transform.Rotate(Vector3.forward * deathRotationAmount);
		targetAngle = transform.rotation;
		transform.Rotate(Vector3.forward * -deathRotationAmount);

		rigidbody2D.gravityScale = gravityUponDeath;
		rigidbody2D.AddForce(deathForce);
		dead = true;
		GetComponent<Collider2D>().enabled = false;
	}
	
}
