using UnityEngine;

/// <summary>
/// Runs a sheep out towards its escape point.
/// </summary>
public class SheepSpawner : MonoBehaviour
{
    [SerializeField]
    private Sheep sheepPrefab;
    [SerializeField]
    private Transform escapePoint;

    public void SpawnSheep(float speed, WhackASheepControl control)
    {
        Sheep sheep = (Sheep)Object.Instantiate(sheepPrefab, transform.position, Quaternion.identity);
        sheep.Run(escapePoint.position, speed, control, this);
    }
}
