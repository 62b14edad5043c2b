/// <summary>
/// A behaviour with empty attach and stop hooks that never gets per-frame updates.
/// </summary>
public class EquipItemsBehaviour : EntityBehaviour
{
	
	protected override void OnEntityAttached ()
	{
	
	}
	
	protected override void OnStopped ()
	{
		
	}	
	
	protected override bool UseUpdate()
	{
		return false;		
	}
}
