/*
 * Pulses the renderer's alpha up and down each frame while the alarm is on, starting from the
 * unset colour. Other code may replace currentColor and the pulse continues with the new colour.
 * disableAlarm stops the pulse and leaves the colour fully transparent.
 */
using UnityEngine;
using System.Xml.Serialization;

public class AlarmFlare : MonoBehaviour {
	[SerializeField]
	public Color alarmSetColor;
	[SerializeField]
	public Color alarmUnsetColor;

	public Color currentColor;

	float direction;
	bool alarmOn;
	// Use this for initialization
	void Start () {
		currentColor = alarmUnsetColor;
		direction = 1;
		alarmOn = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (alarmOn == true) {
			if (currentColor.a >= 1.0f)
				direction = -1;
			if (currentColor.a <= 0.0f)
				direction = 1;
			// Alpha moves 0.01 per frame, so one sweep from 1 to 0 takes about 100 frames; the
			// direction flips at each end.
			currentColor.a += direction * 0.01f;
			renderer.material.color = currentColor;
		}
	}

	public void disableAlarm()
	{
		alarmOn = false;

		currentColor.a = 0;
		renderer.material.color = currentColor;
	}

}
