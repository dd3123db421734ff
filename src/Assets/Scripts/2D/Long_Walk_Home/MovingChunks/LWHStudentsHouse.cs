/*
 * Wins the mini-game when a collider tagged Student enters this trigger.
 */
using UnityEngine;

public class LWHStudentsHouse : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D collidedWith)
	{
		if(collidedWith.tag == "Student")
		{
			Debug.Log("Made it home!!");
			LWHManager.Instance.CurrentGameState = LWHMiniGameState.Won;
		}
	}
}
