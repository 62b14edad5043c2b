/*
 * Makes one transform follow another every frame.
 */
using UnityEngine;

public class MatchTransformBehaviour : EntityBehaviour
{
	[FillComponent]
	private MatchTransformComponent matchTargetComponent { get; set; }

	public override System.Collections.Generic.List<System.Type> GetIncompatibleBehaviours()
	{
		return null;
	}

	protected override bool UseUpdate()
	{
		return true;
	}

	protected override void OnStarted()
	{
	}

	protected override void Update()
	{
		// With a factor of 1 the position lands on the followed transform. Rotation covers 40% of
		// the remaining angle each frame, so it eases in instead of snapping.
		matchTargetComponent.targetTransform.position = IXVELIX.Interpolations.Interpolation.LerpUnclamped(matchTargetComponent.targetTransform.position, matchTargetComponent.toTargetTransform.position, 1f);
		matchTargetComponent.targetTransform.rotation = Quaternion.LerpUnclamped(matchTargetComponent.targetTransform.rotation, matchTargetComponent.toTargetTransform.rotation, 0.4f);
    }

	protected override void OnStopped()
	{

	}

	protected override void OnEntityAttached()
	{
	}

	protected override void OnPreEntityDetached()
	{

	}

	protected override void OnEntityDestroyed()
	{

	}
}
