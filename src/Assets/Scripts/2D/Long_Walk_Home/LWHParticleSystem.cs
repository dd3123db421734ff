/*
 * Puts this object's particle renderer on the Player sorting layer at order 10.
 */
using UnityEngine;

public class LWHParticleSystem : MonoBehaviour
{
	private void Start()
	{
		particleSystem.renderer.sortingLayerName  = "Player" ;
		particleSystem.renderer.sortingOrder = 10;
	}
}
