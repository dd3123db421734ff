/*
 * Keeps a fixed pool of five ScoreText instances, created in Start as children of this object, and
 * hands out the first one whose GameObject is inactive.
 */
using UnityEngine;

public class ScoreTextSpawner : MonoBehaviour
{
    const int MAX_TEXT_OBJECTS = 5;
    private ScoreText[] textObjects;

    [SerializeField]
    private ScoreText scoreTextPrefab;

	void Start ()
    {
        this.textObjects = new ScoreText[MAX_TEXT_OBJECTS];
        for (int i = 0; i < MAX_TEXT_OBJECTS; i++)
        {
            this.textObjects[i] = (ScoreText)Instantiate(this.scoreTextPrefab);
            this.textObjects[i].transform.parent = this.transform;
        }
	}

    public void SpawnScoreText(Meal meal, float multiplier, float timeIncrease)
    {
        // If all five are active, the request is dropped silently; the chosen text is placed at
        // (0, 4, -1).
        for (int i = 0; i < MAX_TEXT_OBJECTS; i++)
        {
            if (this.textObjects[i].gameObject.activeSelf == false)
            {
                this.textObjects[i].Initialize(meal, multiplier, timeIncrease);
                this.textObjects[i].transform.position = new Vector3(0f, 4f, -1f);
                break;
            }
        }
    }
}
