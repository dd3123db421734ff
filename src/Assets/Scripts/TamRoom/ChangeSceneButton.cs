using UnityEngine;

/// <summary>
/// A button that fades the scene out and loads sceneToLoad when touched.
/// </summary>
public class ChangeSceneButton : SpriteButton
{
    #region Fields

    [SerializeField]
    private string sceneToLoad;

    #endregion Fields

    #region Methods

    protected override void OnButtonTouched()
    {
        FindObjectOfType<Scene>().StartFadeOut(sceneToLoad);
    }

    #endregion Methods
}
