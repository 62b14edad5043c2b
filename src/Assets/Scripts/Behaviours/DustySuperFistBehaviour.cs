/*
 * Runs a timed super-fist power-up on the entity. A DUSTY_ENABLE_SUPER_FIST message resets the
 * timer to EffectTime, tints the screen edge, shows floating text and starts the behaviour. While
 * it runs, Update counts the timer down, reports the remaining ratio to the GUI and stops at zero.
 * A trigger hook and an overlap sweep at start keep fist.entitiesToFist filled with nearby
 * entities that carry SuperFistTargetComponent; stopping clears that list and restores the normal
 * hand sprite. Each global DUSTY_POW message pays out currency scaled by the currency multiplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MSGS;
using IXVELIX.Messages;
using UnityEngine;

public class DustySuperFistBehaviour : EntityBehaviour
{
	public override List<System.Type> GetIncompatibleBehaviours() { return null; }

	[FillComponent] private DustySuperFistComponent fist { get; set; }
	[FillComponent] private ViewComponent view { get; set; }
	[FillComponent] private DustyHandsComponent hands { get; set; }
	[FillComponent] private CurrencyComponent currency { get; set; }

	protected override bool UseUpdate() { return true; }
	protected override void OnEntityAttached()
	{
		// These hooks are registered once on attach and removed only in OnEntityDestroyed, so they
		// stay live across start and stop cycles; OnEnemyInRange gates on fist.Enabled instead.
		this.fist.collisionHook.TriggerEnter2D.Add(OnEnemyInRange);
		this.fist.collisionHook.TriggerExit2D.Add(OnEnemyOutOfRange);
		this.AttachedEntity.Messager.AddListener<DUSTY_ENABLE_SUPER_FIST>(EnableSuperFist);
		MSGer.AddListener<DUSTY_POW>(OnPow);
	}

	private void EnableSuperFist(DUSTY_ENABLE_SUPER_FIST msg)
	{
		// Sending the message again while the fist is active refills the timer to the full
		// EffectTime rather than adding to it.
		this.fist.TimeLeft = this.fist.EffectTime;
		MSGer.Post<GUI_EDGE_TINT>((GUI_EDGE_TINT tint) =>
		{
			tint.color = Color.yellow;
			tint.duration = 0.2f;
		});

		FloatyText.Create("Super Fist! " + this.fist.TimeLeft.ToString("0.0") + "s", Singleton<Main>.Instance.guiCanvas.transform.position)
			.ColorStart(Color.yellow)
			.ColorEnd(Color.black.SetAlpha(0))
			.PositionLerpDuration(4)
			.SizeStart(0.7f);

		this.Start();
	}

	protected override void Update()
	{
		// Subtracting at most TimeLeft keeps the timer from going negative, e.g. 0.01 left with a
		// delta of 0.016 subtracts 0.01 and lands on 0.
		this.fist.TimeLeft -= Math.Min(this.fist.TimeLeft, Pause.DeltaTime);
		MSGer.Post<GUI_UPDATE_STATUS_EFFECT>((GUI_UPDATE_STATUS_EFFECT msg) =>
		{
			msg.statusSprite = DustySuperFistComponent.Icon;
			// For example, TimeLeft 2.5 of an EffectTime of 10 reports 0.25.
			msg.effectTimeLeftRatio = this.fist.TimeLeft / this.fist.EffectTime;
		});

		if (this.fist.TimeLeft <= 0.0f)
		{
			this.fist.TimeLeft = 0.0f;
			this.Stop();
		}
	}

	public void OnEnemyInRange(Collider2D obj)
	{
		if (!this.fist.Enabled)
		{
			return;
		}
		Entity entity = obj.GetComponentInParent<ViewEntityReference>().entity;
		if (entity != null && entity.HasComponent<SuperFistTargetComponent>())
		{
			// AddUnique keeps an entity listed once, even if it re-enters or was already picked up
			// by the sweep in OnStarted.
			fist.entitiesToFist.AddUnique(entity);
		}
	}

	public void OnEnemyOutOfRange(Collider2D obj)
	{
		Entity entity = obj.GetComponentInParent<ViewEntityReference>().entity;

		if (entity != null && entity.HasComponent<SuperFistTargetComponent>())
		{
			this.fist.entitiesToFist.Remove(entity);
		}
	}

	private void OnPow(DUSTY_POW pow)
	{
		// For example, PowReward 10 with currency.Multiplier 0.5 gives 15 coins; a multiplier of 0
		// pays exactly the base reward.
		float coinGain = this.fist.PowReward * (1.0f + currency.Multiplier);
		// The integer Range excludes its maximum and returns 0 to 99, so values 0 to 4 give a 5 in
		// 100 chance of the voice line.
		if (UnityEngine.Random.Range(0, 100) < 5)
		{
			MSGer.Post<AUDIO_PLAY>((AUDIO_PLAY msg) =>
			{
				msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Voice/PowVoice", true);
			});
		}
		MSGer.Post<PLAYER_FREE_CURRENCY_DELTA>((PLAYER_FREE_CURRENCY_DELTA coins) =>
		{
			coins.deltaFree = coinGain;
		});

		FloatyText.Create("POW!\n" + ("+" + CurrencyTypeHelper.GetCurrencyInfo(CurrencyType.Free).FormattedSpriteNumber + coinGain.ToString("0")).Color(Color.yellow), pow.position)
			.SizeStart(0.6f);
	}

	protected override void OnStarted()
	{
		this.hands.rightHandSprite.sprite = ReferenceGetter.GetReference<Sprite>("Hand2", false);

		MSGer.Post<AUDIO_PLAY>((AUDIO_PLAY out_msg) =>
		{
			out_msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Voice/SuperFistVoice", true);
		});
		// The sweep catches enemies that are already inside when the fist starts, since
		// trigger-enter fires only for new overlaps. It uses twice the hook's radius, only the
		// Enemies layer, and depths -100 to 100.
		var colliders = Physics2D.OverlapCircleAll(this.view.View.position, this.fist.collisionHook.GetComponent<CircleCollider2D>().radius * 2f, 1 << LayerMask.NameToLayer("Enemies"), -100, 100);
		foreach (Collider2D col in colliders)
		{
			Entity entity = col.GetComponentInParent<ViewEntityReference>().entity;
			if (entity != null && entity.HasComponent<SuperFistTargetComponent>())
			{
				fist.entitiesToFist.AddUnique(entity);
			}
		}
	}

	protected override void OnStopped()
	{
		this.hands.rightHandSprite.sprite = ReferenceGetter.GetReference<Sprite>("Hand1", false);

		this.fist.entitiesToFist.Clear();

		MSGer.Post<GUI_UPDATE_STATUS_EFFECT>((GUI_UPDATE_STATUS_EFFECT msg) =>
		{
			msg.statusSprite = DustySuperFistComponent.Icon;
			msg.effectTimeLeftRatio = 0;
		});
	}

	protected override void OnPreEntityDetached()
	{
	}

	protected override void OnEntityDestroyed()
	{
		// Unregisters everything added in OnEntityAttached so no callbacks reach this behaviour
		// after its entity is destroyed.
		MSGer.RemoveListener<DUSTY_POW>(OnPow);
		this.fist.collisionHook.TriggerEnter2D.Remove(OnEnemyInRange);
		this.fist.collisionHook.TriggerExit2D.Remove(OnEnemyOutOfRange);
		this.fist.entitiesToFist.Clear();
	}
}
