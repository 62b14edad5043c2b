/*
 * Tracks the player's shield charges as hits and shield gains arrive, and turns each change into
 * audio, tint, text and currency messages. Its listeners are registered when the entity is
 * attached. A hit from a collider tagged Killable removes a charge, or, with no charges left while
 * vulnerable, posts a death reason and ENTITY_DEATH. A gained or picked-up shield adds a charge,
 * or converts to free currency once the charges are at the cap. Unless the infinite-shields cheat
 * returns early, each counted hit also cuts speed outside super speed.
 */
using System;
using IXVELIX.Messages;
using UnityEngine;

public class ShieldBehaviour : EntityBehaviour
{
    protected override bool UseUpdate()
    {
        return true;
    }

    [FillComponent] ShieldComponent shield { get; set; }
    [FillComponent] InvincibilityComponent invincible { get; set; }
    [FillComponent] SpeedComponent speed { get; set; }
    [FillComponent] ViewComponent view { get; set; }
    [FillComponent] DustySuperSpeedComponent superSpeed { get; set; }
    [FillComponent] CurrencyComponent currency { get; set; }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener((Action<MSGS.ENTITY_HIT>)OnEntityHit);
        AttachedEntity.Messager.AddListener((Action<MSGS.DUSTY_GAINED_SHIELD>)OnEntityGainedShield);
        AttachedEntity.Messager.AddListener((Action<MSGS.DUSTY_PICKUP_SHIELD>)OnPickupShield);
    }

    void OnPickupShield(MSG unused)
    {
        FloatyText.Create("+1 " + TmproIDRef.InlineString(TmproID.Shield), view.View.position).ColorStart(Color.cyan).SizeStart(1).SizeEnd(1).PositionEndLocal(Vector3.up * 5);
        // Null is enough because OnEntityGainedShield never reads its message argument.
        OnEntityGainedShield(null);
    }

    void OnEntityGainedShield(IXVELIX.Messages.MSG unused)
    {
        if (shield.Charges == shield.MaxCharges)
        {
            // At the cap the shield becomes coins scaled by the currency multiplier; e.g. rate 10
            // and multiplier 0.5 give 10 × 1.5 = 15.
            float coins = shield.ShieldToCoinsRate * (1 + currency.Multiplier);
            MSGer.Post((MSGS.PLAYER_FREE_CURRENCY_DELTA msg) => { msg.deltaFree = coins; });
            FloatyText.Create(StringExtensions.Size(TmproIDRef.InlineString(TmproID.Salvage) + TmproIDRef.InlineString(TmproID.Shield), 65) + "\n" + StringExtensions.Color("+" + CurrencyTypeHelper.GetCurrencyInfo(CurrencyType.Free).FormattedSpriteNumber + coins.ToString("0"), Color.yellow), Singleton<Main>.Instance.guiCanvas.transform.position).SizeStart(0.5f).PositionEndLocal(Vector3.up * 5);
        }
        else
        {
            shield.Charges += 1;
        }

        // The cyan tint plays whether a charge was added or converted to coins.
        MSGer.Post((MSGS.GUI_EDGE_TINT msg) =>
        {
            msg.color = Color.cyan;
            msg.duration = 0.5f;
        });

    }

    void OnEntityLostShield()
    {
        if (Cheats.INFINITE_SHIELDS)
        {
            //actual shield feedback
            PlaySoundWhenHit();
            // The early return skips charge loss, death and the speed penalty below.
            return;
        }
        else
        {
            // Death needs both zero charges and vulnerability; an invincible player with zero
            // charges goes to the last branch instead.
            if (shield.Charges == 0 && invincible.IsVulnerable)
            {
                PlayRedTint();

                MSGer.Post((MSGS.DUSTY_DEATH_REASON msg) => { msg.DeathReason = MSGS.DUSTY_DEATH_REASON.DeathReasons.EnemyHit; });
                AttachedEntity.Messager.PostMessage((MSGS.ENTITY_DEATH newmsg) => { });
            }
            else if (invincible.IsVulnerable)
            {
                MSGer.Post((MSGS.AUDIO_PLAY msg) => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Voice/TakeDamage"); });

                shield.Charges -= 1;

                AttachedEntity.Messager.PostMessage((MSGS.DUSTY_LOST_SHIELD msg) => { });

                // This is checked after the decrement, so losing the last charge plays the
                // no-shields sound in place of the hit sound.
                if (shield.Charges == 0)
                {
                    MSGer.Post((MSGS.AUDIO_PLAY msg) => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustyNoShieldsLeftAudio"); });
                }
                else
                {
                    PlaySoundWhenHit();
                }
                PlayRedTint();
            }
            else
            {
                //dont play feedback because dusty is invincible.
                MSGer.Post((MSGS.DUSTY_POW msg) => { msg.position = view.View.position; });
            }
        }
        if (!superSpeed.Enabled)
        {
            // This also runs while invincible; e.g. speed 10 with ratio 0.8 gives 8, then it is
            // clamped to SpeedMin..SpeedMax.
            speed.Speed = Mathf.Clamp(speed.Speed * speed.SpeedLossOnHitRatio, speed.SpeedMin, speed.SpeedMax);
        }
    }


    void PlayRedTint()
    {
        MSGer.Post((MSGS.GUI_EDGE_TINT msg) =>
        {
            msg.color = Color.red;
            msg.duration = 0.5f;
        });
    }

    void PlaySoundWhenHit()
    {
        MSGer.Post((MSGS.AUDIO_PLAY msg) => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustyHitAudio"); });
    }

    protected void OnEntityHit(MSGS.ENTITY_HIT msg)
    {
        // Only colliders tagged Killable cost a shield; this handler ignores other hits.
        if (msg.collider.tag == "Killable")
        {
            var hitEntity = msg.collider.GetComponentInParent<ViewEntityReference>().entity;
            OnEntityLostShield();
        }
    }
}
