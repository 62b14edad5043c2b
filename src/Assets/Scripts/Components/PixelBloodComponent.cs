/*
 * Holds the color used for pixel blood.
 */
using UnityEngine;

public class PixelBloodComponent : IComponent
{
	public Color color;
}
