/*
 * Instantiates a given object at the spawner with a random whole-degree z rotation from 0 to 359
 * and a random gravity scale within gravRange.
 */
using UnityEngine;

public class GeneralSpawner : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    public void Spawn(GameObject objectToBeSpawned, Vector2 gravRange )
    {
        GameObject spawnObject =  (GameObject)Instantiate(objectToBeSpawned, transform.position, Quaternion.identity);
        spawnObject.transform.Rotate(Vector3.forward, Random.Range(0, 360));
        try
        {
            spawnObject.GetComponent<Rigidbody2D>().gravityScale = Random.Range(gravRange.x, gravRange.y);
        }
        catch (System.NullReferenceException)
        {
            // If the Rigidbody2D access throws, the copy is removed and the error names the source
            // prefab.
            Destroy(spawnObject);
            Debug.LogError("Forgot to put a rigid body 2D on " + objectToBeSpawned.name);
        }
    }
}
