/*
 * Animates caps flying away. Start gives each hat transform its own random spin rate, spin
 * direction and upward speed, and Update then rotates and raises every hat each frame with no
 * stopping point. Start also tints the skin sprite with the saved customisation colour and shows
 * the glasses object only when the skin item's name contains "Glasses".
 */
using UnityEngine;

public class OutroScene2 : IntroBaseScene
{
    /// <summary>
    /// Per-hat speeds: degrees per second around Z, and world units per second upward.
    /// </summary>
    private struct FlyingGradCaps
    {
        public float RotationSpeed;
        public float MovementSpeed;

        public FlyingGradCaps(float rotationSpeed, float movementSpeed)
        {
            RotationSpeed = rotationSpeed;
            MovementSpeed = movementSpeed;
        }
    }

    [SerializeField]
    private GameObject glassesGO;
    [SerializeField]
    private SpriteRenderer skinRenderer;

    [SerializeField]
    private Transform[] hatTransforms;
    [SerializeField]
    private Vector2 randomSpinLimits;
    [SerializeField]
    private Vector2 randomMoveLimits;

    private FlyingGradCaps[] spinAmounts;
    private float moveUpSpeed = 1;


	// Use this for initialization
	void Start () {
        base.Start();
        // get customisation
        CustomisationCollection c = new CustomisationCollection();
        c.Load();
        skinRenderer.color = c.CurrentValues.ColorOfSkinItem;
        // glasses
        if (!c.CurrentValues.NameOfSkinItem.Contains("Glasses"))
	    {
		    glassesGO.SetActive(false);
	    }
        else // position glasses
        {
            glassesGO.SetActive(true);
        }
        // calculate movespeed
        spinAmounts = new FlyingGradCaps[hatTransforms.Length];
        for (int i = 0; i < spinAmounts.Length; i++)
        {
            spinAmounts[i] = new FlyingGradCaps(Random.Range(randomSpinLimits.x, randomSpinLimits.y), Random.Range(randomMoveLimits.x, randomMoveLimits.y));
            // Random.Range(0, 2) with integers returns 0 or 1, so each hat spins either way with
            // equal odds; the struct is changed in place through the array element.
            spinAmounts[i].RotationSpeed *= Random.Range(0, 2) == 0 ? 1 : -1;
        }
    }
	
	// Update is called once per frame
	void Update () {
        base.Update();
        for (int i = 0; i < hatTransforms.Length; i ++)
        {
            hatTransforms[i].Rotate(Vector3.forward * spinAmounts[i].RotationSpeed * Time.deltaTime);
            hatTransforms[i].position += Vector3.up * spinAmounts[i].MovementSpeed * Time.deltaTime;
        }
	}
}
