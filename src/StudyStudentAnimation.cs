/*
 * Slides the object between its starting point and a point 0.3 units to its left, pausing and
 * speeding up on the way back. Other code can pause the book animation or switch both into a
 * faster overdrive.
 */
using UnityEngine;

public class StudyStudentAnimation : MonoBehaviour
{
    const float BASE_SPEED = 0.2f;
    const float OVERDRIVE_SPEED_MODIFIER = 3.5f;
    const float NEW_PAGE_SPEED = 5.0f;
    const float EYE_WAIT_TIME = 0.4f;

    [SerializeField]
    Animator bookAnimation = null;

    //Member variables
    float eyeSpeed;
    float eyeSpeedModifier;
    float eyeDelayTimer;
    Vector2 startPosition;
    Vector2 targetPosition;
    Vector2 endPosition;

    // Use this for initialization
    void Start()
    {
        //Eye
        eyeSpeed = BASE_SPEED;

        //Body
        startPosition = transform.position;
        endPosition = startPosition;
        // The object first moves left towards this end point.
        endPosition.x -= 0.3f;
        targetPosition = endPosition;

        //Modifiers
        eyeSpeedModifier = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        //Delay
        if (eyeDelayTimer > 0.0f)
        {
            eyeDelayTimer -= Time.deltaTime;
        }
        else
        {
            UpdateEyeAnimation();
        }

        if (MiniGame.CurrentState == MiniGame.State.end)
        {

        }
    }

    void UpdateEyeAnimation()
    {
        Vector2 currentPos = transform.position;
        if (currentPos == targetPosition)
        {
            // Reaching the end point waits 0.4 seconds and adds 0.8 to the speed, so at base speed
            // without overdrive the leftward trip takes 0.3 / 0.2 = 1.5 seconds and the return 0.3
            // / 1.0 = 0.3 seconds; reaching the start resets the speed.
            if (targetPosition == endPosition)
            {
                //Return to start position
                targetPosition = startPosition;
                eyeDelayTimer = EYE_WAIT_TIME;
                eyeSpeed += 0.8f;
            }
            else
            {
                //Take page and restart animation
                targetPosition = endPosition;
                eyeSpeed = BASE_SPEED;
            }
        }
        else
        {
            float totalTravelSpeed = eyeSpeed * eyeSpeedModifier;
            // MoveTowards never overshoots, so the position lands exactly on the target and the
            // equality checks above see the arrival.
            Vector2 newPos = Vector2.MoveTowards(currentPos, targetPosition, totalTravelSpeed * Time.deltaTime);
            transform.position = newPos;
        }
    }

    public void SetDistracted(bool value)
    {
        if (value)
        {
            bookAnimation.enabled = false;
        }
        else
        {
            bookAnimation.enabled = true;
            bookAnimation.Play("book");
        }
    }

    public void SetOverdrive(bool value)
    {
        if (value)
        {
            // Overdrive speeds the book animator fivefold and multiplies movement by 3.5; leaving
            // it also resets the current trip's speed to base.
            bookAnimation.speed = NEW_PAGE_SPEED;
            eyeSpeedModifier = OVERDRIVE_SPEED_MODIFIER;
        }
        else
        {
            bookAnimation.speed = 1f;
            eyeSpeed = BASE_SPEED;
            eyeSpeedModifier = 1.0f;
        }
    }
}
