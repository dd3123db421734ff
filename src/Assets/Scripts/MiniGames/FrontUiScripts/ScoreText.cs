/*
 * Shows a floating score popup for a meal. Initialize fills the TextMesh and makes the object
 * visible. Update then drifts it upward and hides it after 5.5 seconds, so the same object can be
 * reused.
 */
using UnityEngine;

public class ScoreText : MonoBehaviour
{
	private const float MAX_LIFE_TIME = 5.5f;
	private float lifeTime;
	private TextMesh textMesh;

	// Use this for initialization
	public void Start () 
	{
		textMesh = GetComponent<TextMesh> ();
	}
	
	public void Initialize( Meal meal, float multiplier, float timeIncrease )
	{
		lifeTime = MAX_LIFE_TIME;
		gameObject.SetActive (true);
		// With a reward of 10 and a multiplier of 1.5, this shows +15 and bonus 5.
		textMesh.text = meal.DisplayName + " +" + ( meal.ScoreReward * multiplier ) + "\n bonus " + ( meal.ScoreReward * (multiplier -1 )) 
			+ "\n +(" + timeIncrease + " secs)";
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate (Vector2.up * (3 * Time.deltaTime));

		lifeTime -= Time.deltaTime;
		if (lifeTime <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}
