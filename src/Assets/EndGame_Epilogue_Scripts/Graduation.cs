/*
 * Reads the average grade once when the scene starts. At 40 or more it shows the pass scene and a
 * classification sprite chosen from the grade; below 40 it shows the fail scene.
 */
using UnityEngine;

public class Graduation : MonoBehaviour 
{
	[SerializeField] private GameObject passScene;
	[SerializeField] private GameObject failScene;

	[SerializeField] private SpriteRenderer classificationRenderer;
	[SerializeField] private Sprite[] classificationSprites;

	private bool passedCourse;

	// Use this for initialization
	void Start () 
	{
		float averageGrade = TamControl.Events.GetAverageGrade();

		passedCourse = averageGrade >= 40 ? true : false;

		if( passedCourse )
		{
			this.passScene.SetActive( true );
			this.failScene.SetActive( false );

			// The tens digit of the grade is offset by the sprite count and clamped into range.
			// With four sprites, an average of 55 gives 5 - 4 = 1, so index 1. Anything from 70 up
			// gives 3 or more and clamps to the last index, 3.
			int classificationIndex = Mathf.Clamp( (int)(averageGrade / 10) - classificationSprites.Length, 0, classificationSprites.Length - 1 );
			this.classificationRenderer.sprite = this.classificationSprites[classificationIndex];
		}
		else 
		{
			this.failScene.SetActive( true );
			this.passScene.SetActive( false );
		}
	}
}
