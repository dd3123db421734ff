using UnityEngine;

public class BubbleSpawner : MonoBehaviour
{

#region Constants

	/// <summary>
	/// Maximum amount of Bubble instances per bubble spawner. 
	/// </summary>
	private const int MAX_INSTANCES = 5;

#endregion // Constants



#region Variables

	/// <summary>
	/// List of bubbles spawned. 
	/// </summary>
	private Bubble[] bubbleInstances;

#endregion // Variables
	

#region Monobehaviour

	private void Awake()
	{
		bubbleInstances = new Bubble[MAX_INSTANCES];
		GameObject prefab = Resources.Load<GameObject>("Prefabs/CloudNinja/Bubble");

		for(int i = 0; i < MAX_INSTANCES; i ++)
		{
			//Instantiate bubbles...
			bubbleInstances[i] = ((GameObject)Instantiate(prefab)).GetComponent<Bubble>();
			bubbleInstances[i].gameObject.SetActive(false);

			//Set the parent...
			bubbleInstances[i].transform.parent = transform;
		}
	}

#endregion // Monobehaviour



#region Accessors

	public bool SpawnNextCycle
	{
		get;
		set;
	}

	public BubbleSpawnControl SpawnController
	{
		get;
		set;
	}

#endregion // Accessors



#region Helpers

	/// <summary>
	/// The flag is cleared even when the pool has no free bubble, so that cycle's spawn is simply
	/// lost.
	/// </summary>
	public void Spawn()
	{
		//Reset spawn next cycle...
		SpawnNextCycle = false;

		//Initialise next wave to spawn...
		bool positiveBubble = Random.Range (0, 4) == 0;
		// Random.Range(0, 4) yields 0 to 3, so one bubble in four is positive.
		Bubble bubble = SpawnController.GetBubbleInstance(positiveBubble);
		if(bubble == null)
		{
			return;
		}
		// Position must be set before Initialize, which picks the start and the far side from it.
		bubble.transform.position = transform.position;

		//Initialize the bubble, which will start the flight to it's calculated location...
		bubble.Initialize();
		bubble.gameObject.SetActive(true);
	}

#endregion // Helpers
}
