/*
 * With no game selected, sends its own configured message to noGameTarget; otherwise it acts as
 * the base arrow button.
 */
using UnityEngine;

public class GameInfoHelpButton : NoticeBoardArrow {

	[SerializeField]
	private GameObject noGameTarget;
	[SerializeField]
	private string noGameMethodToCall;

	// Use this for initialization
	void Start () {
	
	}

	protected override void OnButtonTouched(){
		
		if(NoticeBoardMessageManager.Instance.Game == null)
		{
			noGameTarget.SendMessage(noGameMethodToCall, SendMessageOptions.DontRequireReceiver);
		}	
		else{
			base.OnButtonTouched();
		}
	}

}
