/*
 * Plays an outro animation of two sprite sequences that advance together: a skin layer tinted with
 * the saved customisation colour, and a front layer. Once the front sequence runs out, it hands
 * the end of the scene to the inherited scene timer. The glasses object is shown only when the
 * saved skin item's name contains "Glasses", a case-sensitive match.
 */
using UnityEngine;

public class OutroScene1 : IntroBaseScene
{
    // active customisations
    [SerializeField]
    private GameObject glassesGO;
    [SerializeField]
    private SpriteRenderer frontFrameRenderer;
    [SerializeField]
    private SpriteRenderer skinFrameRenderer;
    // frames to play on show
    [SerializeField]
    private Sprite[] frontFrames;
    [SerializeField]
    private Sprite[] skinFrames;

    [SerializeField]
    private float switchLimit;

    private int currentSkinFrame;
    private int currentFrontFrame;

    private float switchTimer;

	// Use this for initialization
	void Start () {
       base.Start();
        // get customisation
        CustomisationCollection c = new CustomisationCollection();
        c.Load();
        skinFrameRenderer.sprite = skinFrames[currentSkinFrame];
        skinFrameRenderer.color = c.CurrentValues.ColorOfSkinItem;
        // glasses
        if (!c.CurrentValues.NameOfSkinItem.Contains("Glasses"))
	    {
		    glassesGO.SetActive(false);
	    }
        else // position glasses
        {
            glassesGO.SetActive(true);
        }
        frontFrameRenderer.sprite = frontFrames[currentFrontFrame];
    }
	
	// Update is called once per frame
	void Update () {
        switchTimer += Time.deltaTime;
        if(switchTimer >= switchLimit)
        {
            // frames
            switchTimer = 0;
            // Both indices advance together but only the length of frontFrames is checked, so
            // skinFrames needs at least as many entries. With switchLimit 0.2 and 10 front frames,
            // the last frame shows at 1.8 s and the scene end is triggered at 2.0 s.
            currentSkinFrame ++;
            currentFrontFrame ++;
            if(currentFrontFrame >= frontFrames.Length)
            {
                sceneTimer = sceneLimit - Time.deltaTime; // to end scene next update
            }
            else
            {
                skinFrameRenderer.sprite = skinFrames[currentSkinFrame];
                frontFrameRenderer.sprite = frontFrames[currentFrontFrame];
            }
        }
        base.Update();
	}
}
