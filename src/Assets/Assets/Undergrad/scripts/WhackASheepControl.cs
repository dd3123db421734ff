/*
 * Runs a timed sheep-whacking minigame built on TimedMiniGame. In the game state each Update grows
 * the spawn interval and sheep speed within clamps. A repeating timer launches a sheep from a
 * random free spawner, which stays out of the pool until FreeUpSpawner returns it. HitASheep
 * scores a hit and starts a hit sound; Update follows that sound with one random baa, then
 * destroys it. Game frames also add time back to levelOverTimer, and zero it while a miss is
 * flagged.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhackASheepControl : TimedMiniGame
{
    [SerializeField]
    private IntFloatPair[] comboMultipliers;
    [SerializeField]
    private List<SheepSpawner> spawners;
    /// <summary>
    /// Pool of spawners free to spawn; a spawner leaves it when used and returns through
    /// FreeUpSpawner.
    /// </summary>
    private List<SheepSpawner> availableSpawners;
    private Timer timer;
    [SerializeField]
    private float timeInBetweenSpawns;
    [SerializeField]
    private float deltaTimeInBetweenSpawns;
    [SerializeField]
    private Transform scoreWorldPos;
    private Rect scoreRect;
    [SerializeField]
    private Transform comboWorldPos;
    private Rect comboRect;
    private int numberOfSheepSpawned;
    private int ComboCounter;
    private float multiplier;
    [SerializeField]
    private GUISkin skin;
    private AudioSource audioSource;
    [SerializeField]
    private GameObject[] hitAudioGOs;
    [SerializeField]
    private AudioClip[] baaAudioClips;
    private bool hitSheep;
    private bool sheepMissed;
    [SerializeField]
    private float minimumValueForTimeInBetweenSpawns = 0.1f;
    [SerializeField]
    private float maxValueForTimeInBetweenSpawns = 10f;
    [SerializeField]
    private float sheepSpeed = 2f;
    [SerializeField]
    private float deltaSheepSpeed = 0.5f;
    [SerializeField]
    private float maximumSheepSpeed = 8f;
    private List<SheepAudio> createdAudio = new List<SheepAudio>();
    private int baaCounter = 10;
    [SerializeField]
    private float challengeSpeedMultiplier = 1.5f;

    public WhackASheepControl()
    {
    }

    private int NumberOfSheepHit
    {
        get;
        set;
    }

    private void Start()
    {
        // availableSpawners is a separate copy, so removals leave the serialized spawners list
        // untouched.
        timer = new Timer(timeInBetweenSpawns);
        availableSpawners = new List<SheepSpawner>();
        availableSpawners.AddRange(spawners);
        scoreRect = Utility.GetRectFromWorldPosition(scoreWorldPos, 400f, 100f);
        comboRect = Utility.GetRectFromWorldPosition(comboWorldPos, 800f, 200f);
        base.InitMinigame();
    }

    protected override void modifyDifficulty()
    {
        // Scales start speed and cap together: with 1.5, speed 2 capped at 8 becomes 3 capped at
        // 12.
        sheepSpeed *= challengeSpeedMultiplier;
        maximumSheepSpeed *= challengeSpeedMultiplier;
    }

    private void Update()
    {
        // Base update runs before the GameStarted check, so it also runs before the game starts.
        base.UpdateMiniGame();
        if (!GameStarted)
        {
            return;
        }
        if (Settings.Instance.PlaySoundEffects)
        {
            for (int index = 0; index < createdAudio.Count; index++)
            {
                if (!createdAudio[index].Audio.isPlaying)
                {
                    if (createdAudio[index].PlayBaa)
                    {
                        createdAudio[index].PlayBaa = false;
                        createdAudio[index].Audio.clip = baaAudioClips[Random.Range(0, baaAudioClips.Length)];
                        createdAudio[index].Audio.Play();
                    }
                    else
                    {
                        Object.Destroy(createdAudio[index].Audio.gameObject);
                        createdAudio.RemoveAt(index);
                        // Stepping back after RemoveAt keeps the entry that moved into this slot
                        // from being skipped.
                        index--;
                    }
                }
            }
        }
        if (MiniGame.CurrentState == MiniGame.State.game)
        {
            // Both values move per second within their clamps; at delta 0.5, speed 2 reaches the
            // cap of 8 after 12 seconds.
            timeInBetweenSpawns += deltaTimeInBetweenSpawns * Time.deltaTime;
            timeInBetweenSpawns = Mathf.Clamp(timeInBetweenSpawns, minimumValueForTimeInBetweenSpawns, maxValueForTimeInBetweenSpawns);
            sheepSpeed += deltaSheepSpeed * Time.deltaTime;
            sheepSpeed = Mathf.Clamp(sheepSpeed, 0f, maximumSheepSpeed);
            // The timer reloads with its old length, so a new interval applies from the next
            // cycle; with no free spawner, the tick passes without a spawn.
            if (timer.Tick(true) && availableSpawners.Count > 0)
            {
                timer.TimerLength = timeInBetweenSpawns;
                int spawnerIndex = Random.Range(0, availableSpawners.Count);
                availableSpawners[spawnerIndex].SpawnSheep(sheepSpeed, this);
                // Each spawn clears sheepMissed, so after a miss the level timer is zeroed every
                // frame until the next spawn.
                setSheepMissed(false);
                availableSpawners.RemoveAt(spawnerIndex);
                numberOfSheepSpawned++;
            }
            levelOverTimer.AddToTicker(Time.deltaTime);
            if (sheepMissed)
            {
                levelOverTimer.SetTicker(0f);
            }
        }
    }

    public void setSheepMissed(bool value)
    {
        sheepMissed = value;
    }

    public void FreeUpSpawner(SheepSpawner spawner)
    {
        // No duplicate check: adding a spawner already in the pool makes it more likely to be
        // picked.
        availableSpawners.Add(spawner);
    }

    public void ResetComboCount()
    {
        ComboCounter = 0;
        multiplier = 1f;
    }

    public void HitASheep()
    {
        ComboCounter++;
        NumberOfSheepHit++;
        // multiplier is set to 1 right before use, so every hit adds exactly 1 to Score.
        multiplier = 1f;
        Score += multiplier;
        if (Settings.Instance.PlaySoundEffects)
        {
            GameObject hitAudio = Object.Instantiate(hitAudioGOs[Random.Range(0, hitAudioGOs.Length)]) as GameObject;
            // Flagged true so Update plays a random baa when this hit sound ends.
            createdAudio.Add(new SheepAudio(hitAudio.GetComponent<AudioSource>(), true));
            createdAudio[createdAudio.Count - 1].Audio.Play();
        }
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        switch (MiniGame.CurrentState)
        {
            case MiniGame.State.game:
                gameGUI();
                break;
            // The end state draws endGUI first, then keeps drawing the game GUI.
            case MiniGame.State.end:
                endGUI();
                gameGUI();
                break;
            default:
                break;
        }
    }

    private void endGUI()
    {
    }

    private void gameGUI()
    {
        GUISkin previousSkin = GUI.skin;
        GUI.skin = skin;
        GUI.skin = previousSkin;
    }
}
