/*
 * Turns reaching a path's end into a detach message on the same entity, with no per-frame update.
 */
using MSGS;
using UnityEngine;

public class DetachOnPathEndBehaviour : EntityBehaviour 
{ 
	protected override bool UseUpdate()
	{
		return false;
	}

	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<ENTITY_REACHED_END_OF_PATH>((msg) => {
			AttachedEntity.Messager.PostMessage<ENTITY_DETACHED>((nextMsg) => { });
		});
	}
}
