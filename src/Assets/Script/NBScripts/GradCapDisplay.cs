/*
 * Activates the first capScore of five cap objects and hides the rest, so a score of 3 shows caps
 * 0 to 2.
 */
using UnityEngine;

public class GradCapDisplay : MonoBehaviour {

	[SerializeField]
	private GameObject[] gradCapObjects;

	public void UpdateDisplay(int capScore){
		for(int i = 0; i < 5; ++i){
			if(i < capScore){
				gradCapObjects[i].SetActive(true);
			}
			else{
				gradCapObjects[i].SetActive(false);
			}
		}
	}
}
