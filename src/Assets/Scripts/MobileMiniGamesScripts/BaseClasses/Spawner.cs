using UnityEngine;

/// <summary>
/// Spawner class is used as a base class for levels that need to spawn prefabs
/// </summary>

public class Spawner : MonoBehaviour 
{
	[SerializeField] private GameObject prefab;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Copies prefab, placed like this spawner's transform. Subclasses may override it.
	/// </summary>
	public virtual GameObject Spawn()
	{
		return Utility.InstantiateAPrefabLikeTransform(transform, prefab);
	}
}
