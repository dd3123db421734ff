/*
 * A gate that can be closed with a mouse click while it is visible and the player has neither
 * failed the shortcut nor died. Until it is closed, a child glow sprite pulses. A press and
 * release inside the box collider, outside the manager's headphone rectangle, closes the gate: the
 * sprite is swapped, the glow is hidden, ApproachingShortcut is replaced with PassedShortcut and
 * the shortcut score rises. When the player first touches its trigger, it adds PassedShortcut if
 * the gate is already closed and ApproachingShortcut otherwise, and SWHStudent reacts to those
 * states.
 */
using UnityEngine;

public class SWHShortcut : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer childGlowRenderer;
    [SerializeField]
    private Sprite closedGateSprite;

    private SpriteRenderer rendererComponent;
    private Color glowFadeColor;

    private Vector2 colliderCenter;
    private Vector2 colliderSize;
    private float glowFadeLimit = 0.5f;
    private bool mousePressedOnCollider = false;
    private bool collidedWithPlayer = false;
    private bool closedGate;
    private bool increaseGlow = false;

    void Start()
    {
        rendererComponent = GetComponent<SpriteRenderer>();
        // The collider's offset and size are read once here, and isMouseInCollider combines them
        // with the transform's current position.
        colliderCenter = GetComponent<BoxCollider2D>().center;
        colliderSize = GetComponent<BoxCollider2D>().size;
        glowFadeColor = childGlowRenderer.color;
    }

    void Update()
    {
        if (rendererComponent.isVisible && !SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.FailedShortcut ) && !SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.Dead))
        {
            if (!closedGate)
            {
                // Alpha changes by deltaTime/0.5, so each fade takes half a second and reverses at
                // 0 or 1, giving a one-second pulse.
                glowFadeColor.a += (increaseGlow ? 1 : -1) * Time.deltaTime / glowFadeLimit;
                if (glowFadeColor.a <= 0)
                {
                    glowFadeColor.a = 0;
                    increaseGlow = true;
                }
                else if (glowFadeColor.a >= 1)
                {
                    glowFadeColor.a = 1;
                    increaseGlow = false;
                }
                childGlowRenderer.color = glowFadeColor;
            }

            // A click counts only if both the press and the release fall inside the box, so
            // pressing elsewhere and releasing over the gate does nothing.
            if (Input.GetMouseButtonDown(0))
            {
                mousePressedOnCollider = isMouseInCollider();
            }
            else if (!closedGate && Input.GetMouseButtonUp(0) && mousePressedOnCollider && isMouseInCollider())
            {
                // Releases over the manager's headphone rectangle are ignored, so that area can be
                // clicked without closing the gate.
                if (!SWHManager.Instance.HeadphoneRect.Contains( Utility.GetScaledMousePosition()))
                {
                    mousePressedOnCollider = false;
                    // Swapping ApproachingShortcut for PassedShortcut makes SWHStudent reverse its
                    // walk into the shortcut.
                    SWHManager.Instance.RemoveState( SWHPlayerStates.ApproachingShortcut);
                    SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.PassedShortcut);
                    SWHManager.Instance.IncreaseShortcutScore();
                    closedGate = true;
                    rendererComponent.sprite = closedGateSprite;
                    childGlowRenderer.enabled = false;
                }
            }
        }
        else if (SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.FailedShortcut ) || SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.Dead))
        {
            childGlowRenderer.enabled = false;
        }
    }

    private bool isMouseInCollider()
    {
        // Points on the edges count as inside. The test uses the cached box, centred at the
        // transform position plus the collider offset.
        Vector3 pos = transform.position + new Vector3(colliderCenter.x, colliderCenter.y);
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (mousePos.x >= pos.x - colliderSize.x / 2 && mousePos.x <= pos.x + colliderSize.x / 2 &&
           mousePos.y >= pos.y - colliderSize.y / 2 && mousePos.y <= pos.y + colliderSize.y / 2)
        {
            return true;
        }
        return false;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // collidedWithPlayer limits this to the Player's first entry, so entering again adds no
        // more states.
        if (collider.tag == "Player" && !collidedWithPlayer)
        {
            collidedWithPlayer = true; 
            if (closedGate)
            {
                SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.PassedShortcut);
            }
            else
            {
                SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.ApproachingShortcut);
            }
        }
    }
}
