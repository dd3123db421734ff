/*
 * Animates a sprite like a party light. Its RGB channels drift toward a random target colour at up
 * to 0.5 per second each, and a new target is picked on arrival. Meanwhile its alpha repeatedly
 * dips from 1 to 0.5 and back.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using utils;

public class PartyLights : MonoBehaviour {

	Color nextColor;
	Color newColor;
	float alphaValue;
	float flashTimer;
	float timer;
	float flashValue;
	bool flash;
	SpriteRenderer renderer;

	// Use this for initialization
	void Start () {
		renderer = GetComponent<SpriteRenderer> ();
		alphaValue = 1.0f;
		flash = false;
		timer = 0;
		flashTimer = 0.025f;
		setNextColor ();
	}
	
	// Update is called once per frame
	void Update () {
		Color temp = renderer.color;


		// Alpha is forced to 1 here so that the equality test against nextColor, whose alpha is
		// also 1, can succeed once all three channels arrive.
		temp = new Color (Mathf.MoveTowards (temp.r, nextColor.r, 0.5f * Time.deltaTime),
		                 Mathf.MoveTowards (temp.g, nextColor.g, 0.5f * Time.deltaTime),
		                 Mathf.MoveTowards (temp.b, nextColor.b, 0.5f * Time.deltaTime),1.0f);

		if (temp == nextColor) {
			setNextColor ();
		}

		// The wait phase lasts flashTimer (0.025 s) before the next dip starts.
		if (flash == false) {
			if(timer >= flashTimer)
			{
				timer = 0.0f;
				flash = true;
				flashValue = 1.0f;
			}
			timer += Time.deltaTime;
		} else {
			
			// With flashValue 1, alpha falls 2.5 per second and reaches 0.5 in 0.2 s. Then -1
			// raises it back to 1 in another 0.2 s, which ends the flash.
			alphaValue -= Time.deltaTime* flashValue *2.5f;
			if(alphaValue <= 0.5f)
			{
				alphaValue = 0.5f;
				flashValue = -1;
			}
			if(alphaValue >= 1.0f)
			{
				alphaValue = 1.0f;
				flash = false;
			}
		}

		newColor = new Color(temp.r, temp.g, temp.b, alphaValue);
		renderer.color = newColor;
	}

	void setNextColor()
	{
		float r = UnityEngine.Random.Range (0.0f, 1.0f);
		float b = UnityEngine.Random.Range (0.0f, 1.0f);
		float g = UnityEngine.Random.Range (0.0f, 1.0f);


		nextColor = new Color (r, b, g, 1.0f);
	}
}
