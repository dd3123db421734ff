/*
 * Hit-tests the left mouse button against the bubble in world space, using half the renderer's
 * bounds measured once in Start as a box around the transform position. A press inside the box
 * sets bubblePressed, and a later release is tested against the same box.
 */
using UnityEngine;

#region Usings

#endregion Usings

public class SpeechBubble : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private string sceneName;
    private Vector2 halfOfBubbleSize;
    private bool bubblePressed;

    #endregion Fields

    #region Methods

    #region Engine

    // Use this for initialization
    private void Start()
    {
        // Half extents are cached once, so later scaling or sprite changes do not resize the hit
        // box.
        halfOfBubbleSize = new Vector2(renderer.bounds.size.x/2f, renderer.bounds.size.y/2f);
    }
    
    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // The cursor is mapped through the main camera into world units to compare with
            // transform.position; the box is centred on the transform, not on the bounds centre,
            // so it matches the sprite only when the pivot is central.
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Inequalities are strict, so a click exactly on an edge misses: with x at 0 and
            // half-width 1, a click at x = 1 is outside.
            if(transform.position.x - halfOfBubbleSize.x < mousePos.x)
            {
                if(transform.position.x + halfOfBubbleSize.x > mousePos.x)
                {
                    if(transform.position.y - halfOfBubbleSize.y < mousePos.y)
                    {
                        if(transform.position.y + halfOfBubbleSize.y > mousePos.y)
                        {
                            bubblePressed = true;
                        }
                    }
                }
            }
        }
        else if(Input.GetMouseButtonUp(0) && bubblePressed)
        {
            // Reached only on a release that follows a press inside the bubble.
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if(transform.position.x - halfOfBubbleSize.x < mousePos.x)
            {
                if(transform.position.x + halfOfBubbleSize.x > mousePos.x)
                {
                    if(transform.position.y - halfOfBubbleSize.y < mousePos.y)
                    {
                        if(transform.position.y + halfOfBubbleSize.y > mousePos.y)
                        {
                        }
                    }
                }
            }
        }
    }

    #endregion Engine

    #endregion Methods
}
