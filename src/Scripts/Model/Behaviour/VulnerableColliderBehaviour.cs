/*
 * Kills the entity when any of its vulnerable trigger hooks is entered by an object whose tag is
 * in the enemies list. On such a hit it posts an achievement, disables the non-vulnerable
 * collider, posts ENTITY_DEATH, spawns a dust effect and tells the killer's entity it made the
 * kill. An ENTITY_DEATH from any source stops the behaviour, which unhooks every trigger.
 */
using IXVELIX;
using UnityEngine;

public class VulnerableColliderBehaviour : EntityBehaviour {
    [FillComponent]
    VulnerableColliderComponent collider { get; set; }
    [FillComponent]
    EnemiesComponent enemy { get; set; }
    [FillComponent]
    ColliderComponent nonVulnerableCollider { get; set; }

    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnStarted() {
        for (int i = 0; i < collider.Hook.Length; i++) {
            collider.Hook[i].TriggerEnter2D.Add(Hook_TriggerEnter2D);
        }

        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(StopFunction);
    }

    protected override void OnStopped() {
        for (int i = 0; i < collider.Hook.Length; i++) {
            collider.Hook[i].TriggerEnter2D.Remove(Hook_TriggerEnter2D);
        }
        AttachedEntity.Messager.RemoveListener<MSGS.ENTITY_DEATH>(StopFunction);
    }

    void StopFunction(MSGS.ENTITY_DEATH unused) {
        Stop();
    }

    void Hook_TriggerEnter2D(Collider2D obj) {
        if(enemy.enemies.Contains(obj.gameObject.tag)) {

            IXVELIX.Messages.MSGer.Post((MSGS.ACHIEVEMENT_CHASER_KILLED msg) => { });

            nonVulnerableCollider.Collider.enabled = false;

            AttachedEntity.Messager.PostMessage((MSGS.ENTITY_DEATH msg) => { });

            // The effect is placed at the first hook, so at least one hook must exist.
            IXVELIX.Messages.MSGer.Post((MSGS.DUSTY_POW msg) => { msg.position = collider.Hook[0].transform.position; });

            ViewEntityReference view = obj.transform.GetComponentInParent<ViewEntityReference>();

            if(view != null) {
                view.entity.Messager.PostMessage((MSGS.ENTITY_KILLED_ENTITY msg) => { msg.offender = view.entity; msg.target = AttachedEntity; });
            } else {
                Debug.LogError("Entity got killed by an object that contained no Entity");
            }
        }
    }

    /// <summary>
    /// Re-enables the collider that was switched off on a kill.
    /// </summary>
    protected override void OnEntityDestroyed() {
        nonVulnerableCollider.Collider.enabled = true;
    }
}
