using UnityEngine;

/// <summary> Marks a circle area in the scene (the bowl): its position and radius. </summary>
public class CircleGizmo : MonoBehaviour
{
    [SerializeField]
    private float radius = 1f;

    public float Radius
    {
        get
        {
            return radius;
        }
    }
}
