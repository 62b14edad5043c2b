/*
 * Runs a shield pickup. On attach it shows the main render, enables the collider and listens for
 * death. Death posts the shield audio, disables the collider, hides the render and idle particles,
 * plays the death particles and schedules destruction. Destruction cancels any pending timer,
 * stops the death particles and shows the idle particles again.
 */
using System.Collections.Generic;
using IXVELIX.Coroutines;
using IXVELIX.Messages;
using UnityEngine;

public class ShieldPickupBehaviour : EntityBehaviour
{
	[FillComponent]
	ShieldPickupRefComponent shieldPickupRef {get; set;}
	
	DelayedTrigger delayTrigger = new DelayedTrigger();
	
	/// <summary>
	/// Null means no incompatible behaviours, the same as the base class.
	/// </summary>
	public override List<System.Type> GetIncompatibleBehaviours()
	{
		return null;
	}
	
	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(OnDeath);
		
		shieldPickupRef.shieldPickupRef.primaryRender.gameObject.SetActive(true);
		shieldPickupRef.shieldPickupRef.GetComponent<Collider2D>().enabled = true;
	}
	
	void OnDeath(MSG unused)
	{
		MSGer.Post<MSGS.AUDIO_PLAY>((msg) =>
		          {
					msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Pickups/PickupsShieldsAudio", true);
				});
		
		shieldPickupRef.shieldPickupRef.GetComponent<Collider2D>().enabled = false;
		
		shieldPickupRef.shieldPickupRef.primaryRender.gameObject.SetActive(false);
		shieldPickupRef.shieldPickupRef.deathParticles.Play();
		shieldPickupRef.shieldPickupRef.idleParticles.gameObject.SetActive(false);
		// The delay equals the death particles' start lifetime. For example, a lifetime of 1.5
		// destroys the entity 1.5 seconds later, unless OnEntityDestroyed cancels it first.
		delayTrigger.StartWaiter(AttachedEntity.Destroy, shieldPickupRef.shieldPickupRef.deathParticles.startLifetime);
	}
	
	protected override void OnEntityDestroyed()
	{
		if (delayTrigger.IsRunning) delayTrigger.CancelWaiter();
		
		shieldPickupRef.shieldPickupRef.deathParticles.Stop();
		
		shieldPickupRef.shieldPickupRef.idleParticles.gameObject.SetActive(true);
	}
	
	protected override bool UseUpdate()
	{
		return false;
	}
}
