using UnityEngine;

/// <summary>
/// One part of a cut-scene (the intro or the outro). It plays for sceneLimit seconds,
/// then updateScene() loads the next part, nextScene: the last part of the intro
/// names "TamRoom", the last part of the outro "Credits".
/// </summary>
public class IntroBaseScene : MonoBehaviour
{
    [SerializeField]
    protected float sceneLimit = 5f;
    [SerializeField]
    private string nextScene;

    protected float sceneTimer;

    protected virtual void Start()
    {
        sceneTimer = 0;
    }

    protected virtual void Update()
    {
        sceneTimer += Time.deltaTime;
        if (sceneTimer >= sceneLimit)
        {
            updateScene();
        }
    }

    /// <summary>
    /// Moves the cut-scene on to its next scene.
    /// </summary>
    protected void updateScene()
    {
        Application.LoadLevel(nextScene);
    }
}
