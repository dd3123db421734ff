using UnityEngine;

/// <summary>
/// An int with a float, as the inspector sets them (e.g. a combo count and its multiplier).
/// </summary>
[System.Serializable]
public class IntFloatPair
{
    [SerializeField]
    private int intValue;
    [SerializeField]
    private float floatValue;
}
