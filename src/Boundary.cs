using UnityEngine;

/// <summary>
/// Serializable, so min and max show in the Inspector. Both default to zero.
/// </summary>
[System.Serializable]
public class Boundary
{
	/*
    Minimum and Maximum boundaries for a given axis.
    */
    public Vector2 min = Vector2.zero;
    public Vector2 max = Vector2.zero;
}
