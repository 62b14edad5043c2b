/*
 * Holds a Transform to rotate and a clockwise flag, which is off by default.
 */
using UnityEngine;

public class RotateViewComponent : IComponent
{
	public Transform rotationTransform;
	public bool rotateClockwise = false;
}
