/*
 * Moves a scroll-bar thumb between a top and a bottom marker in proportion to a scroll position
 * out of a maximum.
 */
using UnityEngine;

public class SafetyScrollBar : MonoBehaviour
{
    [SerializeField]
    private Transform scroller;

    [SerializeField]
    private Transform top;

    [SerializeField]
    private Transform bottom;

    private float range;

    // Use this for initialization
    void Start()
    {
        range = bottom.position.y - top.position.y;
    }

    public void UpdateScrollPosition(float currentPos, int maxPos)
    {
        currentPos = currentPos < 0 ? 0 : currentPos;
        maxPos = maxPos < 0 ? 0 : maxPos;

        Vector3 pos = top.position;
        // bound check
        float percentage = (1f / maxPos) * currentPos;
        percentage = Mathf.Clamp(percentage, 0f, 1f);

        // apply
        float change = range * percentage;
        pos.y += change;
        if (float.IsNaN(pos.y))
        {
            return;
        }
        scroller.transform.position = pos;
    }
}
