/// <summary>
/// Keeps the entity's speed mode in step with the accelerate input. It starts itself on attach and
/// subscribes to three global aim messages, which it removes on destroy. The start of an aim jump
/// forces Accelerating. Cancelling or stopping the aim sets Accelerating or Decelerating from
/// InputHandler.Accelerate. Each update does the same unless the mode is Constant. Its order of -2
/// makes it run before behaviours with the default order of 0.
/// </summary>
public class InputAccelerateBehaviour : EntityBehaviour
{
	[FillComponent]
	public SpeedComponent SpeedComponent { get; set; }
	
	protected override void OnEntityAttached ()
	{
		Start();
		IXVELIX.Messages.MSGer.AddListener<MSGS.INPUT_AIM_JUMP_STARTED>(InputAimStart);
		IXVELIX.Messages.MSGer.AddListener<MSGS.VALID_AIM_CANCEL_STARTED>(InputAimStop);
		IXVELIX.Messages.MSGer.AddListener<MSGS.INPUT_AIM_STOP>(InputAimStop);
	}
	
	protected override void OnEntityDestroyed ()
	{
		IXVELIX.Messages.MSGer.RemoveListener<MSGS.INPUT_AIM_JUMP_STARTED>(InputAimStart);
		IXVELIX.Messages.MSGer.RemoveListener<MSGS.VALID_AIM_CANCEL_STARTED>(InputAimStop);
		IXVELIX.Messages.MSGer.RemoveListener<MSGS.INPUT_AIM_STOP>(InputAimStop);
	}
	
	void InputAimStop(IXVELIX.Messages.MSG obj)
	{
		if (InputHandler.Accelerate)
		{
			SpeedComponent.speedMode = global::SpeedComponent.SpeedModes.Accelerating;
		}
		else
		{
			SpeedComponent.speedMode = global::SpeedComponent.SpeedModes.Decelerating;
		}
	}
	
	void InputAimStart(IXVELIX.Messages.MSG obj)
	{
		SpeedComponent.speedMode = global::SpeedComponent.SpeedModes.Accelerating;
	}
	
	protected override bool UseUpdate()
	{
		return true;		
	}
	
	public override int BehaviourExecutionOrder ()
	{
		return -2;
	}
	
	protected override void Update ()
	{
		if(SpeedComponent.speedMode != SpeedComponent.SpeedModes.Constant)
		{
			if (InputHandler.Accelerate)
			{
				SpeedComponent.speedMode = global::SpeedComponent.SpeedModes.Accelerating;
			}
			else
			{
				SpeedComponent.speedMode = global::SpeedComponent.SpeedModes.Decelerating;
			}
		}
	}
}
