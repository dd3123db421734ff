/*
 * A level tile carrying one hazard. Tiles with no hazard or a phone call destroy their
 * BoxCollider2D at Start. rendererCodeRan latches visibility. When a phone tile becomes visible,
 * it activates the phone at its difficulty, waiting while headphones are being removed. An alley
 * tile marks one random child bin spawner and adds ApproachingAlley. When a random-mugger tile
 * leaves view, it spawns a mugger and adds FollowedByRandomMugger. When the Player enters a
 * Shortcut tile, the shortcut is activated.
 */
using UnityEngine;

public class SWHTile : MonoBehaviour
{
    public SWHHazards TileHazard = SWHHazards.None;
    /// <summary>
    /// Passed to ActivatePhone when a phone tile first becomes visible.
    /// </summary>
    public int PhoneDifficultyLevel = 0;

    private SpriteRenderer rendererComponent;
    private bool rendererCodeRan = false;

    private void Start()
    {
        rendererComponent = GetComponent<SpriteRenderer>();
        if (TileHazard == SWHHazards.None || TileHazard == SWHHazards.PhoneCall)
        {
            Destroy(GetComponent<BoxCollider2D>());
        }
    }

    private void Update()
    {
        if (rendererComponent.isVisible && !rendererCodeRan)
        {
            rendererCodeRan = true;

            if (TileHazard == SWHHazards.PhoneCall)
            {
                if (SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.RemovingHeadphones))
                {
                    //Hold off until current ring has completed. 
                    rendererCodeRan = false;
                }
                else
                {
                    //Turn the Phone GameObject on.
                    SWHManager.Instance.ActivatePhone(PhoneDifficultyLevel);
                }
            }
            else if (TileHazard == SWHHazards.Alleyway)
            {
                SWHBinSpawner[] spawners = GetComponentsInChildren<SWHBinSpawner>();
                // Random.Range with int bounds excludes the upper bound, so any child spawner can
                // be chosen. The tile needs at least one spawner.
                spawners[Random.Range(0, spawners.Length)].UseThisBin = true;
                SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.ApproachingAlley);
            }

        }
        else if (!rendererComponent.isVisible && rendererCodeRan)
        {
            // Resetting the latch lets the visible-tile code run again if the tile comes back into
            // view.
            rendererCodeRan = false;

            if (TileHazard == SWHHazards.RandomMugger)
            {
                SWHManager.Instance.SpawnMugger(false);
                SWHManager.Instance.CurrentPlayerState.Add( SWHPlayerStates.FollowedByRandomMugger);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            switch (TileHazard)
            {
                case SWHHazards.Shortcut:
                    {
                        SWHManager.Instance.ActivateShortcut();
                        break;
                    }
            }
        }
    }
}
