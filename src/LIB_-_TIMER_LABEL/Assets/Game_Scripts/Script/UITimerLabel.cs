using UnityEngine;

public class UITimerLabel : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		renderer.sortingOrder	= 10001;            //	hax. should be bigger then UI display. increase if needed.
		// Sorting order only ranks renderers within the same sorting layer, so the order above
		// only counts on this layer.
		renderer.sortingLayerName = "Player";		
	}

	// Update is called once per frame
	void Update()
	{
	}
}
