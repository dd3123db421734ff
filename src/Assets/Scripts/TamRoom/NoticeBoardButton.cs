/*
 * Room button that first sets the notice board camera view to safety, then runs the shared
 * room-button touch handling.
 */
using UnityEngine;

#region Usings

#endregion Usings

public class NoticeBoardButton : RoomButton
{
    protected override void OnButtonTouched()
    {
        NoticeBoardMessageManager.Instance.CameraView = NoticeBoardCamera.TravelState.safety;
        base.OnButtonTouched();
    }
}
