/*
 * Back button: restores the default game-info panel, zooms the camera out, clears the selected
 * game and rebuilds the mini-game info.
 */
using UnityEngine;


public class NoticeBoardCancel : SpriteButton
{

    protected override void OnButtonTouched()
    {
        NoticeBoardControl.GameInfoSection.GoToDefaultDisplay();
        NoticeBoardControl.Control.GameFromEventsSection = false;
        NoticeBoardControl.NBCamera.ViewAll();
        NoticeBoardMessageManager.Instance.NullifyCurrentGame();
        NoticeBoardControl.Control.SetupMiniGameInfo();
    }


} 
