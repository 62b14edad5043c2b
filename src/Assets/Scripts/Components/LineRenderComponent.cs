/*
 * Holds a LineRenderer reference for an entity.
 */
using UnityEngine;

public class LineRenderComponent : IComponent
{
	public LineRenderer lineRender;
}
