/*
 * Runs a score-multiplier pickup. On attach it enables the collider and main render and listens
 * for death. Death posts the pickup audio and disables the render and collider. Destruction
 * cancels the delay trigger if it is running. OnDeath neither starts that trigger nor destroys the
 * entity.
 */
using IXVELIX.Coroutines;
using IXVELIX.Messages;
using UnityEngine;

public class ScoreMultiplierPickupBehaviour : EntityBehaviour
{
	[FillComponent]
	ScoreMultiplierPickupComponent scoreRefs {get; set;}
	
	DelayedTrigger delayTrigger = new DelayedTrigger();
	
	protected override void OnEntityAttached()
	{			
		AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(OnDeath);
		// Re-enabling on attach restores the state that OnDeath turns off.
		scoreRefs.refs.GetComponent<Collider2D>().enabled = true;
		scoreRefs.refs.primaryRender.enabled = true;
	}
	
	void OnDeath(MSG unused)
	{
		MSGer.Post<MSGS.AUDIO_PLAY>((msg) =>
		          {
					msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Pickups/ScoreMultiplierConfig", true);
				});
		scoreRefs.refs.primaryRender.enabled = false;
		scoreRefs.refs.GetComponent<Collider2D>().enabled = false;
	}
	
	protected override void OnEntityDestroyed()
	{
		if (delayTrigger.IsRunning)
		{
			delayTrigger.CancelWaiter();
		}
	}
	
	protected override bool UseUpdate()
	{
		return false;
	}
}
