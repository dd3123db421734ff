/*
 * A trigger that tells SWHManager the student reached home whenever an object tagged Player enters
 * it.
 */
using UnityEngine;

public class SWHStudentHouse : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            Debug.Log("Student reached their house.");
            SWHManager.Instance.ReachedStudentHouse();
        }
    }
}
