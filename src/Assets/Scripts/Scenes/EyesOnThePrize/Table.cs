using UnityEngine;

/// <summary>
/// The table in Eyes on the Prize: puts the things on it in play when the game starts.
/// </summary>
public class Table : MonoBehaviour
{
    [SerializeField]
    private GameObject[] objects;

    public void SpawnObjects()
    {
        foreach (GameObject o in objects)
        {
            Instantiate(o);
        }
    }
}
