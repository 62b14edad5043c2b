/*
 * Holds the Transform that is checked for leaving the camera.
 */
using UnityEngine;

public class RemoveOutOfCameraComponent : IComponent
{
	public Transform removeOutOfCameraTarget;
}
