/*
 * Carries one input's number, its new position and delta, and the hit collider and point.
 */
using UnityEngine;
using System;

public class InputWrapperEventArgs : EventArgs
{
    public int InputNum ;
    public Vector2 PositionDelta = Vector2.zero;
    public Vector2 PositionNew = Vector2.zero;
    public Collider CollidedObj;
    public Vector3 CollisionPoint = Vector3.zero;
}
