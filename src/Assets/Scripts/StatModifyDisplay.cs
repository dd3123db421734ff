/*
 * Shows a floating "+N" stat bonus that sways beside its stat and drips the bonus into
 * TamControl.Stats one point at a time. A run starts with UpdateDisplay, which activates the
 * object, reads the latest boost and places the text. Update keeps the text swinging and waits out
 * a start delay. It then transfers points through UpdateStatTick and fades and hides the object
 * once nothing is left and the particles have stopped. A click after the delay hands over the rest
 * at once.
 */
using UnityEngine;

public class StatModifyDisplay : MonoBehaviour
{
    private const float MOVE_TIME = 1.80f;
    private const float ROTATION_ANGLE = 10f;
    private const float STAT_START_DELAY = 2f;
    /// <summary>
    /// Zero, so the wait chosen for boosts of 80 or more is also zero, and such boosts move one
    /// point per frame.
    /// </summary>
    private const float STAT_TICK_TIME = 0f;

    [System.Serializable]
    private class StatPosition
    {
        public StatEnum Stat;
        public Vector2 PositionOfText;
    }
    
    [SerializeField]
    private StatPosition[] statPositions;

    [SerializeField]
    private Color positiveColor;

    [SerializeField]
    private Color negativeColor;

    private TextMesh textMesh;
    private ParticleSystem statParticles;
    private StatEnum statBoosted;
    private int statBoostAmount;
    private float moveTimer;
    private float delayTimer;
    private float statTickTimer;

    private int timerDirection;
    
    private Vector2 startPosition;
    private Vector2 endPosition;
    private float totalDistance;
    private Vector2 targetPosition;
    
    private void Awake()
    {
        textMesh = GetComponent<TextMesh>();
        statParticles = GetComponentInChildren<ParticleSystem>();
        textMesh.renderer.sortingLayerName = "Timer";
        statParticles.renderer.sortingLayerName = "Player";
        gameObject.SetActive(false);
    }

    public void UpdateDisplay()
    {
        gameObject.SetActive(true);
        // this method reads off the latest bonus and plays it
        statBoosted = TamControl.Stats.StatBoosted;
        statBoostAmount = (int)TamControl.Stats.StatBoostAmount;

        if (statBoostAmount == 0)
        {
            // A zero boost waits twice as long, 4 seconds, in the negative colour and without
            // particles, before fading.
            delayTimer = STAT_START_DELAY * 2;
            textMesh.color = negativeColor;
        }
        else
        {
            delayTimer = STAT_START_DELAY;
            textMesh.color = positiveColor;
            statParticles.Play();
        }

        textMesh.text = "+" + statBoostAmount;
        StatPosition statPosition = null;
        // The loop does not stop at a match, so if several entries share a stat the last one wins.
        for (int i = 0; i < statPositions.Length; i++)
        {
            if (statPositions[i].Stat == statBoosted)
            {
                statPosition = statPositions[i];
            }
        }
        if (statPosition == null)
        {
            Debug.LogError("No entry found for stat: " + statBoosted);
            statPosition = statPositions[0];
        }


        Vector2 statsPosition = (Vector2)transform.parent.position;
        startPosition = statsPosition + statPosition.PositionOfText;
        // Putting the text exactly at startPosition makes the next UpdateTextPosition match the
        // start x and begin a fresh forward swing.
        transform.position = startPosition;
        endPosition = startPosition;
        endPosition.x += 0.5f;
        totalDistance = Mathf.Abs(startPosition.x - endPosition.x);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTextPosition();
        // Motion runs during the delay, but the click check below is only reached after the delay,
        // so clicks during it are ignored.
        if (delayTimer > 0)
        {
            delayTimer -= Time.deltaTime;
            return;
        }
        else
        {
            UpdateStatTick();
            if (statBoostAmount == 0)
            {
                Color c = textMesh.color;
                // Alpha drops by 1 / STAT_START_DELAY per second, so the text goes from opaque to
                // clear in 2 seconds.
                c.a -= 1f * Time.deltaTime / (STAT_START_DELAY);
                textMesh.color = c;

                if (statParticles.isStopped && c.a <= 0)
                {
                    gameObject.SetActive(false);
                }
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            ForceComplete();
        }
    }

    public void ForceComplete()
    {
        if (statBoostAmount != 0)
        {
            TamControl.Stats.AddStat(statBoosted, statBoostAmount);
            statBoostAmount = 0;
        }
    }
    
    private void UpdateStatTick()
    {
        if (statTickTimer > 0)
        {
            statTickTimer -= Time.deltaTime;
        }
        else if (statBoostAmount > 0)
        {
            int toAdd = 1;
            
            // The wait is chosen from the amount before this point is taken off. A boost of 25
            // spends 6 ticks at 0.02 s and 19 at 0.04 s, about 0.88 s plus frame rounding.
            if (statBoostAmount >= 80)
            {
                statTickTimer = STAT_TICK_TIME / 5;
            }
            else if (statBoostAmount >= 20)
            {
                statTickTimer = 0.02f;
            }
            else
            {
                statTickTimer = 0.04f;
            }

            statBoostAmount -= toAdd;
            textMesh.text = "+" + statBoostAmount;
            // When AddStat returns true, the remaining points are dropped and the text reads
            // "+MAX".
            if (TamControl.Stats.AddStat(statBoosted, toAdd))
            {
                statBoostAmount = 0;
                statTickTimer = 0;
                textMesh.text = "+MAX";
            }
        }
        else
        {
            // With nothing left, the timer keeps falling below zero, so the particles stop about
            // 1.5 seconds after the last point.
            if (statTickTimer < -1.5f)
            {
                statParticles.Stop();
            }
            else
            {
                statTickTimer -= Time.deltaTime;
            }
        }
    }

    private void UpdateTextPosition()
    {
        // Actual motion

        Vector2 pos = transform.position;
        // Exact equality works because Lerp clamps its parameter, so a finished swing lands
        // exactly on an endpoint and turns the motion around.
        if (pos.x == startPosition.x)
        {
            moveTimer = 0;
            targetPosition = endPosition;
            timerDirection = 1;
        }
        else if (pos.x == endPosition.x)
        {
            moveTimer = MOVE_TIME;
            targetPosition = startPosition;
            timerDirection = -1;
        }

        // Forward swings count moveTimer up from 0 and return swings count it down from MOVE_TIME;
        // the return case flips the fraction so it still runs from 0 to 1.
        moveTimer += Time.deltaTime * timerDirection;
        float processedMoveTimer = moveTimer / MOVE_TIME;
        Vector2 newPos = Vector2.zero;
        Vector3 rotation = Vector3.zero;
        if (targetPosition == endPosition)
        {
            newPos = Vector2.Lerp(startPosition, endPosition, processedMoveTimer);
            rotation = Vector3.Lerp(new Vector3(0, 0, -ROTATION_ANGLE), new Vector3(0, 0, ROTATION_ANGLE), processedMoveTimer);
        }
        else if (targetPosition == startPosition)
        {
            processedMoveTimer = 1 - processedMoveTimer;
            newPos = Vector2.Lerp(endPosition, startPosition, processedMoveTimer);
            rotation = Vector3.Lerp(new Vector3(0, 0, ROTATION_ANGLE), new Vector3(0, 0, -ROTATION_ANGLE), processedMoveTimer);
        }
        // Lifts the text by up to 0.1 units at mid-swing. With MOVE_TIME 1.8, the midpoint comes
        // 0.9 s in, 0.25 units along, at 0 degrees.
        newPos.y += (Mathf.Sin(processedMoveTimer * Mathf.PI) * 0.1f);
        transform.position = newPos;
        transform.eulerAngles = rotation;
    }
}
