/*
 * Pressing R sets the player stats' DontSave flag and deletes all PlayerPrefs; Start and OnGUI do
 * nothing.
 */
using UnityEngine;

public class StatsExample : MonoBehaviour
{
    // Use this for initialization
    private void Start() 
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            TamControl.Stats.DontSave = true;
            PlayerPrefs.DeleteAll();
        }
    }

    private void OnGUI()
    {
    }
}
