/*
 * Plays a frame animation of an arm, tinted with the saved skin and top colours, then hands over
 * to updateScene. The sleeve uses short or long frames when the top item's name contains "Short"
 * or "Long", checked in that order. Any other top hides the sleeve and leaves sleeveAnimation
 * null. The skin, other-arm and sleeve arrays share one index, so the other two need at least as
 * many frames as skinAnimation.
 */
using UnityEngine;

public class IntroScene4 : IntroBaseScene
{
    [SerializeField]
    private SpriteRenderer skinRenderer;

    [SerializeField]
    private SpriteRenderer sleeveRenderer;

    [SerializeField]
    private SpriteRenderer otherArmRenderer;

    [SerializeField]
    private Sprite[] longSleeveAnimation;

    [SerializeField]
    private Sprite[] shortSleeveAnimation;

    [SerializeField]
    private Sprite[] skinAnimation;

    [SerializeField]
    private Sprite[] otherArmAnimation;

    [SerializeField]
    private float animationLimit;

    private Sprite[] sleeveAnimation;

    private float animationTimer;

    private int animationPointer;

    protected override void Start()
    {
        CustomisationCollection custColection = new CustomisationCollection();
        custColection.Load();
        skinRenderer.color = custColection.CurrentValues.ColorOfSkinItem;
        sleeveRenderer.color = custColection.CurrentValues.ColorOfTopItem;
        sleeveRenderer.gameObject.SetActive(false);
        //load sleeveerino
        if (custColection.CurrentValues.NameOfTopItem.Contains("Short"))
        {
            sleeveRenderer.gameObject.SetActive(true);
            sleeveAnimation = shortSleeveAnimation;
        }
        else if (custColection.CurrentValues.NameOfTopItem.Contains("Long"))
        {
            sleeveRenderer.gameObject.SetActive(true);
            sleeveAnimation = longSleeveAnimation;
        }
        // Stays null when neither name matched, so every sleeve update checks it first.
        if (sleeveAnimation != null)
        {
            sleeveRenderer.sprite = sleeveAnimation[0];
        }
    }

    protected override  void Update()
    {
        // After the last skin frame, control passes to updateScene on every later frame.
        if (animationPointer >= skinAnimation.Length)
        {
            updateScene();
        }
        else
        {
            animationTimer += Time.deltaTime;
            if (animationTimer >= animationLimit)
            {
                // Any leftover time beyond the limit is dropped. Example: with a limit of 0.1 and
                // 5 skin frames, frames 1 to 4 each show for about 0.1 seconds, and index 0 keeps
                // the sprite set in the scene.
                animationTimer = 0;
                animationPointer++;
                if (animationPointer < skinAnimation.Length)
                {
                    skinRenderer.sprite = skinAnimation[animationPointer];
                    otherArmRenderer.sprite = otherArmAnimation[animationPointer];
                    if (sleeveAnimation != null)
                    {
                        sleeveRenderer.sprite = sleeveAnimation[animationPointer];
                    }
                }
            }
        }
    }
}
