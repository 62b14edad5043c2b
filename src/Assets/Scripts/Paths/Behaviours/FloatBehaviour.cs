using MSGS;
using UnityEngine;

public class FloatBehaviour : EntityBehaviour
{
	[FillComponent]
	private FloatComponent floatC { get; set; }
	[FillComponent]
	private MoveDirectionComponent moveDir { get; set; }
	[FillComponent]
	private SpeedComponent speed { get; set; }

	protected override bool UseUpdate()
	{
		return true;
	}

	public override int BehaviourExecutionOrder()
	{
		// moves the target before MatchTransformBehaviour copies it to the view
		return -1;
	}

	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<ENTITY_DETACHED>((msg) => { Start(); });
		AttachedEntity.Messager.AddListener<ENTITY_ATTACHED>((msg) => { Stop(); });
		// Dusty floated into a pocket: she rests where the pocket put her
		if (AttachedEntity.HasComponent<DustyComponent>())
			AttachedEntity.AddRelayGlobal<DUSTY_POCKET_REACHED>((msg) =>
			{
				if (!Activated) return;
				Stop();
				floatC.floatTarget.position = AttachedEntity.GetComponent<ViewComponent>().View.position;
			});
		AttachedEntity.Messager.AddListener<ENTITY_DEATH>((msg) =>
		{
			if (floatC.startFloatOnDeath) Start();
			else Stop();
		});
	}

	protected override void OnStarted()
	{
		floatC.currentFloatTime = 0f;
	}

	protected override void Update()
	{
		// lets AttachBehaviour look for a path on the way before moving
		AttachedEntity.Messager.PostMessage<ENTITY_PRE_FLOAT>((msg) => { });
		if (!Activated) return;

		float delta = speed.Speed * Pause.DeltaTime;
		floatC.currentFloatTime += Pause.DeltaTime;
		floatC.floatTarget.position += moveDir.CurrentDirection.normalized * delta;
		AttachedEntity.Messager.PostMessage<ENTITY_DISTANCE_FLOATED>((msg) => { msg.deltaDistance = delta; });
	}
}
