/*
 * Animates the cook's hand dropping one object: DropSomething attaches the object and starts the
 * forward phase, Update moves the hand toward target while keeping the object at spawnPosition,
 * then on arrival opens the hand, passes a random gravity to the object's Food.Initialize and
 * retracts to the starting position. Start records that starting position and dresses the arm and
 * sleeve from the player's saved customisation.
 */
using UnityEngine;

public class Hand : MonoBehaviour 
{
    private enum Phase
    {
        resting,
        forward,
        retracting
    }
    [SerializeField]
    private Transform spawnPosition = null;
    [SerializeField]
    private Transform target = null;
    [SerializeField]
    private SpriteRenderer armRenderer = null, sleeveRenderer = null;
    [SerializeField]
    private Sprite closedHandSprite = null, openHandSprite = null;
    [SerializeField]
    private Sprite longSleeveSprite = null, shortSleeveSprite = null;
    private Vector3 originalPosition = Vector3.zero;
    [SerializeField]
    private float tolerance = 0.1f;
    private Phase phase;
    [SerializeField]
    private float forwardSpeedMod = 1.2f;
    [SerializeField]
    private float retractSpeedMod = 0.5f;
    private GameObject currentGameObject = null;
    private Vector2 gravityRange;

	private void Start() 
	{
		// Whatever position the hand has at Start is where every retract returns it.
		originalPosition = transform.position;
        phase = Phase.resting;
        CustomisationCollection outfit = new CustomisationCollection();
        outfit.Load();
        //Changes arm to the player's preffered skin tone
        armRenderer.sprite = closedHandSprite;
        armRenderer.color = outfit.CurrentValues.ColorOfSkinItem;
        //Changes sleeve(s) to the player's outfit
        sleeveRenderer.color = outfit.CurrentValues.ColorOfTopItem;
        // Top item names tagged "(Long)" or "(Short)" pick the sleeve sprite; any other top hides
        // the sleeve object entirely.
        if (outfit.CurrentValues.NameOfTopItem.Contains("(Long)"))
        {
            sleeveRenderer.sprite = longSleeveSprite;
        }
        else if (outfit.CurrentValues.NameOfTopItem.Contains("(Short)"))
        {
            sleeveRenderer.sprite = shortSleeveSprite;
        }
        else
        {
            sleeveRenderer.gameObject.SetActive(false);
        }
	}
	
    private void Update()
    {
        switch (phase)
        {
            case Phase.resting:
                break;
            case Phase.forward:
                // Move towards position
                transform.position = Vector2.MoveTowards(transform.position, target.position, forwardSpeedMod * Time.deltaTime);
                // Food falls with hand
                currentGameObject.transform.position = spawnPosition.position;
                // If position reached, release ingredient
                if (transform.position == target.position)
                {
                    // Leaving the forward phase here means the release runs on exactly one frame.
                    phase = Phase.retracting;
                    ReleaseIngredient();
                }
                break;
            case Phase.retracting:
                // Move towards original position
                transform.position = Vector2.MoveTowards(transform.position, originalPosition, retractSpeedMod * Time.deltaTime);
                // When original reached, get rest
                if (transform.position == originalPosition)
                {
                    phase = Phase.resting;
                }
                break;
        }
    }

    public void DropSomething(GameObject droppedObject, Vector2 gravRange)
    {
        armRenderer.sprite = closedHandSprite;
        droppedObject.SetActive(true);
        // Integer Random.Range excludes its maximum, giving a whole-degree spin of 0 to 359 about
        // the z axis.
        droppedObject.transform.Rotate(Vector3.forward, Random.Range(0, 360));
        currentGameObject = droppedObject;
        gravityRange = gravRange;
        phase = Phase.forward;
    }

    private void ReleaseIngredient()
    {
        armRenderer.sprite = openHandSprite;
        Food food = currentGameObject.GetComponent<Food>();
        // Float Random.Range includes both ends, so gravity lands anywhere in [gravRange.x,
        // gravRange.y]; the carried object must have a Food component.
        food.Initialize(Random.Range(gravityRange.x, gravityRange.y));
    }
}
