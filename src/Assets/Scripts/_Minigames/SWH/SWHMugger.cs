/*
 * Bobbing mugger that chases the student. While the player is being rung, is dead or is followed
 * by a random mugger, or when AttackRegardlessOfState is set, it raises its arm and moves right at
 * half the scroll speed until it reaches the student. Otherwise, while visible, it is turned 180
 * degrees about y, so its local-space step moves it the other way at the full scroll speed. When
 * neither case holds, it destroys itself. Touching the player swings the arm, stops scrolling and
 * leaves Dead as the only state.
 */
using UnityEngine;

public class SWHMugger : SWHBobbingPerson {
	
	#region Public Fields
	public bool AttackRegardlessOfState;
	#endregion

	#region Serialized Fields
	[SerializeField]
	private SWHCharacterArm armComponent;

    #endregion

    #region Private Fields
    private SpriteRenderer rendererComponent;

	private Transform studentTransform;

    private bool reachedStudent;

	#endregion

	// Use this for initialization
	protected override void Start () {
		base.Start();

		rendererComponent = GetComponent<SpriteRenderer>();

		// Requires an object tagged Player in the scene; the student's transform is looked up once
		// here.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		studentTransform = player.GetComponent<Transform>();
    }
	
	// Update is called once per frame
	protected override void Update () {
        if (SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.BeingRung) || SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.Dead) || SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.FollowedByRandomMugger) || AttackRegardlessOfState) {
            // After contact the mugger stops moving and bobbing but stays in place.
            if (!reachedStudent) {
                updateBob();
                // The flag is set every frame, but the arm runs its raise only once until it is
                // reset.
                armComponent.RaiseArm = true;  
                transformComponent.Translate(Vector3.right * Time.deltaTime * (SWHManager.Instance.ScrollSpeed * .5f));
            }
		} else if (rendererComponent.isVisible) {
			updateBob();

            base.transform.eulerAngles = new Vector3(0, 180, 0);
            transformComponent.Translate(Vector3.right * Time.deltaTime * SWHManager.Instance.ScrollSpeed);
		}else {
			Destroy(gameObject);
		}
	}

    void OnTriggerEnter2D (Collider2D collider) {
        if (collider.tag == "Player") {
            armComponent.SwingArm = true;
            reachedStudent = true;

            SWHManager.Instance.ScrollLevel = false;

            // Clearing the list first makes Dead the only state, so the manager ends the game on
            // its next Update.
            SWHManager.Instance.CurrentPlayerState.Clear();
            SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.Dead);

            Debug.Log("Phone Mugger Caught Student - Game Over");
        }
    }

}
