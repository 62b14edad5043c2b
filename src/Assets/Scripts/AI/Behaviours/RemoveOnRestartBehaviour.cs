/// <summary>
/// Put this on any entity that is suppose to be removed upon defeat.
/// </summary>
public class RemoveOnRestartBehaviour : EntityBehaviour {
    int killcount = 0;
    string ent = string.Empty;

    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnEntityAttached() {
        ent = AttachedEntity.name;
        IXVELIX.Messages.MSGer.AddListener<MSGS.GAME_RESTART_GAME>(Kill);
    }

    protected override void OnEntityDestroyed() {
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.GAME_RESTART_GAME>(Kill);
    }

    private void Kill(IXVELIX.Messages.MSG unused) {
        AttachedEntity.Destroy();
    }
}
