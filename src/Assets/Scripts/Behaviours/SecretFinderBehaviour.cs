/*
 * Reports secret paths. While running, it listens for ENTITY_ATTACHED on the entity's messager; if
 * the entity's current path is secret and not yet visited, it marks the path visited, posts
 * SECRET_PATH_FOUND on the entity's messager and shows green "Secret Found!" text rising from the
 * entity's view.
 */
using System.Collections.Generic;
using MSGS;
using IXVELIX.Messages;
using UnityEngine;

public class SecretFinderBehaviour : EntityBehaviour
{
	public override List<System.Type> GetIncompatibleBehaviours() { return null; }

	[FillComponent] private PathPositionComponent path { get; set; }
	[FillComponent] private ViewComponent view { get; set; }
	protected override void OnEntityAttached()
	{
	}

	protected override void OnPreEntityDetached()
	{
	}

	protected override void OnEntityDestroyed()
	{
	}

	protected override bool UseUpdate() { return false; }
	protected override void Update()
	{
	}

	public override int BehaviourExecutionOrder() { return 1; }

	protected override void OnStarted()
	{
		this.AttachedEntity.Messager.AddListener<ENTITY_ATTACHED>(OnAttachToPath);
	}

	protected override void OnStopped()
	{
		this.AttachedEntity.Messager.RemoveListener<ENTITY_ATTACHED>(OnAttachToPath);
	}

	private void OnAttachToPath(IXVELIX.Messages.MSG unused)
	{
		if (this.path.path.IsSecret && this.path.path.SecretVisited == false)
		{
			// The flag is set on the path object before posting, so later attaches to the same
			// path do not report it again.
			this.path.path.SecretVisited = true;
			this.AttachedEntity.Messager.PostMessage<SECRET_PATH_FOUND>((SECRET_PATH_FOUND msg)=>
			{
			});
			FloatyText.Create("Secret Found!", view.View.position)
				.SizeStart(0.5f).SizeEnd(1f).PositionEndLocal(new Vector3(0, 15, 0)).PositionLerpDuration(0.3f).ColorStart(Color.green);
		}
	}
}
