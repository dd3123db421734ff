/*
 * Floating feedback sprite that rises at ascentSpeed units per second. It keeps its colour for
 * alphaTimer seconds, then fades linearly to transparent over fadeTimer seconds, and finally
 * deactivates its object and removes this component.
 */
using UnityEngine;

public class AnswerSprite : MonoBehaviour {
	
	[SerializeField]
	private float alphaTimer;
	[SerializeField]
	private float fadeTimer;
	[SerializeField]
	private float ascentSpeed;
	private float timer;
	private SpriteRenderer spriteRenderer;

	void Start () {
		timer = 0.0f;
		spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
	}
	
	void FixedUpdate () {
	
		timer += Time.deltaTime;

		float a;

		// During the hold phase the sprite colour is left untouched.
		if (timer < alphaTimer) {
						
		} else {

			float t = timer - alphaTimer;

			// With fadeTimer 2 and t 1, a = 1 - (1/20)*10 = 0.5; a reaches 0 when t equals
			// fadeTimer.
			a = 1.0f - (1.0f / (fadeTimer*10.0f)) * (t*10.0f);
			if(a < 0)
			{
				a = 0;
			}
			spriteRenderer.color = new Color(1f, 1f, 1f, 1f * a);
		}

		Vector3 p = new Vector3(0f, ascentSpeed * Time.deltaTime, 0f); 
			transform.Translate(p) ;
		

		// It stays one extra second after becoming fully transparent before deactivating.
		if(timer > fadeTimer + alphaTimer + 1)
		{
			this.gameObject.SetActive(false);
			Destroy(this);
		}

		}
			
		

}
