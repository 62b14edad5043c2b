/*
 * Runs a timed super-speed power-up. A DUSTY_ENABLE_SUPER_SPEED message on the entity's messager
 * plays sounds, widens and retextures the trail, shows the speed wave, resets the timer, extends
 * invincibility past the effect, enlarges the grab range once, shakes the camera and starts the
 * behaviour. Each Update counts the timer down, forces constant speed at the power-up's SpeedMax,
 * ramps Speed toward it, varies the speed-wave scale and reports the remaining ratio to the GUI.
 * OnStopped undoes the trail, audio, speed-mode and range changes, and an ENTITY_DEATH message
 * also stops the behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MSGS;
using IXVELIX.Messages;
using UnityEngine;

public class DustySuperSpeedBehaviour : EntityBehaviour
{
	public override List<System.Type> GetIncompatibleBehaviours() { return null; }
	public override int BehaviourExecutionOrder() { return -1; }
	protected override bool UseUpdate() { return true; }
	[FillComponent] private DustySuperSpeedComponent superSpeed { get; set; }
	[FillComponent] private SpeedComponent speed { get; set; }
	[FillComponent] private InvincibilityComponent godMode { get; set; }
	[FillComponent] private DustyComponent dusty { get; set; }
	[FillComponent] private WithinRangeComponent range { get; set; }
	[FillComponent] private CameraShakeComponent camShake { get; set; }
	[FillComponent] private ViewComponent view { get; set; }

    protected override void OnEntityAttached()
	{
	    this.AttachedEntity.Messager.AddListener<DUSTY_ENABLE_SUPER_SPEED>((DUSTY_ENABLE_SUPER_SPEED msg) =>
	    {
			MSGer.Post<AUDIO_PLAY>(out_msg =>
			{
				out_msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Voice/SuperSpeedVoice", true);
			});

			this.dusty.refs.trail.startWidth = 2;

			this.dusty.refs.trail.material.mainTexture = ReferenceGetter.GetReference<Texture>("Arrow_ThreeSlice_Middle_Super", false);
			this.dusty.refs.speedWave.enabled = true;
			this.superSpeed.TimeLeft = this.superSpeed.EffectTime;
			// Max keeps any longer invincibility already in place; otherwise invincibility lasts
			// one second past the effect, e.g. an EffectTime of 5 gives at least 6 seconds.
			this.godMode.InvincibilityTimeLeft = Mathf.Max(this.godMode.InvincibilityTimeLeft, this.superSpeed.EffectTime + 1.0f);

			MSGer.Post<AUDIO_PLAY>((AUDIO_PLAY msg_out) =>
			{
				msg_out.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Effects/SuperSpeed", true);
			});
			MSGer.Post<AUDIO_PLAY>((AUDIO_PLAY msg_out) =>
			{
				msg_out.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Effects/Thruster", true);
			});


			// The GrabRangeApplied flag adds the extra 5 radius only once when the power-up is
			// re-triggered while running, and OnStopped takes it off only when the flag is set.
			if (!this.superSpeed.GrabRangeApplied)
			{
				this.superSpeed.GrabRangeApplied = true;
				this.range.Radius += 5;
			}

			this.AttachedEntity.Messager.PostMessage<ENABLE_CAMERA_SHAKE>((ENABLE_CAMERA_SHAKE shake) =>
			{
				shake.Magnitude = 0.8f;
				// The shake lasts as long as the invincibility window, EffectTime plus one second,
				// and then fades over 3 seconds.
				shake.Duration = this.superSpeed.EffectTime + 1;
				shake.FadeOutTime = 3;
			});

			MSGer.Post<GUI_EDGE_TINT>((GUI_EDGE_TINT tint) =>
			{
				tint.color = Color.white;
				tint.duration = 1;
			});

			FloatyText.Create("Super Speed! " + this.superSpeed.EffectTime.ToString("0.0") + "s", Singleton<Main>.Instance.guiCanvas.transform.position)
				.ColorStart(Color.white)
				.ColorEnd(Color.black.SetAlpha(0))
				.PositionLerpDuration(4)
				.SizeStart(0.7f);

			this.Start();
	    });

	    this.AttachedEntity.Messager.AddListener<ENTITY_DEATH>((ENTITY_DEATH msg) =>
	    {
	        this.Stop();
	    });
    }

	protected override void OnStarted()
	{
	}

	protected override void Update()
	{
	    // Unlike the fist timer, this one can dip below zero for one frame; OnStopped sets it back
	    // to 0.
	    this.superSpeed.TimeLeft -= Pause.DeltaTime;

        // Reapplied every frame, so the power-up's SpeedMax and Constant mode hold for the whole
        // effect.
        this.speed.SpeedMax = this.superSpeed.SpeedMax;
	    this.speed.speedMode = SpeedComponent.SpeedModes.Constant;
		Transform speedWaveTransform = this.dusty.refs.speedWave.transform;
		// Picks a random wave scale between Speed/SpeedMax and twice that, e.g. Speed 30 with
		// SpeedMax 60 picks from 0.5 to 1.0, passed to Where3 as its middle argument.
		float speedxWave = UnityEngine.Random.Range(this.speed.Speed / this.superSpeed.SpeedMax, 2 * this.speed.Speed / this.superSpeed.SpeedMax);
		speedWaveTransform.localScale = this.dusty
			.refs
			.speedWave
			.transform
			.localScale.Where3(float.NaN, speedxWave, float.NaN);

        if (this.speed.Speed < this.speed.SpeedMax)
        {
			// Accelerates at 75 units per second, capped so Speed lands exactly on SpeedMax, e.g.
			// Speed 59 with a delta of 0.02 adds min(1.5, 1) = 1.
			this.speed.Speed += Math.Min((Pause.DeltaTime * 75), this.speed.SpeedMax - this.speed.Speed);
        }

		MSGer.Post<GUI_UPDATE_STATUS_EFFECT>((GUI_UPDATE_STATUS_EFFECT msg) =>
		{
			msg.statusSprite = DustySuperSpeedComponent.Icon;
			msg.effectTimeLeftRatio = this.superSpeed.TimeLeft / this.superSpeed.EffectTime;
		});

		if (this.superSpeed.TimeLeft <= 0.0f)
        {
            this.Stop();
        }
	}

	protected override void OnStopped()
	{
		this.superSpeed.TimeLeft = 0.0f;
		this.dusty.refs.trail.startWidth = 1;
		this.dusty.refs.trail.material.mainTexture = ReferenceGetter.GetReference<Texture>("Arrow_ThreeSlice_Middle", false);
		// Switching to Decelerating replaces the Constant mode that Update applied each frame.
		this.speed.speedMode = SpeedComponent.SpeedModes.Decelerating;
		
		MSGer.Post<AUDIO_STOP>((AUDIO_STOP msg_out) =>
		{
			msg_out.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Effects/Thruster", true);
		});

		MSGer.Post<GUI_UPDATE_STATUS_EFFECT>((GUI_UPDATE_STATUS_EFFECT msg) =>
		{
			msg.statusSprite = DustySuperSpeedComponent.Icon;
			msg.effectTimeLeftRatio = 0;
		});

		if (this.superSpeed.GrabRangeApplied)
		{
			this.superSpeed.GrabRangeApplied = false;
			this.range.Radius -= 5;
		}
		this.dusty.refs.speedWave.enabled = false;
    }

	protected override void OnPreEntityDetached()
	{
	}

	protected override void OnEntityDestroyed()
	{
	}
}
