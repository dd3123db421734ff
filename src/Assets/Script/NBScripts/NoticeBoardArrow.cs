using UnityEngine;

public class NoticeBoardArrow : SpriteButton {

	[SerializeField]
	private string methodToCall;
	[SerializeField]
	private GameObject target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Only sends while active. Plain SendMessage requires the target to have methodToCall. A touch
	/// also stops double-tap handling.
	/// </summary>
	protected override void OnButtonTouched(){
		
		if(gameObject.activeInHierarchy)
		{
			target.SendMessage(methodToCall);
			NoticeBoardControl.NBCamera.StopDoubleTap();
		}
	}
}
