/*
 * Grants a reward when its entity receives REWARD_OPENED. The reward's free and premium currency
 * are added to the player data, and an optional draw from Rarities may award items. The reward is
 * then removed from the player and its entity destroyed. Any awarded items are announced globally
 * through ITEMS_REWARDED.
 */
using System;
using System.Collections.Generic;

public class RewardBehaviour : EntityBehaviour {

    [FillComponent]
    public RewardComponent reward { get; set; }

    protected override bool UseUpdate() {
        return false;
    }

    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.REWARD_OPENED>(OnOpen);
    }

    void OnOpen(MSGS.REWARD_OPENED msg) {
        PlayerDataComponent player = Singleton<Main>.Instance.PlayerData;
        player.FreeCurrency += reward.FreeCurrency;
        player.PremiumCurrency += reward.PremiumCurrency;

        // awards items
        if (reward.Rarities != null) {
            // draws an item
            object drawn = reward.Rarities.DrawItem();
            // A drawn tier yields two items: one created at the drawn tier, and an RR item chosen
            // by the reward's own rewardTier rather than the drawn one.
            if (drawn is ItemTier) {
                // regular item reward
                int tier = (int)(ItemTier)drawn;
                Entity item = EntityFactory.Items.CreateTier(tier);
                Entity RRitem = EntityFactory.RRItems.RRItems.GetRRItemFromTier((int)this.reward.rewardTier);

                player.AddItem(item);
                EntityFactory.RRItems.RRItems.AddRRItemToPlayer(RRitem);

                List<Entity> rewardedItems = new List<Entity>() { item, RRitem };
                IXVELIX.Messages.MSGer.Post<MSGS.ITEMS_REWARDED>(outMsg => {
                    outMsg.items = rewardedItems;
                });
            }
            else if (drawn is Entity) {
                // A drawn entity without ItemDataComponent awards nothing beyond the currency.
                if (((Entity)drawn).HasComponent<ItemDataComponent>()) {
                    // item type reward
                    player.AddItem((Entity)drawn);

                    List<Entity> rewardedItems = new List<Entity>() { (Entity)drawn };
                    IXVELIX.Messages.MSGer.Post<MSGS.ITEMS_REWARDED>(outMsg => {
                        outMsg.items = rewardedItems;
                    });
                }
            }
        }

        // Runs whether or not Rarities is set and whatever was drawn, so the reward is consumed in
        // every case.
        player.RemoveReward(AttachedEntity);
        AttachedEntity.Destroy();
    }
}
