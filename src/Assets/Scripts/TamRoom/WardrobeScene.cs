/*
 * Scene that only forwards to the base Scene: its per-frame update, black-out GUI drawing, and
 * fading out to a named scene.
 */
using UnityEngine;

public class WardrobeScene : Scene
{
    private void Start ()
    {
        base.Start();
    }
    
    private void Update ()
    {
        base.Update();
    }

    public void DrawGUI()
    {
        OnBlackOutGUI();
    }

    public void Finish(string sceneToLoad)
    {
        StartFadeOut(sceneToLoad);
    }
}
