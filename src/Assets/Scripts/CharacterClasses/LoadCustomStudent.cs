using UnityEngine;

/// <summary>
/// Dresses the student from the saved customisation. Only direct children are visited, and each is
/// matched by its exact GameObject name. Every loader reads assets from Resources under "Customised
/// Student/&lt;folderName&gt;/".
/// </summary>
public class LoadCustomStudent : MonoBehaviour
{
    // Reference variables
    private Animator skinAnimator;

    // Animation settings
    public float AnimationSpeed = 1.0f;

    // Arms customisation variables
    [SerializeField]
    private string longSleevedArmsFilename = "ArmLongSleeve_0";
    /// <summary>
    /// These are file names within the chosen folder, not full paths. The "Arms" part and topless
    /// "Sleeves" both use noSleevedArmsFilename.
    /// </summary>
    [SerializeField]
    private string shortSleevedArmsFilename = "ArmShortSleeve_0";
    [SerializeField]
    private string noSleevedArmsFilename = "ArmNoSleeve_0";

    /// <summary>
    /// Loads the student animations.
    /// </summary>
    /// <param name="folderName">Name of the folder.</param>
    /// <param name="animatorKey">Name of the animator parameter.</param>
    /// <param name="animatorValue">Value of the animator parameter.</param>
    public void LoadStudentAnimations(string folderName, string animatorKey, int animatorValue)
    {
        // Load in student customisation details
        CustomisationCollection studentCustomisation = new CustomisationCollection();
        // A new collection is built and loaded on every call rather than cached.
        studentCustomisation.Load();

        // Get the file path of the folder
        var filePath = "Customised Student/" + folderName + "/";

        // Set up local variables
        SpriteRenderer bodySprite;
        Animator bodyAnimator;
        // These are declared outside the loop, so a child whose case assigns neither keeps the
        // filename and colour of the previous child in hierarchy order.
        string useFilename = string.Empty;
        Color useColor = new Color();

        // Flag
        bool skipPart = false;

        // Loop through all child objects
        foreach (Transform part in transform)
        {
            // Get common components
            bodySprite = part.GetComponent<SpriteRenderer>();
            // A part is dressed only if it has both a SpriteRenderer and an Animator; otherwise it
            // is left untouched.
            bodyAnimator = part.GetComponent<Animator>();

            // Check for null
            if (bodySprite == null || bodyAnimator == null)
            {
                skipPart = true;
            }
            else
            {
                // This is recomputed for every child, so a skip never carries over to the next
                // part.
                skipPart = false;
            }

            // Set up flag
            if (!skipPart)
            {
                // Determine what type of body part this is and get correct filename and color
                switch (part.name)
                {
                    // Only this method and the SWH loader assign skinAnimator, which
                    // CheckCurrentState depends on.
                    case "Skin":
                        // Store reference to skin animator
                        skinAnimator = bodyAnimator;
                        // Set variables
                        useFilename = studentCustomisation.CurrentValues.NameOfSkinItem;
                        useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                        break;
                    case "Head":
                        // Set variables
                        useFilename = studentCustomisation.CurrentValues.NameOfHeadItem;
                        useColor = studentCustomisation.CurrentValues.ColorOfHeadItem;
                        break;
                    // Whether glasses are worn is read from the skin item name, not a separate
                    // glasses item.
                    case "Glasses":
                        // Check if wearing glasses
                        if (studentCustomisation.CurrentValues.NameOfSkinItem.Contains("Glasses"))
                        {
                            // Set variables
                            useFilename = "Glasses_0";
                            useColor = Color.black;
                        }
                        else
                        {
                            // Turn off gameobject
                            part.gameObject.SetActive(false);
                        }
                        break;
                    case "Top":
                        // Set variables
                        useFilename = studentCustomisation.CurrentValues.NameOfTopItem;
                        // "(Cos)" tops are tinted white, so the sprite keeps its own colours,
                        // since the renderer colour multiplies the texture.
                        useColor = (useFilename.Contains("(Cos)")) ? Color.white : studentCustomisation.CurrentValues.ColorOfTopItem;
                        break;
                    case "Sleeves":
                        // Set variables
                        useColor = studentCustomisation.CurrentValues.ColorOfTopItem;
                        // "(No)" is tested before "(Long)", so a name with both gets bare arms in
                        // skin colour. A top with neither tag gets short sleeves.
                        if (studentCustomisation.CurrentValues.NameOfTopItem.Contains("(No)"))
                        {
                            // Set variables
                            useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                            useFilename = noSleevedArmsFilename;
                        }
                        else if (studentCustomisation.CurrentValues.NameOfTopItem.Contains("(Long)"))
                        {
                            // Set variables
                            useFilename = longSleevedArmsFilename;
                        }
                        else
                        {
                            // Set variables
                            useFilename = shortSleevedArmsFilename;
                        }
                        break;
                    case "Arms":
                        // Set variables
                        useFilename = noSleevedArmsFilename;
                        useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                        break;
                    case "Bottom":
                        // Set variables
                        useFilename = studentCustomisation.CurrentValues.NameOfBottomItem;
                        useColor = studentCustomisation.CurrentValues.ColorOfBottomItems;
                        break;
                    case "Legs":
                        // Set variables
                        useFilename = "Legs_0";
                        // Bottoms whose name contains "Pants" cover the legs in the bottom colour;
                        // any other bottom shows skin-coloured legs.
                        if (studentCustomisation.CurrentValues.NameOfBottomItem.Contains("Pants"))
                        {
                            useColor = studentCustomisation.CurrentValues.ColorOfBottomItems;
                        }
                        else
                        {
                            useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                        }
                        break;
                    default:
                        break;
                }

                // Set options: color, controller and animParamater
                bodySprite.color = useColor;
                // If no controller exists at this path, Resources.Load returns null and the part
                // is left with no controller.
                bodyAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load(filePath + useFilename, typeof(RuntimeAnimatorController));
                bodyAnimator.speed = AnimationSpeed;
                // Parameters belong to the controller, so this has to follow the controller
                // assignment above.
                bodyAnimator.SetInteger(animatorKey, animatorValue);
            }
        }
    }

    /// <summary>
    /// Loads the student SWH animations.
    /// </summary>
    /// <param name="folderName">Name of the folder.</param>
    /// <param name="animatorKey">Name of the animator parameter.</param>
    /// <param name="animatorValue">Value of the animator parameter.</param>
    public void LoadSWHStudentAnimations(string folderName, string extraItemName, string animatorKey, int animatorValue)
    {
        // Load in student customisation details
        CustomisationCollection studentCustomisation = new CustomisationCollection();
        studentCustomisation.Load();

        // Get the file path of the folder
        var filePath = "Customised Student/" + folderName + "/";

        // Set up local variables
        SpriteRenderer bodySprite;
        Animator bodyAnimator;
        string useFilename = string.Empty;
        Color useColor = new Color();

        // Flag
        bool skipPart = false;

        // Loop through all child objects
        foreach (Transform part in transform)
        {
            // Get common components
            bodySprite = part.GetComponent<SpriteRenderer>();
            // Unlike the loader above, the switch below runs before skipPart is checked. Only the
            // final apply step honours it.
            bodyAnimator = part.GetComponent<Animator>();

            // Check for null
            if (bodySprite == null || bodyAnimator == null)
            {
                skipPart = true;
            }
            else
            {
                skipPart = false;
            }

            // Determine what type of body part this is and get correct filename and color
            switch (part.name)
            {
                case "Skin":
                    // Store reference to skin animator
                    skinAnimator = bodyAnimator;
                    // Set variables
                    useFilename = "Body_0";
                    useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                    break;
                case "Glasses":
                    // Check if wearing glasses
                    if (studentCustomisation.CurrentValues.NameOfSkinItem.Contains("Glasses"))
                    {
                        // Set variables
                        useFilename = "Glasses_0";
                        useColor = Color.black;
                    }
                    else
                    {
                        // Turn off gameobject
                        part.gameObject.SetActive(false);
                    }
                    break;
                case "Head":
                    // Set variables
                    useFilename = studentCustomisation.CurrentValues.NameOfHeadItem;
                    useColor = studentCustomisation.CurrentValues.ColorOfHeadItem;
                    break;
                case "Headphones":
                    // Set variables
                    useFilename = "Headphones_0";
                    useColor = Color.black;
                    break;
                case "ArmLeft":
                    // Set variables
                    useFilename = "ArmLeft_0";
                    useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                    break;
                case "ArmRight":
                    // Set variables
                    useFilename = "ArmRight_0";
                    useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                    break;
                case "SleeveLeft":
                    // "(Long)" is tested before "(Short)". A top with neither tag hides the left
                    // sleeve.
                    if (studentCustomisation.CurrentValues.NameOfTopItem.Contains("(Long)"))
                    {
                        // Set variables
                        useFilename = "SleeveLeft_0";
                    }
                    else if (studentCustomisation.CurrentValues.NameOfTopItem.Contains("(Short)"))
                    {
                        // Set variables
                        useFilename = "ShortSleeveLeft_0";
                    }
                    else
                    {
                        // Turn off gameobject
                        bodyAnimator.gameObject.SetActive(false);
                        // The hidden sleeve gets no controller. Nothing in this class reactivates
                        // it on a later call.
                        skipPart = true;
                    }

                    // Set color
                    useColor = studentCustomisation.CurrentValues.ColorOfTopItem;
                    break;
                case "SleeveRight":
                    // This mirrors the left sleeve: "(Long)" first, then "(Short)", otherwise
                    // hidden and skipped.
                    if (studentCustomisation.CurrentValues.NameOfTopItem.Contains("(Long)"))
                    {
                        // Set variables
                        useFilename = "SleeveRight_0";
                    }
                    else if (studentCustomisation.CurrentValues.NameOfTopItem.Contains("(Short)"))
                    {
                        // Set variables
                        useFilename = "ShortSleeveRight_0";
                    }
                    else
                    {
                        // Turn off gameobject
                        bodyAnimator.gameObject.SetActive(false);
                        skipPart = true;
                    }

                    // Set color
                    useColor = studentCustomisation.CurrentValues.ColorOfTopItem;
                    break;
            }

            // Check if should apply changes
            if (!skipPart)
            {
                // Set options: color, controller and animParamater
                bodySprite.color = useColor;
                bodyAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load(filePath + useFilename, typeof(RuntimeAnimatorController));

                // Check if still can use runtime animator controller
                if (bodyAnimator.runtimeAnimatorController != null)
                {
                    // Use anniamtion
                    bodyAnimator.speed = AnimationSpeed;
                    bodyAnimator.SetInteger(animatorKey, animatorValue);
                }
            }
        }
    }

    /// <summary>
    /// Loads the student sprites.
    /// </summary>
    /// <param name="folderName">Name of the folder.</param>
    public void LoadStudentSprites(string folderName)
    {
        // Load in student customisation details
        CustomisationCollection studentCustomisation = new CustomisationCollection();
        // A new collection is loaded on every call, as in the animation loaders.
        studentCustomisation.Load();

        // Get the file path of the folder
        var filePath = "Customised Student/" + folderName + "/";

        // Set up local variables
        SpriteRenderer bodySprite;
        string useFilename = string.Empty;
        Color useColor = new Color();

        // Loop through all child objects
        foreach (Transform part in transform)
        {
            // Get common components
            bodySprite = part.GetComponent<SpriteRenderer>();

            // If not null
            if (bodySprite != null)
            {
                // Determine what type of body part this is and get correct filename and color
                switch (part.name)
                {
                    case "Skin":
                        // Set variables
                        useFilename = studentCustomisation.CurrentValues.NameOfSkinItem;
                        useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                        break;
                    case "Head":
                        // Set variables
                        useFilename = studentCustomisation.CurrentValues.NameOfHeadItem;
                        useColor = studentCustomisation.CurrentValues.ColorOfHeadItem;
                        break;
                    case "Headphones":
                        // Set variables
                        useFilename = bodySprite.sprite.name;
                        useColor = bodySprite.color;
                        break;
                    case "Glasses":
                        // Check if wearing glasses
                        if (studentCustomisation.CurrentValues.NameOfSkinItem.Contains("Glasses"))
                        {
                            // Set variables
                            useFilename = "Glasses_0";
                            useColor = Color.black;
                        }
                        else
                        {
                            // Turn off gameobject
                            part.gameObject.SetActive(false);
                        }
                        break;
                    case "Top":
                        // Set variables
                        useFilename = studentCustomisation.CurrentValues.NameOfTopItem;
                        // A white tint leaves "(Cos)" tops in their own colours, as in the
                        // animation loader.
                        useColor = (useFilename.Contains("(Cos)")) ? Color.white : studentCustomisation.CurrentValues.ColorOfTopItem;
                        break;
                    case "Sleeves":
                        // Set variables
                        useColor = studentCustomisation.CurrentValues.ColorOfTopItem;
                        // The precedence is the same as the animation loader: "(No)" means bare
                        // arms in skin colour, "(Long)" means long sleeves, anything else means
                        // short.
                        if (studentCustomisation.CurrentValues.NameOfTopItem.Contains("(No)"))
                        {
                            // Set variables
                            useFilename = noSleevedArmsFilename;
                            useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                        }
                        else if (studentCustomisation.CurrentValues.NameOfTopItem.Contains("(Long)"))
                        {
                            // Set variables
                            useFilename = longSleevedArmsFilename;
                        }
                        else
                        {
                            // Set variables
                            useFilename = shortSleevedArmsFilename;
                        }
                        break;
                    case "Arms":
                        // Set variables
                        useFilename = noSleevedArmsFilename;
                        useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                        break;
                    case "Bottom":
                        // Set variables
                        useFilename = studentCustomisation.CurrentValues.NameOfBottomItem;
                        useColor = studentCustomisation.CurrentValues.ColorOfBottomItems;
                        break;
                    case "Legs":
                        // Set variables
                        useFilename = "Legs_0";
                        if (studentCustomisation.CurrentValues.NameOfBottomItem.Contains("Pants"))
                        {
                            useColor = studentCustomisation.CurrentValues.ColorOfBottomItems;
                        }
                        else
                        {
                            useColor = studentCustomisation.CurrentValues.ColorOfSkinItem;
                        }
                        break;
                    default:
                        break;
                }

                // Set options: color, controller and animParamater
                bodySprite.color = useColor;
                // Colour is set before the sprite and is kept even if no sprite loads, in which
                // case the renderer is left with no sprite.
                bodySprite.sprite = (Sprite)Resources.Load(filePath + useFilename, typeof(Sprite));

                // If null see if no "_0"
                if (bodySprite.sprite == null)
                {
                    // The fallback drops "_0" from the name: "Legs_0" is tried as ".../Legs_0" and
                    // then ".../Legs". Replace removes every "_0", so "Hat_01" would become
                    // "Hat1".
                    bodySprite.sprite = (Sprite)Resources.Load(filePath + useFilename.Replace("_0", string.Empty), typeof(Sprite));
                }
            }
        }
    }

    /// <summary>
    /// Sets the color of the sprites.
    /// </summary>
    /// <param name="colorToUse">Color to use.</param>
    public void SetColorOfSprites(Color colorToUse)
    {
        // Set up local variables
        SpriteRenderer bodySprite;

        // Loop through all child objects
        foreach (Transform part in transform)
        {
            // Get common components
            bodySprite = part.GetComponent<SpriteRenderer>();

            // If not null
            if (bodySprite != null)
            {
                // Set color
                bodySprite.color = colorToUse;
            }
        }
    }

    /// <summary>
    /// Changes the animation int parameter.
    /// </summary>
    /// <param name="animatorKey">The animator key to change.</param>
    /// <param name="animatorValue">The animator value to change to.</param>
    public void ChangeAnimationIntParameter(string animatorKey, int animatorValue)
    {
        // Set up local variables
        Animator bodyAnimator;

        // Loop through all child objects
        foreach (Transform part in transform)
        {
            // Get common components
            bodyAnimator = part.GetComponent<Animator>();

            // Check if not null
            if (bodyAnimator != null)
            {
                // Set option: animParamater
                bodyAnimator.SetInteger(animatorKey, animatorValue);
            }
        }
    }

    /// <summary>
    /// Changes the animation bool parameter.
    /// </summary>
    /// <param name="animatorKey">The animator key to change.</param>
    /// <param name="animatorValue">The animator value to change to.</param>
    public void ChangeAnimationBoolParameter(string animatorKey, bool animatorValue)
    {
        // Set up local variables
        Animator bodyAnimator;

        // Loop through all child objects
        foreach (Transform part in transform)
        {
            // Get common components
            bodyAnimator = part.GetComponent<Animator>();

            // Check if not null
            if (bodyAnimator != null)
            {
                // Set option: animParamater
                bodyAnimator.SetBool(animatorKey, animatorValue);
            }
        }
    }

    /// <summary>
    /// Checks the current state of the skin animator.
    /// </summary>
    /// <returns>If the skin animator is in a certain state.</returns>
    /// <param name="nameToCheck">Name to check.</param>
    public bool CheckCurrentState(string nameToCheck)
    {
        // Only layer 0 of the skin animator is checked. skinAnimator is assigned only when an
        // animation loader has run on a child named "Skin"; before that it is unassigned.
        return skinAnimator.GetCurrentAnimatorStateInfo(0).IsName(nameToCheck);
    }
}
