/*
 * Runs an on-screen phone call with the immediate-mode GUI. Setting DeclineLevel resets the call,
 * adds BeingRung to SWHManager's shared player-state list and slides the phone up from below the
 * screen. The player presses the decline button until the count drops below zero, which raises the
 * phone score, removes BeingRung and sends the phone back down. When the phone is fully down, the
 * level scrolls again and the arm object is hidden. Update moves the phone while a call is active
 * or the phone is on its way down, and it sends the arm down when the player is Dead.
 */
using System;
using UnityEngine;

public class SWHPhone : MonoBehaviour
{

    public PhoneMovementState CurrentMovementState { get; private set; }
    /// <summary>
    /// Setting this restarts the whole call through resetPhone. The value is how many decline
    /// presses are needed after the first one, so 2 means three presses in total.
    /// </summary>
    public int DeclineLevel
    {
        get { return declineLevel; }
        set
        {
            declineLevel = value;
            resetPhone();
        }
    }
    [SerializeField]
    private GUISkin guiSkin;
    [SerializeField]
    private SWHCharacterArm phoneArm;
    [SerializeField]
    private Texture2D[] phoneTextures;
    [SerializeField]
    private string[] confirmMessages;

    /// <summary>
    /// Layout uses the GUI's dev-screen units, with y growing downward. The group's x position and
    /// size come from the scaled texture, and its y moves between the bottom edge and
    /// topPhoneYPosition.
    /// </summary>
    private Rect phoneGroupRectangle;
    private Rect messageRectangle;
    private Rect declineRectangle;
    private bool isPhoneRinging = true;
    private int currentMessagePointer = 0;
    /// <summary>
    /// Textures are drawn at their pixel size divided by this, so a texture 300 pixels high takes
    /// up 200 units.
    /// </summary>
    private float phoneSizeAdjust = 1.5f;
    private int declineLevel = 0;
    private int phonePointer = 0;
    private float topPhoneYPosition;

    private float movementLength = 1f;
    private float phoneSwitchLimit = 0.5f;
    private float phoneSwitchTimer = 0f;

    void Start()
    {
        CurrentMovementState = PhoneMovementState.NotMoving;

        int verticalMeasurementDifference = 27;
        int declineButtonVerticalMeasurementDifference = 36;
        int declineButtonHeightValue = 57;
        int messageButtonVerticalMeasurementDifference = 9;
        // The resting y leaves a 27-unit margin under the phone. For example, with a screen height
        // of 800 and a 200-unit phone it is 573. The group itself starts at the screen height,
        // just out of view.
        topPhoneYPosition = Utility.DevScreenSize.y - phoneTextures[phonePointer].height / phoneSizeAdjust - verticalMeasurementDifference;
        phoneGroupRectangle = new Rect(Utility.DevScreenSize.x - phoneTextures[phonePointer].width / phoneSizeAdjust - verticalMeasurementDifference,
                                                 Utility.DevScreenSize.y,
                                                 phoneTextures[phonePointer].width / phoneSizeAdjust,
                                                 phoneTextures[phonePointer].height / phoneSizeAdjust);
        // The decline button sits 36 units below the phone's midline, inset 27 units on each side.
        // The message area begins 9 units beneath the button, and its placeholder height of 10 is
        // replaced next so that it ends 36 units above the phone's bottom.
        declineRectangle = new Rect(verticalMeasurementDifference,
                                    phoneGroupRectangle.height / 2 + declineButtonVerticalMeasurementDifference,
                                    phoneGroupRectangle.width - verticalMeasurementDifference * 2,
                                    declineButtonHeightValue);
        messageRectangle = new Rect(verticalMeasurementDifference,
                                          declineRectangle.y + declineRectangle.height + messageButtonVerticalMeasurementDifference,
                                          declineRectangle.width,
                                          10);
        messageRectangle.height = phoneGroupRectangle.height - messageRectangle.y - verticalMeasurementDifference - messageButtonVerticalMeasurementDifference;
        phoneArm.RaiseLimit = 1f;
    }

    private void Update()
    {
        // While the player is Dead, the arm is sent down once, unless it is already lowering.
        // Otherwise, if the arm is active and no BeingRung state is left, the phone starts sliding
        // down.
        if (SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.Dead
))
        {
            if (phoneArm.RaiseArm && !phoneArm.LowerArm)
            {
                phoneArm.LowerArm = true;
            }
        }
        else if (phoneArm.gameObject.activeSelf && !SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.BeingRung) && CurrentMovementState != PhoneMovementState.MovingDown)
        {
            CurrentMovementState = PhoneMovementState.MovingDown;
        }


        // Movement runs only during a call or on the way down, so an idle phone below the screen
        // stays where it is.
        if (SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.BeingRung) || CurrentMovementState == PhoneMovementState.MovingDown)
        {
            updatePosition();
        }
    }

    private void updatePosition()
    {
        if (CurrentMovementState != PhoneMovementState.NotMoving)
        {
            // The distance from the bottom edge to the rest position, divided by movementLength,
            // gives a slide that takes one second. The value is negative, which moves the phone
            // up, and it is flipped for MovingDown.
            float movement = (topPhoneYPosition - Utility.DevScreenSize.y) * Time.deltaTime / movementLength;
            if (CurrentMovementState == PhoneMovementState.MovingDown)
            {
                movement *= -1;
                phoneArm.LowerArm = true;
            }
            else
            {
                Debug.Log("Raising Arm");
                phoneArm.RaiseArm = true;
            }

            phoneGroupRectangle.y += movement;
            // Passing the rest position stops the slide there. Passing the bottom edge also stops
            // it, lets the level scroll again and hides the arm, which ends the call.
            if (phoneGroupRectangle.y < topPhoneYPosition)
            {
                phoneGroupRectangle.y = topPhoneYPosition;
                CurrentMovementState = PhoneMovementState.NotMoving;
            }
            else if (phoneGroupRectangle.y > Utility.DevScreenSize.y)
            {
                phoneGroupRectangle.y = Utility.DevScreenSize.y;
                CurrentMovementState = PhoneMovementState.NotMoving;

                SWHManager.Instance.ScrollLevel = true;
                phoneArm.gameObject.SetActive(false);
            }
        }
    }

    private void drawBeingRungGUI()
    {
        Utility.SetGUIScalingMatrix();

        GUI.skin = guiSkin;

        GUI.BeginGroup(phoneGroupRectangle);

        GUI.DrawTexture(new Rect(0, 0, phoneTextures[phonePointer].width / phoneSizeAdjust, phoneTextures[phonePointer].height / phoneSizeAdjust), phoneTextures[phonePointer]);

        // The first press only stops the ringing. Every later press counts declineLevel down and
        // moves to the next confirmation message.
        if (isPhoneRinging)
        {
            GUI.Label(messageRectangle, "Mum Calling...");

            if (GUI.Button(declineRectangle, string.Empty))
            {
                isPhoneRinging = false;
                declineLevel--;
            }
        }
        else
        {
            if (declineLevel >= 0)
            {
                // Once the listed messages run out, a random one is picked. Random.Range with int
                // bounds excludes the upper bound, so the index stays in range.
                if (currentMessagePointer >= confirmMessages.Length)
                {
                    currentMessagePointer = UnityEngine.Random.Range(0, confirmMessages.Length);
                }
                GUI.Label(messageRectangle, confirmMessages[currentMessagePointer]);
            }
            else if (CurrentMovementState != PhoneMovementState.MovingDown)
            {
                SWHManager.Instance.IncreasePhoneScore();
                SWHManager.Instance.RemoveState(SWHPlayerStates.BeingRung);
                CurrentMovementState = PhoneMovementState.MovingDown;

            }

            if (GUI.Button(declineRectangle, string.Empty))
            {
                declineLevel--;
                currentMessagePointer++;
            }
        }

        GUI.EndGroup();

    }

    private void resetPhone()
    {
        // The arm is made active again before its flags are reset. BeingRung is added only if it
        // is absent, so repeated resets leave a single entry.
        phoneArm.gameObject.SetActive(true);
        phoneArm.LowerArm = false;
        isPhoneRinging = true;
        CurrentMovementState = PhoneMovementState.MovingUp;
        phoneArm.ResetVariables();
        phoneArm.RaiseArm = true;

        if (!SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.BeingRung))
            SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.BeingRung);
        // Putting the group back at the bottom edge makes updatePosition slide it up from out of
        // view.
        phoneGroupRectangle.y = Utility.DevScreenSize.y;
        currentMessagePointer = 0;
    }

}
