/*
 * Runs a one-time death sequence on ENTITY_DEATH: it hides the particles, posts death, camera-stop
 * and audio messages, and arms the trigger to announce game over; destroying the entity
 * reactivates the particles.
 */
using UnityEngine;

public class DustyDeathBehaviour : EntityBehaviour
{
	private const float SLOWMO_TIME = 1.5f;

	#region constructors

	public DustyDeathBehaviour()
	{
		
	}

	protected override bool UseUpdate ()
	{
		return false;
	}
	#endregion

	#region components

	[FillComponent]
	ViewComponent view {get;set;}

	[FillComponent]
	TriggerComponent trigger {get;set;}

	[FillComponent]
	LivingEnityComponent livingEntity {get;set;}

    [FillComponent]
    ParticleComponent particles { get; set; }

    protected override void OnEntityAttached ()
	{
		AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH> (OnDeath);
	}

    protected override void OnEntityDestroyed() {
        particles.Particles.gameObject.SetActive(true);
    }
	#endregion

	#region methods

	void OnDeath (IXVELIX.Messages.MSG unused)
	{
		// isDead is set before ENTITY_DEATH is reposted, so if that message reaches this listener
		// again it is ignored and the sequence runs once.
		if (livingEntity.isDead == false) {
			livingEntity.isDead = true;
			IXVELIX.Messages.MSGer.Post<MSGS.DUSTY_DEATH>(msg => { });
            particles.Particles.gameObject.SetActive(false);
            AttachedEntity.Messager.PostMessage<MSGS.ENTITY_DEATH>(msg => { });
			AttachedEntity.Messager.PostMessage<MSGS.ENTITY_STOP_CAMERA_FOLLOW>(a => { });
			// GAME_IS_OVER is posted only when the trigger fires later, not during this call.
			trigger.triggerMethod = () => {
				IXVELIX.Messages.MSGer.Post<MSGS.GAME_IS_OVER> (a => { });
			};
			IXVELIX.Messages.MSGer.Post<MSGS.AUDIO_PLAY> (out_msg => {
				out_msg.audio = ReferenceGetter.GetReference<AudioConfig> ("Audio/Config/Dusty/DustyDeathAudio");
			});
			IXVELIX.Messages.MSGer.Post<MSGS.AUDIO_PLAY> (out_msg => {
				out_msg.audio = ReferenceGetter.GetReference<AudioConfig> ("Audio/Config/Voice/DeathVoice");
			});
			// Passes SLOWMO_TIME, 1.5, as the time for the delayed trigger.
			AttachedEntity.Messager.PostMessage<MSGS.MISC_DELAYED_TRIGGER> (msg => { msg.time = SLOWMO_TIME; });
		}
	}
	#endregion
}
