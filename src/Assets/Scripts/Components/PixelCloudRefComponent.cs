/*
 * Holds a PixelCloudRef reference for an entity.
 */
using UnityEngine;

public class PixelCloudRefComponent : IComponent
{
	public PixelCloudRef pixelCloudRef;
}
