/*
 * On the entity's death message, sets the animator's IsAlive flag to false and destroys the entity
 * only when the OnAnimDeath state behaviour fires its callback, so removal waits for the death
 * animation.
 */
using IXVELIX;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChaserDeathBehaviour : EntityBehaviour{
    [FillComponent]
    ChaserComponent chaser { get; set; }

    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }

    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>((MSGS.ENTITY_DEATH msg) => {OnDeath(msg);});
    }

    void OnDeath(MSGS.ENTITY_DEATH unused) {
        Animator anim = chaser.references.animator;
        anim.SetBool("IsAlive", false);
        
        anim.GetBehaviour<OnAnimDeath>().OnDeathCalback += () => {
            // The entity may already be gone by the time the animation reports, hence the null
            // check.
            if(AttachedEntity != null) {
                AttachedEntity.Destroy();
            }
        };
        
    }
}
