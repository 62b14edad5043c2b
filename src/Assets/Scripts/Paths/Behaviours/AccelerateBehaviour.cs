/*
 * Changes an entity's speed by its acceleration while it is on a path. ENTITY_ATTACHED starts the
 * per-frame update and ENTITY_DETACHED stops it. It cannot be combined with FloatBehaviour.
 */
using System;
using System.Collections.Generic;
using MSGS;
using UnityEngine;

public class AccelerateBehaviour : EntityBehaviour 
{ 
	protected override bool UseUpdate()
	{
		return true;
	}

    public override List<Type> GetIncompatibleBehaviours()
    {
        List<Type> typesList = new List<Type>();
        typesList.Add(typeof(FloatBehaviour));
        return typesList;
    }

    protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<ENTITY_ATTACHED>((msg) => {
			Start();
			return;
		});

		AttachedEntity.Messager.AddListener<ENTITY_DETACHED>((msg) => {
			Stop();
			return;
		});
	}

	[FillComponent]
	private ViewComponent view { get; set; }
	[FillComponent]
	private SpeedComponent speedComponent { get; set; }




	protected override void Update()
	{
		// Example: speed 5, acceleration 2 and a 0.5 step give 6, which is then clamped to
		// SpeedMin..SpeedMax.
		speedComponent.Speed = Mathf.Clamp(speedComponent.Speed + speedComponent.AccelerationValue * Pause.DeltaTime, speedComponent.SpeedMin, speedComponent.SpeedMax);

	}
}
