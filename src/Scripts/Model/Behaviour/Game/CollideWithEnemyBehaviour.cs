/*
 * Turns 2D trigger entries into hit messages: while started, each collider entering the trigger
 * whose object's tag is in the enemies list causes an ENTITY_HIT carrying that collider to be
 * posted. An ENTITY_DEATH message detaches the trigger listener and stops the behaviour, so a dead
 * entity reports no further hits.
 */
using IXVELIX;
using UnityEngine;

public class CollideWithEnemyBehaviour : EntityBehaviour {
    [FillComponent]
    private EnemiesComponent enemies { get; set; }

    [FillComponent]
    private ColliderComponent collider { get; set; }

    protected override bool UseUpdate() {
        return false;
    }

    /// <summary>
    /// Unsubscribes here too, so a destroyed entity leaves no handlers on the hook.
    /// </summary>
    protected override void OnEntityDestroyed() {
        collider.Hook.TriggerEnter2D.Remove(Hook_TriggerEnter2D);
        AttachedEntity.Messager.RemoveListener<MSGS.ENTITY_DEATH>(StopFunction);
    }

    protected override void OnStarted() {
        collider.Hook.TriggerEnter2D.Add(Hook_TriggerEnter2D);
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(StopFunction);
    }

    protected override void OnStopped() {
        collider.Hook.TriggerEnter2D.Remove(Hook_TriggerEnter2D);
        AttachedEntity.Messager.RemoveListener<MSGS.ENTITY_DEATH>(StopFunction);
    }

    void StopFunction(MSGS.ENTITY_DEATH unused) {
        collider.Hook.TriggerEnter2D.Remove(Hook_TriggerEnter2D);
        Stop();
    }

    void Hook_TriggerEnter2D(Collider2D obj) {
        // Matching is by exact tag string; untagged or unlisted objects post nothing.
        if(enemies.enemies.Contains(obj.gameObject.tag)) { 
            AttachedEntity.Messager.PostMessage((MSGS.ENTITY_HIT msg) => {
                msg.collider = obj;
            });
        }   
    }
}
