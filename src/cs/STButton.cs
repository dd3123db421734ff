/*
 * Sprite button whose serialized type picks its action. Next runs STManager's screen change as a
 * coroutine on this button. Replay restarts the challenge queue while a challenge is playing and
 * fades out to the current game's scene.
 */
using UnityEngine;

public class STButton : SpriteButton
{
	[SerializeField]
	private ButtonTypes buttonType;
	private enum ButtonTypes{
		Next,
		Replay
	}

	protected override void OnButtonTouched(){
		base.OnButtonTouched ();
		if(buttonType == ButtonTypes.Next){
			nextButtonPressed();
		}else if(buttonType == ButtonTypes.Replay){
			replayButtonPressed();
		}
	}

	private void nextButtonPressed(){
		StartCoroutine(STManager.Instance.ChangeScreen());
	}

	private void replayButtonPressed(){
		if(NoticeBoardMessageManager.Instance.PlayingChallenge)
		{
			NoticeBoardMessageManager.Instance.RestartGameQueue();
		}
		STManager.Instance.StartFadeOut(NoticeBoardMessageManager.Instance.Game.SceneToLoad);
	}
}
