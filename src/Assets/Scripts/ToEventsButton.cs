/*
 * A sprite button that moves the notice board camera to the events view.
 */
using UnityEngine;

public class ToEventsButton : SpriteButton {

	protected override void OnButtonTouched()
    {
        base.OnButtonTouched();
        NoticeBoardControl.NBCamera.ViewEvents();
    }
}
