/*
 * Each frame, draws the entity's line from the swinger's swing point to its head, using components
 * filled in by attribute.
 */
using UnityEngine;

public class LinerenderUpdateBehaviour : EntityBehaviour
{
	[FillComponent]
	public LineRenderComponent lr { get; set; }

	[FillComponent]
	public SwingerComponent swinger { get; set; }

	protected override bool UseUpdate()
	{
		return true;
	}
	protected override void Update()
	{
		// Both ends are set again every frame so the line follows the two moving transforms.
		lr.lineRender.SetPosition(0, swinger.swingPoint.position);
		lr.lineRender.SetPosition(1, swinger.head.position);
	}
}
