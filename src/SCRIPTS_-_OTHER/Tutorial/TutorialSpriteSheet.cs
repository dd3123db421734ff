using UnityEngine;

public class TutorialSpriteSheet : MonoBehaviour
{
	#region Variabless
	[SerializeField]
	private float timeBetweenFrames;

	[SerializeField]
	private Sprite[] spriteFrames; //The sprite frames that make up the animation

	private SpriteRenderer spriteRenderer; //Reference to sprite rendered

	private Timer frameTimer; //Handles time between displaying next sprite frame

	private int frameIndex; //Track which frame is being displayed
	#endregion

	// Use this for initialization
	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();

		frameTimer = new Timer(timeBetweenFrames);
		frameIndex = 0;

		updateSpriteSheet();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (frameTimer.Tick(true) == true)
		{
			updateSpriteSheet();
		}
	}

	void updateSpriteSheet()
	{
		// Wrap before use so the index stays in range. spriteFrames must not be empty.
		frameIndex = frameIndex % spriteFrames.Length;
		spriteRenderer.sprite = spriteFrames[frameIndex];
		frameIndex++;
	}
}
