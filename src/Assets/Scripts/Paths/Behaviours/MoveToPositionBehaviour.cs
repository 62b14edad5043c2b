/*
 * On MOVE_TO_POSITION_FROM_CURRENT, records the message's position as the destination. It then
 * interpolates the follow target from where it is now to that position, and stops once progress
 * reaches 1.
 */
using MSGS;
using UnityEngine;

public class MoveToPositionBehaviour : InterpolationBehaviour
{
	[FillComponent]
	private FromToComponent fromTo { get; set; }
	[FillComponent]
	private TargetDestinationComponent destination { get; set; }
	[FillComponent]
	private FollowPathComponent follow { get; set; }

	protected override void OnEntityAttached()
	{
		// Keeps a method already set on the component; only a missing one defaults to SmoothStep.
		if (interpolation.method == null) interpolation.method = IXVELIX.Interpolations.Interpolation.SmoothStep;
		AttachedEntity.Messager.AddListener<MOVE_TO_POSITION_FROM_CURRENT>((msg) =>
		{
			fromTo.from = follow.targetTransform.position;
			fromTo.to = destination.position = msg.toPosition;
			// Resets elapsed time so each new move starts from progress 0.
			interpolation.CurrentDuration = 0f;
			Start();
		});
	}

	protected override void Update()
	{
		UpdateManual(Pause.DeltaTime);
		follow.targetTransform.position = Vector3.Lerp(fromTo.from, fromTo.to, interpolation.current);
		// stops on the frame it arrives
		if (interpolation.Progress == 1f) Stop();
	}
}
