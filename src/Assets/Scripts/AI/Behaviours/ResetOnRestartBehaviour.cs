/*
 * Moves the attached entity's view back to the world origin each time the game restart message is
 * posted, and stops listening for restarts once the entity's own destroy message arrives.
 */
using UnityEngine;

public class ResetOnRestartBehaviour : EntityBehaviour {

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener< MSGS.ENTITY_DESTROY>(EntityDestoryed);
        IXVELIX.Messages.MSGer.AddListener<MSGS.GAME_RESTART_GAME>(Restart);
    }

    protected override bool UseUpdate() {
        return false;
    }

    [FillComponent] ViewComponent view { get; set; }

    void EntityDestoryed(IXVELIX.Messages.MSG unused) {
        IXVELIX.Messages.MSGer.RemoveListener< MSGS.GAME_RESTART_GAME>(Restart);
    }

    void Restart(IXVELIX.Messages.MSG unused) {
        view.View.position = Vector3.zero;
    }
}
