using UnityEngine;

public class SitExamButton : SpriteButton {

    protected override void OnButtonTouched() {
        // The destination is set before the fade starts. This override does not call
        // base.OnButtonTouched.
        NoticeBoardControl.Control.sceneToLoad = "ExamScene";
        TamControl.Events.SitExam();
        NoticeBoardControl.Control.StartFadeOut();
        NoticeBoardMessageManager.Instance.NullifyCurrentGame();
    }

    // Use this for initialization
    void Start () {
	    
    }
    
    // Update is called once per frame
    void Update () {
	    
    }

}
