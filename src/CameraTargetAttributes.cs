using UnityEngine;

// Attributes assigned to target, used when camera goes to different target, then ajust accordingly
public class CameraTargetAttributes : MonoBehaviour {
    /// <summary>
    /// Field names and defaults match the fixed locals in CameraScrolling.GetGoalPosition.
    /// </summary>
    public float heightOffset;
    public float distanceModifier=1;
    public float velocityLookAhead=0.15f;
    public Vector2 maxLookAhead= new Vector2(3,3);
}
