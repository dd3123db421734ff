/*
 * Play button: it sets the controller's scene to the selected game's and starts the fade-out; with
 * no game, the null reference is caught and nothing loads.
 */
using UnityEngine;
using System;

public class NoticeBoardPlay : SpriteButton {

	protected override void OnButtonTouched ()
	{
		
		NoticeBoardControl.NBCamera.StopDoubleTap();
		try{
            NoticeBoardControl.Control.sceneToLoad = NoticeBoardMessageManager.Instance.Game.SceneToLoad;
            NoticeBoardControl.Control.StartFadeOut();
		}
		catch(NullReferenceException)
		{
			
		}
	
	}
}
