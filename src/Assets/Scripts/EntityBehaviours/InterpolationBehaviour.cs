/// <summary>
/// Adds the pause-aware delta time to the interpolation's current duration on each update, and
/// stops itself once Progress equals exactly 1.
/// </summary>
public class InterpolationBehaviour : EntityBehaviour
{
	[FillComponent]
	protected InterpolationComponent interpolation {get;set;}
	
	protected override void Update ()
	{
		UpdateManual(Pause.DeltaTime);
	}
	
	protected void UpdateManual(float deltaTime)
	{
		if (interpolation.Progress != 1F)
			interpolation.CurrentDuration += deltaTime;
		else
			Stop();
	}
	
	protected override bool UseUpdate()
	{
		return true;		
	}
}
