using MSGS;

public class LaunchBehaviour : EntityBehaviour
{
	[FillComponent]
	private FloatComponent floatC { get; set; }
	[FillComponent]
	private MoveDirectionComponent moveDir { get; set; }

	protected override bool UseUpdate()
	{
		return false;
	}

	// out of the pocket: Dusty floats towards the launch point until AttachBehaviour catches the path there
	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<ENTITY_LAUNCH>((msg) =>
		{
			moveDir.CurrentDirection = (msg.toPosition - floatC.floatTarget.position).normalized;
			AttachedEntity.Messager.PostMessage<ENTITY_DETACHED>((nextMsg) => { });
		});
	}
}
