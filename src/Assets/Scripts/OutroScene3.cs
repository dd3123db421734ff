/*
 * Bobs a set of balloons up and down, each tinted with a random colour from the saved clothes
 * group. Start builds one record per balloon holding its start, a randomly deeper lowest point and
 * a direction. Update moves each balloon by its whole start-to-lowest span per second and turns it
 * at the shared top limit or at its own lowest point.
 */
using UnityEngine;

public class OutroScene3 : IntroBaseScene {

	private struct BobbingBalloon
    {
	    public Vector3 StartPosition;
        public Vector3 LowestPosition;
        public bool BobUp;

        public BobbingBalloon(Vector3 startPosition, float lowestYPosition, bool bobUp)
        {
            StartPosition = startPosition;
            // lowestYPosition is a depth below the start: 0.5 from a start at y 1 gives a lowest y
            // of 0.5. The x jitter gives the span a sideways part, so the balloon sways as it
            // moves.
            LowestPosition = startPosition - (Vector3.up * lowestYPosition);
            LowestPosition.x += Random.Range(-0.1f, 0.1f);
            BobUp = bobUp;
        } 
    }

    [SerializeField]
    private GameObject glassesGO;
    [SerializeField]
    private SpriteRenderer skinRenderer;

    [SerializeField]
    private Transform[] balloons;
    [SerializeField]
    private Vector2 randomLowestBalloonLimits;

    private BobbingBalloon[] bobbingBalloons;
    private Vector3 balloonTopLimit; 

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
        // init
        bobbingBalloons = new BobbingBalloon[balloons.Length];
        // Taken from the first balloon only and shared by all, so every balloon turns back 0.2
        // units above balloon 0's start, and the array must not be empty.
        balloonTopLimit = balloons[0].position + new Vector3(0f, 0.2f, 0);
        for (int i = 0; i < bobbingBalloons.Length; i ++)
        {
            bobbingBalloons[i] = new BobbingBalloon(balloons[i].position, Random.Range(randomLowestBalloonLimits.x, randomLowestBalloonLimits.y), Random.Range(0, 2) == 0 ? false : true);
            balloons[i].GetComponent<SpriteRenderer>().color = c.ClothesGroup.ColorsForGroup[Random.Range(0, c.ClothesGroup.ColorsForGroup.Length)].ColorForItem;
        }
    }
	
	// Update is called once per frame
	void Update () {
        base.Update();
        // bloons
        for (int i = 0; i < balloons.Length; i ++ )
        {
            Vector3 bob =  (bobbingBalloons[i].StartPosition - bobbingBalloons[i].LowestPosition) * Time.deltaTime;
            bob *= bobbingBalloons[i].BobUp ? 1 : -1;
            balloons[i].position += bob;
            // Direction is checked after the move, so a balloon can pass a limit by one frame's
            // step before turning.
            if (balloons[i].position.y >= balloonTopLimit.y)
            {
                bobbingBalloons[i].BobUp = false;
            }
            else if (balloons[i].position.y <= bobbingBalloons[i].LowestPosition.y)
            {
                bobbingBalloons[i].BobUp = true;
            }
        }
    }
}
