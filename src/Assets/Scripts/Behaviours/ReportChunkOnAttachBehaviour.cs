/*
 * Requires a PathPositionComponent and, on attach, registers an empty handler for ENTITY_DETACHED
 * on the entity's messager; its start, stop and teardown hooks are empty, and Update only calls
 * the base.
 */
using System.Collections.Generic;
using UnityEngine;
using MSGS;


public class ReportChunkOnAttachBehaviour : EntityBehaviour
{
	public override List<System.Type> GetIncompatibleBehaviours() { return null; }
	protected override bool UseUpdate() { return false; }
	[FillComponent] private PathPositionComponent path { get; set; }
	protected override void OnStarted()
	{
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void OnStopped()
	{
	}

	protected override void OnEntityAttached()
	{
		this.AttachedEntity.Messager.AddListener<ENTITY_DETACHED>((ENTITY_DETACHED msg)=>
		{
		});
	}

	protected override void OnPreEntityDetached()
	{
	}

	protected override void OnEntityDestroyed()
	{
	}
}
