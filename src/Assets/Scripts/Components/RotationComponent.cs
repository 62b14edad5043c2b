/*
 * Holds the view Transform used for rotation.
 */
using UnityEngine;

public class RotationComponent : IComponent
{
	public Transform view;
}
