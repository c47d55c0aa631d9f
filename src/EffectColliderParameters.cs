/*
 * Plain data holder with a vertical flag and target and source positions.
 */
using UnityEngine;

public class EffectColliderParameters
{

    public bool isVerticalDirection;
    public Vector3 targetPos;
    public Vector3 sourcePos;
}
