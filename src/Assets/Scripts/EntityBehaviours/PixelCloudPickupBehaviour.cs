/*
 * Runs a pixel-cloud pickup. On attach it enables the collider and listens for magnet and death
 * messages. The magnet message plays the pickup particles and posts the coin audio. Death disables
 * the collider, hides the main render, turns on the sparkle animation and schedules destruction.
 * Destruction cancels any pending timer and undoes the visual changes made on death.
 */
using IXVELIX.Coroutines;
using IXVELIX.Messages;
using UnityEngine;

public class PixelCloudPickupBehaviour : EntityBehaviour
{
	[FillComponent]
	PixelCloudRefComponent pixelCloudRef {get; set;}
	
	DelayedTrigger delayTrigger = new DelayedTrigger();
	
	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(OnDeath);
		
		AttachedEntity.Messager.AddListener<MSGS.START_MAGNET>((msg) =>
    		{
				pixelCloudRef.pixelCloudRef.pickupParticles.Play();
				
				MSGer.Post<MSGS.AUDIO_PLAY>((out_msg) =>
				   { 
						out_msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Pickups/PickupsPixelCoinAudio", true);
				   });
			});
		
		pixelCloudRef.pixelCloudRef.GetComponent<Collider2D>().enabled = true;
	}
	
	void OnDeath(MSG unused)
	{
		pixelCloudRef.pixelCloudRef.GetComponent<Collider2D>().enabled = false;
		pixelCloudRef.pixelCloudRef.sparkleAnimation.enabled = true;
		pixelCloudRef.pixelCloudRef.primaryRender.gameObject.SetActive(false);
		// The entity is destroyed 0.3 seconds later. If the entity is destroyed before that,
		// OnEntityDestroyed cancels the pending call.
		delayTrigger.StartWaiter(AttachedEntity.Destroy, 0.3f);
	}
	
	protected override void OnEntityDestroyed()
	{
		if (delayTrigger.IsRunning) delayTrigger.CancelWaiter();
		pixelCloudRef.pixelCloudRef.sparkleAnimation.enabled = false;
		pixelCloudRef.pixelCloudRef.primaryRender.gameObject.SetActive(true);
	}
	
	protected override bool UseUpdate()
	{
		return false;		
	}
}
