/*
 * Drives the player's student. It loads sprites for a visible figure and for a silhouette copy
 * that starts as fully transparent black. It runs the base Update only while SWHManager lets the
 * level scroll. Each frame it walks the shared player-state list: it finishes headphone removal
 * when the animation reaches its end state, walks into or back out of a shortcut, and after a
 * failed shortcut shrinks slowly with a smaller bob. RemoveHeadphones is a coroutine that waits
 * for the phone to stop moving before starting the headphone animation.
 */
using UnityEngine;
using System.Collections;

public class SWHStudent : SWHBobbingPerson
{
    [SerializeField]
    private LoadCustomStudent customStudent;
    [SerializeField]
    private LoadCustomStudent silhouetteStudent;
    [SerializeField]
    private Vector3 shortcutTargetPosition;
    [SerializeField]
    private float shortcutTargetScale;

    private SWHStudentStates currentStudentState;
    private Animator animatorComponent;
    private BoxCollider2D colliderComponent;
    private Vector2 halfColliderSize;
    private bool pressedStudent;

    private float shortcutLimit = 3f;
    private float nudgeSpeed = 2f;
    private float temptationLimit = 1f;
    private Color silhouetteColor;
    private Vector3 studentStartPosition;
    private bool reachedShortcut = false;
    private float studentStartScale;
    private Vector2 temptationStartPosition;
    private float temptationTimer = 0f;
    private SWHPhone phone;

    public SWHStudentStates CurrentStudentState { 
        get { return currentStudentState; } 
        set 
        {
            currentStudentState = value;
            if (currentStudentState == SWHStudentStates.Tempted)
            {
                
            }
        } 
}
    public int TemptationLevel { get; set; }

    //Students Methods
    /// <summary>
    /// Waits until phone movement has stopped before removing headphones
    /// </summary>
    public IEnumerator RemoveHeadphones()
    {
        // As a coroutine, yielding null checks the phone again on each frame, so the headphones
        // come off only after the phone has stopped sliding.
        while (phone.CurrentMovementState != PhoneMovementState.NotMoving)
        {
            yield return null;
        }
        // The hazards this interrupts are cleared before RemovingHeadphones is added. Update then
        // watches for FinishedRemovingHeadphones to clear the animation flag, switch the audio
        // back and let the level scroll.
        SWHManager.Instance.RemoveState(SWHPlayerStates.ApproachingAlley);
        SWHManager.Instance.RemoveState(SWHPlayerStates.ApproachingCrossing);
        SWHManager.Instance.RemoveState(SWHPlayerStates.FollowedByRandomMugger);
        SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.RemovingHeadphones);
        customStudent.ChangeAnimationBoolParameter("RemovingHeadphones", true);
        SWHManager.Instance.SwitchBackgroundAudio(true);

    }

    //MonoBehaviour Methods
    protected override void Start()
    {
        base.Start();

        customStudent.LoadStudentSprites("Short Walk Home/Walking");
        customStudent.LoadSWHStudentAnimations("Short Walk Home/Controllers", string.Empty, string.Empty, 0);

        // The silhouette copy starts as fully transparent black, and updateTakingShortcut raises
        // its alpha as the student walks into the shortcut.
        silhouetteColor = Color.black;
        silhouetteColor.a = 0;
        silhouetteStudent.LoadStudentSprites("Short Walk Home/Walking");
        silhouetteStudent.SetColorOfSprites(silhouetteColor);

        animatorComponent = GetComponent<Animator>();
        colliderComponent = GetComponent<BoxCollider2D>();
        // The phone is looked up on this same GameObject, so RemoveHeadphones needs an SWHPhone
        // component here.
        phone = GetComponent<SWHPhone>();

        halfColliderSize = new Vector2(colliderComponent.size.x / 2, colliderComponent.size.y / 2);
        // The start position and x scale are the anchors that updateTakingShortcut moves away from
        // and back to.
        studentStartPosition = transformComponent.position;
        studentStartScale = transformComponent.localScale.x;
        CurrentStudentState = SWHStudentStates.Safe;
    }

    protected override void Update()
    {
        // The base Update runs only while the manager lets the level scroll.
        if (SWHManager.Instance.ScrollLevel)
        {
            base.Update();
        }

        // Every state in the shared list is handled in list order on each frame, so several states
        // can act in the same frame.
        for (int i = 0; i < SWHManager.Instance.CurrentPlayerState.Count; i++)
        {
            switch (SWHManager.Instance.CurrentPlayerState[i])
            {
                case SWHPlayerStates.RemovingHeadphones:
                    {
                        if (customStudent.CheckCurrentState("FinishedRemovingHeadphones"))
                        {
                                
                            SWHManager.Instance.ScrollLevel = true;
                            SWHManager.Instance.RemoveState(SWHPlayerStates.RemovingHeadphones);
                            customStudent.ChangeAnimationBoolParameter("RemovingHeadphones", false);
                            SWHManager.Instance.SwitchBackgroundAudio(false);
                        }
                        break;
                    }
                // Approaching and passing share one routine, and the direction is chosen inside it
                // by whether PassedShortcut is present.
                case SWHPlayerStates.ApproachingShortcut:
                    updateTakingShortcut();
                    break;
                case SWHPlayerStates.PassedShortcut:
                    updateTakingShortcut();
                    break;
                case SWHPlayerStates.FailedShortcut:
                    updateFailedShortcut();
                    break;
            }
        }
    }

    private void updateTakingShortcut()
    {
        // Scrolling runs at half speed while the walk into or out of the shortcut lasts.
        SWHManager.Instance.ResetScrollSpeed(0.5f);
        // Each step is deltaTime/3 of the full change, so the whole offset and scale change take
        // three seconds. For example, a start scale of 1 and a target of 0.4 lose 0.2 per second.
        // With PassedShortcut every step is negated, so the student walks back, for example from
        // 0.7 back to 1 in 1.5 seconds.
        Vector3 addVector = (shortcutTargetPosition - studentStartPosition) * Time.deltaTime / shortcutLimit;
        Vector3 scaleVector = new Vector3(1, 1, 1) * (shortcutTargetScale - studentStartScale) * Time.deltaTime / shortcutLimit;
        float silhouetteAdd = 1 * Time.deltaTime / shortcutLimit;
        if (SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.PassedShortcut))
        {
            addVector *= -1;
            scaleVector *= -1;
            silhouetteAdd *= -1;
        }
        transformComponent.position += addVector;
        transformComponent.localScale += scaleVector;
        silhouetteColor.a += silhouetteAdd;

        // With a target scale below the start scale, reaching it means the shortcut was taken. The
        // student is clamped, fully silhouetted and stopped, the state switches to FailedShortcut,
        // and a mugger is spawned.
        if (transformComponent.localScale.x <= shortcutTargetScale)
        {
            transformComponent.localScale = new Vector3(1, 1, 1) * shortcutTargetScale;
            silhouetteColor.a = 1;
            SWHManager.Instance.ScrollLevel = false;
            SWHManager.Instance.RemoveState(SWHPlayerStates.ApproachingShortcut);
            SWHManager.Instance.RemoveState(SWHPlayerStates.PassedShortcut);
            SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.FailedShortcut);
            SWHManager.Instance.SpawnShortcutMugger();
            Debug.Log("Died by Shortcut");
            SWHManager.Instance.ResetScrollSpeed(1f);
        }
        else if (transformComponent.localScale.x >= studentStartScale)
        {
            transformComponent.localScale = new Vector3(1, 1, 1) * studentStartScale;
            silhouetteColor.a = 0;
            SWHManager.Instance.RemoveState(SWHPlayerStates.ApproachingShortcut);
            SWHManager.Instance.RemoveState(SWHPlayerStates.PassedShortcut);
            SWHManager.Instance.ResetScrollSpeed(1f);
        }

        // The silhouette colour is applied to the copy on every frame, including after the clamps
        // above.
        silhouetteStudent.SetColorOfSprites(silhouetteColor);
    }

    private void updateFailedShortcut()
    {
        // Bob heights are quartered only for this call to updateBob and then restored, which gives
        // a smaller bob after a failed shortcut.
        minHeightOfBob /= 4;
        maxHeightOfBob /= 4;

        updateBob();

        // The student shrinks by 0.01 per second while above 0.31, so the last step can end
        // slightly below that value.
        if (transform.localScale.x > 0.31f)
            transform.localScale -= new Vector3(1, 1, 1) * Time.deltaTime / 100f;

        minHeightOfBob *= 4;
        maxHeightOfBob *= 4;
    }
}
