/*
 * A touch stops the notice board camera's double-tap handling and switches the game info section
 * to its exam state.
 */
using UnityEngine;

public class TakeExamButton : SpriteButton
{
    private void Start()
    {
        CheckForExam();
    }

    protected override void OnButtonTouched()
    {
        NoticeBoardControl.NBCamera.StopDoubleTap();
        NoticeBoardControl.GameInfoSection.ChangeGameInfoState(GameInfoStates.Exam);
    }

    public void CheckForExam()
    {
    }
}
