/*
 * Holds a chunk's met and required condition lists, which the manager uses to chain chunks. On
 * Start it fills null or empty lists with General. Each frame it mirrors the chunk's world
 * position into CurrentPosition.
 */
using UnityEngine;

public class LWHChunk : MonoBehaviour
{
	public ChunkConditions[ ] ConditionsMet;
	public ChunkConditions[ ] ConditionsRequired;

	Transform transformComponent;
	public Vector3 CurrentPosition { get; private set; }
	public bool CarSpawnChecked { get; set; }

	void Start()
	{
		if(ConditionsMet == null || ConditionsMet.Length == 0)
		{
			ConditionsMet    = new ChunkConditions[1];
			ConditionsMet[0] = ChunkConditions.General;
		}

		if(ConditionsRequired == null || ConditionsRequired.Length == 0)
		{
			ConditionsRequired = new ChunkConditions[1];
			ConditionsRequired[0] = ChunkConditions.General;
		}

        
		transformComponent = transform;
		CurrentPosition = transformComponent.position;
		CarSpawnChecked = false;
	}

	void Update()
	{
		CurrentPosition = transformComponent.position;
	}
}
