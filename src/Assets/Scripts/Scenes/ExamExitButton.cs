/*
 * On touch, fades to the notice board and sets its camera to the stats view.
 */
using UnityEngine;

public class ExamExitButton : SpriteButton 
{
    [SerializeField]
    private ExamScene scene;

    protected override void OnButtonTouched()
    {
        base.OnButtonTouched();

        scene.StartFadeOut("NoticeBoard");
        NoticeBoardMessageManager.Instance.CameraView = NoticeBoardCamera.TravelState.stats;
    }
}
