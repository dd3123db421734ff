/*
 * Puts this object's TextMesh into the Player sorting layer, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameTutorialText : MonoBehaviour
{
	TextMesh textMesh;

	// Use this for initialization
	void Start()
	{
		textMesh = GetComponent<TextMesh>();
		textMesh.renderer.sortingLayerName = "Player";
	}


}
