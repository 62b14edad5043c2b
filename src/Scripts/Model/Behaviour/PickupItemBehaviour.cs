/*
 * Handles a PICKED_UP_ENTITY message by checking which marker component the picked-up entity
 * carries and applying the matching reward; branches are tested in order and only the first match
 * applies. Clouds grant free currency, shields and power-ups are passed on as messages, score
 * pickups grow the multiplier, and gems add premium currency. Game-wide effects go through the
 * global MSGer, effects on this entity through its own messager.
 */
using IXVELIX;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PickupItemBehaviour : EntityBehaviour {

    [FillComponent]
    DustyScoreMultiplierComponent scoreMult { get; set; }

    [FillComponent]
    CurrencyComponent dustyCurrency { get; set; }

    [FillComponent]
    ViewComponent viewComponent { get; set; }


    public override List<Type> GetIncompatibleBehaviours() {
        return new List<Type>();
    }

    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnEntityDestroyed() {
    }

    protected override void OnStarted() {
    }

    protected override void OnStopped() {
    }

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.PICKED_UP_ENTITY>((MSGS.PICKED_UP_ENTITY msg) => {
            PickupEntity(msg.ent);
        });
    }

    void PickupEntity(Entity ent) {
        if (ent.HasComponent<PixelCloudRefComponent>()) {
            CurrencyComponent entCurrency = ent.GetComponent<CurrencyComponent>();
            // Coins are the cloud's multiplier plus this entity's, e.g. 2 + 1.5 = 3.5; the floaty
            // text shows the (int) cast, 3, while the delta message carries 3.5.
            float coinsGained = entCurrency.Multiplier.CurrentValue;
            coinsGained += dustyCurrency.Multiplier.CurrentValue;

            // Floaty text appears only when the cloud's own multiplier exceeds 1.
            if (entCurrency.Multiplier.CurrentValue > 1f) {
                FactoryFloatyText.CreateCurrencyFloatyText((int)coinsGained, CurrencyType.Free, true, viewComponent.View.position).SizeEnd(0.5f);
            }

            IXVELIX.Messages.MSGer.Post((MSGS.PLAYER_FREE_CURRENCY_DELTA msg) => { msg.deltaFree = coinsGained; });

            AttachedEntity.Messager.PostMessage((MSGS.DUSTY_PICKUP_CLOUD msg) => { });
        } else if (ent.HasComponent<ShieldPickupRefComponent>()) {
            IXVELIX.Messages.MSGer.Post((MSGS.DUSTY_PICKUP_SHIELD msg) => { });
            AttachedEntity.Messager.PostMessage((MSGS.DUSTY_PICKUP_SHIELD msg) => { });
        } else if (ent.HasComponent<ScoreMultiplierPickupComponent>()) {

            float currentMult = scoreMult.scoreMultiplier;
            // Growth compounds: a multiplier of 2 with a 0.1 bonus becomes 2.2, and the 0.2 gained
            // is shown.
            scoreMult.scoreMultiplier *= (1 + scoreMult.scoreMultiplierBonusPerPickup);
            float multGained = scoreMult.scoreMultiplier - currentMult;

            IXVELIX.Messages.MSGer.Post((MSGS.SCORE_MULTIPLIER_UPDATED msg) => { msg.newMultiplier = scoreMult.scoreMultiplier; });
            FloatyText.Create(string.Format("+{0}", GUI_MULTIPLIER_TEXT.MultiplierFormat(multGained)), viewComponent.View.position).SizeStart(1f).SizeEnd(1f).ColorStart(Color.white);
        } else if (ent.HasComponent<SuperFistComponent>()) {
            AttachedEntity.Messager.PostMessage((MSGS.DUSTY_ENABLE_SUPER_FIST msg) => { });

        } else if (ent.HasComponent<SuperSpeedComponent>()) {
            AttachedEntity.Messager.PostMessage((MSGS.DUSTY_ENABLE_SUPER_SPEED msg) => { });

        } else if (ent.HasComponent<GemComponent>()) {
            FloatyText.Create("+1 " + TmproIDRef.InlineString(TmproID.Gem), viewComponent.View.position)
                .ColorStart(Color.green).SizeStart(1f).SizeEnd(1f).PositionEndLocal(Vector3.up * 5f);
            // Gems change player data directly rather than through a message.
            Singleton<Main>.Instance.PlayerData.PremiumCurrency += 1;
        }
    }
}
