/*
 * Spins the rotation transform about Z each frame by speed times 100 degrees per unit of
 * Pause.DeltaTime, so a speed of 0.5 turns 50 degrees.
 */
using IXVELIX.Properties;
using UnityEngine;

public class ConstantRotationBehaviour : EntityBehaviour
{
	[FillComponent]
	private SpeedComponent speed { get; set; }
	[FillComponent]
	private RotateViewComponent rotateView { get; set; }

	public override System.Collections.Generic.List<System.Type> GetIncompatibleBehaviours()
	{
		return null;
	}

	protected override bool UseUpdate()
	{
		return true;
	}

	protected override void Update()
	{
		rotateView.rotationTransform.Rotate(new Vector3(0, 0, speed.Speed * 100f * Pause.DeltaTime));
	}
}
