/*
 * Forwards Start and Update to Scene and draws the blackout overlay.
 */
using UnityEngine;

public class ExamScene : Scene
{
	void Start ()
    {
        base.Start();
	}
	
	void Update ()
    {
        base.Update();
	}

    void OnGUI()
    {
        this.OnBlackOutGUI();
    }
}
