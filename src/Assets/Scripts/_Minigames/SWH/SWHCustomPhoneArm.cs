/*
 * Dresses the phone-holding arm in the player's saved outfit. The top item's name decides between
 * the short and long sleeve sprites from Resources, which are tinted with the top's colour. This
 * arm's own sprite takes the skin colour. Start then deactivates the parent object, so the arm
 * stays hidden until something else enables it.
 */
using UnityEngine;

public class SWHCustomPhoneArm : MonoBehaviour {

    #region Serialized Variables

    [SerializeField]
    private SpriteRenderer sleeveRenderer;

    [SerializeField]
    private string longSleeveFilename;

    [SerializeField]
    private string shortSleeveFilename;

    #endregion
    // Use this for initialization
    void Start () {
        CustomisationCollection customisationManager = new CustomisationCollection();
        customisationManager.Load();

        string directoryToLook = "Customised Student/Short Walk Home/Phone/";

        Sprite spriteToChange;
        // Matching is done on the literal markers "(Short)" and "(Long)" inside the item name.
        if (customisationManager.CurrentValues.NameOfTopItem.Contains("(Short)")) {
            spriteToChange = Resources.Load<Sprite>(directoryToLook + shortSleeveFilename);
        } else if (customisationManager.CurrentValues.NameOfTopItem.Contains("(Long)")) {
            spriteToChange = Resources.Load<Sprite>(directoryToLook + longSleeveFilename);
        } else {
            // With neither marker, or a failed load, the sleeve keeps its existing sprite and
            // colour.
            spriteToChange = null;
        }

        if (spriteToChange != null) {
            sleeveRenderer.sprite = spriteToChange;
            sleeveRenderer.color = customisationManager.CurrentValues.ColorOfTopItem;
        }

        GetComponent<SpriteRenderer>().color = customisationManager.CurrentValues.ColorOfSkinItem;

        transform.parent.gameObject.SetActive(false);
    }
}
