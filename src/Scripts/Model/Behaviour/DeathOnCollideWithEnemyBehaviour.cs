/*
 * Kills the entity on a hit: an ENTITY_HIT message posts ENTITY_DEATH to the same entity, and the
 * hit listener exists only between start and stop.
 */
using IXVELIX;
using IXVELIX.Messages;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeathOnCollideWithEnemyBehaviour : EntityBehaviour {

    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }

    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnStarted() {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_HIT>(Kill);
    }

    protected override void OnStopped() {
        AttachedEntity.Messager.RemoveListener<MSGS.ENTITY_HIT>(Kill);
    }

    void Kill(MSGS.ENTITY_HIT unused) {
        AttachedEntity.Messager.PostMessage((MSGS.ENTITY_DEATH msg) => {});
        // Stopping right after posting keeps one hit to one death message.
        Stop();
    }
}
