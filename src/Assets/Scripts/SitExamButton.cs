using UnityEngine;

public class SitExamButton : SpriteButton {

    protected override void OnButtonTouched() {
        TamControl.Events.SitExam();
        NoticeBoardControl.Control.sceneToLoad = "ExamScene";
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
