/*
 * Keeps the listed collision hooks sending messages while the entity lives and silences them once
 * it dies. On attach it enables SendMessages on every hook in the component, then registers an
 * ENTITY_DEATH listener that disables them again; the other lifecycle overrides do nothing.
 */
using IXVELIX;
using System;
using System.Collections.Generic;

public class DisableCollisionOnDeathBehaviour : EntityBehaviour {
    [FillComponent]
    DisableCollisionOnDeathComponent disableCollisionOnDeath { get; set; }


    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }


    public override int BehaviourExecutionOrder() {
        return -1;
    }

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
        SetColliderState(true);
        // No reference to this lambda is kept, so nothing here unregisters it.
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>((MSGS.ENTITY_DEATH msg) => {
            SetColliderState(false);
        });
    }

    protected override void OnPreEntityDetached() {
    }

    protected override void OnEntityDestroyed() {
    }
    void SetColliderState(bool toState) {
        // An empty hook array leaves nothing to toggle.
        for (int i = 0; i < disableCollisionOnDeath.collisionHooks.Length; i++) {
            disableCollisionOnDeath.collisionHooks[i].SendMessages = toState;
        }
    }

}
