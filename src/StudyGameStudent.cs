/*
 * Dresses the study-room student in the player's saved customisation on start, loading a sprite
 * and tint for the head, body, top and bottom renderers, in that order, from the Resources folder.
 */
using UnityEngine;

public class StudyGameStudent : MonoBehaviour
{
    [SerializeField]
    Sprite endSprite = null;
    [SerializeField]
    Animator bookAnimation = null;
    Animator animator;
    SpriteRenderer spriteRenderer;

    [SerializeField]
    SpriteRenderer[] bodyRenderers = null;

	// Use this for initialization
	void Start ()
    {
	    animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        UpdateCustomisation();
	}

    void UpdateCustomisation()
    {
        CustomisationCollection cc = new CustomisationCollection();
        cc.Load();

        //Change head
        SetBodyRenderer(ref bodyRenderers[0], cc.CurrentValues.NameOfHeadItem, cc.CurrentValues.ColorOfHeadItem);

        //Change body
        string bodyPath = "Customised Student/Student Room/Idle/Idle 1/";
        // The body sprite is chosen by whether the skin item's name contains Glasses, and it takes
        // the skin colour as its tint.
        if (cc.CurrentValues.NameOfSkinItem.Contains("Glasses"))
        {
            bodyPath += "BodyGlassesNoEyes";
        }
        else
        {
            bodyPath += "BodyNoEyes";
        }
        bodyRenderers[1].sprite = Resources.Load<Sprite>(bodyPath);
        bodyRenderers[1].color = cc.CurrentValues.ColorOfSkinItem;

        //Change top
        Debug.Log("Color of Top: " + cc.CurrentValues.ColorOfTopItem);
        SetBodyRenderer(ref bodyRenderers[2], cc.CurrentValues.NameOfTopItem, cc.CurrentValues.ColorOfTopItem);

        //Change bottom
        SetBodyRenderer(ref bodyRenderers[3], cc.CurrentValues.NameOfBottomItem, cc.CurrentValues.ColorOfBottomItems);
    }

    void SetBodyRenderer(ref SpriteRenderer spriteRenderer, string itemName, Color itemColor)
    {
        string itemPath = "Customised Student/Student Room/Idle/Idle 1/";
        // Every _0 in the item name is removed before the name is used as the sprite file name
        // under the idle folder.
        itemName = itemName.Replace("_0", string.Empty);
        spriteRenderer.sprite = Resources.Load<Sprite>(itemPath + itemName);
        // Items named with (Cos) keep their own colours through a white tint; all others take the
        // saved colour.
        if (itemName.Contains("(Cos)"))
        {
            spriteRenderer.color = Color.white;
        }
        else
        {
            spriteRenderer.color = itemColor;
        }
    }
}
