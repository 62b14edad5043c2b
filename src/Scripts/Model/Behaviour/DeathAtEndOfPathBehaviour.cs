/*
 * Turns reaching the end of a path into a death: the first such message marks the living component
 * dead and posts ENTITY_DEATH to the same entity.
 */
using IXVELIX;

public class DeathAtEndOfPathBehaviour : EntityBehaviour {

    [FillComponent]
    LivingEnityComponent livingEntity { get; set; }

    protected override bool UseUpdate() {
        return true;
    }

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_REACHED_END_OF_PATH>(ReachedEndOfPath);
    }

    void ReachedEndOfPath(MSGS.ENTITY_REACHED_END_OF_PATH msg) {
        // Once isDead is set, later end-of-path messages post nothing.
        if(!livingEntity.isDead) {
            livingEntity.isDead = true;
            AttachedEntity.Messager.PostMessage((MSGS.ENTITY_DEATH nextMsg) => {});
        }
    }
}
