/*
 * Keeps the quantity of one shop item in RRItemComponent and turns each change into messages. A
 * change can come from two places. A delta message on the item's own messager adds to the
 * quantity. A global deserialization message replaces the quantity with the value stored under the
 * item's uniqueID. Both paths clamp a negative result to zero and log an error. Both post
 * RR_ITEM_ADDED globally when the quantity rises from zero or below to above zero, RR_ITEM_REMOVED
 * on the entity when it ends at zero, and RR_ITEM_UPDATED whenever it stays positive. Only the
 * delta path also reports the new quantity to the player data.
 */
using IXVELIX;
using IXVELIX.Messages;
using Pathfinding;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RRItemBehaviour : EntityBehaviour {
    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }
    [FillComponent]
    RRItemComponent itemComponent { get; set; }

    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnStarted() {
    }

    protected override void Update() {
        base.Update();
    }

    protected override void OnStopped() {
    }
    protected override void OnEntityAttached() {
        // The delta listener is on the item's own messager and the populate listener on the global
        // one. Only the global listener is removed in OnEntityDestroyed.
        AttachedEntity.Messager.AddListener<MSGS.RR_ITEM_QUANTIY_DELTA>(ItemQuantityModified);
        MSGer.AddListener<MSGS.RR_ITEM_POPULATE_FROM_DESERIALIZED>(PopulateQuantityFromDeserialization);
    }

    protected override void OnPreEntityDetached() {

    }

    protected override void OnEntityDestroyed() {
        MSGer.RemoveListener<MSGS.RR_ITEM_POPULATE_FROM_DESERIALIZED>(PopulateQuantityFromDeserialization);
    }

    void PopulateQuantityFromDeserialization(MSGS.RR_ITEM_POPULATE_FROM_DESERIALIZED msg) {
        // An item missing from the deserialized dictionary keeps its current quantity and posts no
        // messages.
        if (!msg.items.ContainsKey(itemComponent.uniqueID)) {
            return;
        }

        int oldQuantity = itemComponent.quantity;

        itemComponent.quantity = msg.items[itemComponent.uniqueID];
        if (itemComponent.quantity < 0) {
            Debug.LogError("Removed more items than their exist for item: " + itemComponent.uniqueID + ", FIX THIS!");
            // The value is already negative here, so Mathf.Max always yields 0. For example, a
            // stored value of -2 becomes 0 and then leads to RR_ITEM_REMOVED.
            itemComponent.quantity = Mathf.Max(0, itemComponent.quantity);
        }

        //resolve adding and removing item entities from the player/store lists.
        if (oldQuantity <= 0 && itemComponent.quantity > 0) {
            // Example: old quantity 0, new quantity 3 posts RR_ITEM_ADDED and then
            // RR_ITEM_UPDATED. Old 2, new 5 posts only RR_ITEM_UPDATED.
            MSGer.Post<MSGS.RR_ITEM_ADDED>(out_msg => {
                out_msg.itemEntity = AttachedEntity;
            });
        }
        else if (itemComponent.quantity <= 0) {
            // This branch also fires when the quantity was already zero and stays zero, so
            // RR_ITEM_REMOVED can be posted more than once.
            AttachedEntity.Messager.PostMessage<MSGS.RR_ITEM_REMOVED>(out_msg => {
            });
        }

        if (itemComponent.quantity > 0) {
            AttachedEntity.Messager.PostMessage<MSGS.RR_ITEM_UPDATED>(out_msg => {
            });
        }
    }

    /// <summary>
    /// Same resolution as PopulateQuantityFromDeserialization, but relative to the current
    /// quantity. At the end it also passes uniqueID and the clamped quantity to
    /// PlayerData.RRItemUpdated.
    /// </summary>
    void ItemQuantityModified(MSGS.RR_ITEM_QUANTIY_DELTA inc_msg) {
        int oldQuantity = itemComponent.quantity;

        // Example: quantity 3 with delta -5 gives -2. The error is logged, the quantity is clamped
        // to 0, and RR_ITEM_REMOVED is posted.
        itemComponent.quantity += inc_msg.delta;
        if (itemComponent.quantity < 0) {
            Debug.LogError("Removed more items than their exist for item: " + itemComponent.uniqueID + ", FIX THIS!");
            itemComponent.quantity = Mathf.Max(0, itemComponent.quantity);
        }

        //resolve adding and removing item entities from the player/store lists.
        if (oldQuantity <= 0 && itemComponent.quantity > 0) {
            MSGer.Post<MSGS.RR_ITEM_ADDED>(out_msg => {
                out_msg.itemEntity = AttachedEntity;
            });
        }
        else if (itemComponent.quantity <= 0) {
            AttachedEntity.Messager.PostMessage<MSGS.RR_ITEM_REMOVED>(out_msg => {
            });
        }

        if (itemComponent.quantity > 0) {
            AttachedEntity.Messager.PostMessage<MSGS.RR_ITEM_UPDATED>(out_msg => {
            });
        }

        //update the players item data in real time for good
        Singleton<Main>.Instance.PlayerData.RRItemUpdated(itemComponent.uniqueID, itemComponent.quantity);
    }

}
