/*
 * A sprite button that opens the assigned game event's safety URL after the base touch handling.
 */
using UnityEngine;

public class SafetyTipButton : SpriteButton
{

    [SerializeField]
    private GameEvent gameEvent;

    protected override void OnButtonTouched()
    {
        base.OnButtonTouched();
        Application.OpenURL(gameEvent.SafetyURL);
    }

}
