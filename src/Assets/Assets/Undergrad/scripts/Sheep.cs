/*
 * Each frame the sheep moves toward its escape point, but only while MiniGame is in its game
 * state. If a touch arrives first, the control counts a hit. If the sheep reaches the point first,
 * the control resets the combo and records a miss. Both outcomes go through Leave, which hands the
 * spawner back to the control before the sheep is destroyed.
 */
using UnityEngine;

/// <summary>
/// A running sheep: a touch hits it, reaching its escape point misses it; either way its spawner is free again.
/// </summary>
public class Sheep : MonoBehaviour
{
    private Vector3 escapePosition;
    private float speed;
    private WhackASheepControl control;
    private SheepSpawner spawner;

    /// <summary>
    /// Until Run is called, speed is 0 and control is null, so SheepSpawner calls Run straight
    /// after instantiating.
    /// </summary>
    public void Run(Vector3 escapePosition, float speed, WhackASheepControl control, SheepSpawner spawner)
    {
        this.escapePosition = escapePosition;
        this.speed = speed;
        this.control = control;
        this.spawner = spawner;
    }

    private void Update()
    {
        // Outside the game state the sheep stays where it is, and OnTouchDown likewise ignores
        // touches.
        if (MiniGame.CurrentState != MiniGame.State.game)
        {
            return;
        }
        // MoveTowards never overshoots, so the sheep ends exactly on escapePosition and the
        // equality test can succeed.
        transform.position = Vector3.MoveTowards(transform.position, escapePosition, speed * Time.deltaTime);
        if (transform.position == escapePosition)
        {
            control.ResetComboCount();
            control.setSheepMissed(true);
            Leave();
        }
    }

    private void OnTouchDown(TouchInfo touch)
    {
        if (MiniGame.CurrentState != MiniGame.State.game)
        {
            return;
        }
        control.HitASheep();
        Leave();
    }

    private void Leave()
    {
        control.FreeUpSpawner(spawner);
        Destroy(gameObject);
    }
}
