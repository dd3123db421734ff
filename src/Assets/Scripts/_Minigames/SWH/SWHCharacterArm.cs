/*
 * Animates an arm through three phases: raise, swing and lower. Each phase starts when its public
 * flag is set. A finished phase does not run again until ResetVariables clears its done flag.
 * Raise moves the local position and z angle toward the top values over RaiseLimit seconds. Swing
 * and lower play the same motion in reverse, over swingLimit and RaiseLimit seconds. Update
 * advances at most one phase per frame, checking raise first, then swing, then lower, and all
 * phases share one timer.
 */
using UnityEngine;

public class SWHCharacterArm : MonoBehaviour {

    #region Public Variables

    public bool RaiseArm, SwingArm, LowerArm;

    public float RaiseLimit = 2;

    #endregion

    #region Serialized Variables

    [SerializeField]
    private Vector3 armTopPosition;

    [SerializeField]
    private float armTopZRotation;
    #endregion

    #region Private Fields

    private Transform transformComponent;

    private Vector3 armStartPosition;
    private bool armAlreadyRaised, armAlreadySwung, armAlreadyLowered;

    private float armStartZRotation, armTimer;

    private float raiseLimit = 2, swingLimit = .5f;

    #endregion

    /// <summary>
    /// Only the done flags and the timer are cleared. The arm's pose and the public triggers are
    /// left as they are.
    /// </summary>
    public void ResetVariables () {
        armAlreadyRaised = false;
        armAlreadySwung = false;
        armAlreadyLowered = false;
        armTimer = 0f;
    }

    // Use this for initialization
    void Start () {
        transformComponent = GetComponent<Transform>();

        // The starting pose is captured once and used as the rest pose for every later phase.
        armStartPosition = transformComponent.localPosition;
        armStartZRotation = transformComponent.localEulerAngles.z;

        RaiseArm = false;
        SwingArm = false;

    }

    // Update is called once per frame
    void Update () {

        if (RaiseArm && !armAlreadyRaised) {

            updateRaiseArm();

        } else if (SwingArm && !armAlreadySwung) {

            updateDownSwing(swingLimit, ref SwingArm, ref armAlreadySwung);

        } else if (LowerArm && !armAlreadyLowered) {

            updateDownSwing(RaiseLimit, ref LowerArm, ref armAlreadyLowered);

        }

	}

    #region Arm Updates
    private void updateRaiseArm () {
        armTimer += Time.deltaTime;

        // The total turn is 360 degrees plus the difference between the two angles. With start 0
        // and top 90, the arm turns 450 degrees over RaiseLimit seconds.
        transformComponent.localEulerAngles += new Vector3(0, 0,  (360 + (armTopZRotation - armStartZRotation)) * Time.deltaTime / RaiseLimit);

        transformComponent.localPosition += ((armTopPosition - armStartPosition) * Time.deltaTime / RaiseLimit);


        if (armTimer >= RaiseLimit) {
            armTimer = 0;
            RaiseArm = false;
            armAlreadyRaised = true;
            // Only the position is snapped at the end; the rotation keeps whatever value it has
            // accumulated.
            transformComponent.localPosition = armTopPosition;
        }
    }
    
    /// <summary>
    /// The ref parameters let one routine clear whichever public trigger started it and set the
    /// matching done flag. A swing with swingLimit 0.5 undoes the whole raise offset in half a
    /// second.
    /// </summary>
    private void updateDownSwing (float limtToUse, ref bool publicBoolToChange, ref bool privateBoolToChange) {

        armTimer += Time.deltaTime;

        transformComponent.localEulerAngles -= new Vector3(0, 0, (360 + (armTopZRotation - armStartZRotation)) * Time.deltaTime / limtToUse);

        transformComponent.localPosition -= (armTopPosition - armStartPosition) * Time.deltaTime / limtToUse; ;


        if (armTimer >= limtToUse) {
            armTimer = 0;
            publicBoolToChange = false;
            privateBoolToChange = true;
            // Snaps back to the recorded rest position, whatever the accumulated step total came
            // to.
            transformComponent.localPosition = armStartPosition;
        }
    }
    #endregion

}
