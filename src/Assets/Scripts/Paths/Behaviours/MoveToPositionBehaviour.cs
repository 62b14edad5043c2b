using MSGS;
using UnityEngine;

public class MoveToPositionBehaviour : EntityBehaviour
{
	[FillComponent]
	private FromToComponent fromTo { get; set; }
	[FillComponent]
	private InterpolationComponent interpolation { get; set; }
	[FillComponent]
	private TargetDestinationComponent destination { get; set; }
	[FillComponent]
	private FollowPathComponent follow { get; set; }

	protected override bool UseUpdate()
	{
		return true;
	}

	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<MOVE_TO_POSITION_FROM_CURRENT>((msg) =>
		{
			if (interpolation.method == null) interpolation.method = IXVELIX.Interpolations.Interpolation.SmoothStep;
			fromTo.from = follow.targetTransform.position;
			fromTo.to = destination.position = msg.toPosition;
			interpolation.CurrentDuration = 0f;
			Start();
		});
	}

	protected override void Update()
	{
		interpolation.CurrentDuration += Pause.DeltaTime;
		follow.targetTransform.position = Vector3.Lerp(fromTo.from, fromTo.to, interpolation.current);
		if (interpolation.Progress == 1f) Stop();
	}
}
