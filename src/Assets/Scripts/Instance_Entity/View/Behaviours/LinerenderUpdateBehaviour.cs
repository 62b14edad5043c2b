using UnityEngine;

public class LinerenderUpdateBehaviour : EntityBehaviour
{
	[FillComponent]
	public LineRenderComponent lr { get; set; }

	[FillComponent]
	public SwingerComponent pc { get; set; }

	protected override bool UseUpdate()
	{
		return true;
	}
	protected override void Update()
	{
		lr.lineRender.SetPosition(0, pc.swingPoint.position);
		lr.lineRender.SetPosition(1, pc.head.position);
	}
}
