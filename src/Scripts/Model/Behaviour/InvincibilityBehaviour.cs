/*
 * Keeps a countdown of invincibility time and announces its start and end through the entity's
 * messager. A shield loss while vulnerable adds a fixed grace period, an add-time message extends
 * it, a pocket exit zeroes it, and a vulnerability change sets it to zero or infinity. Update
 * counts it down by Pause.DeltaTime and posts DUSTY_INVINCIBILITY_OFF once when it runs out.
 */
using IXVELIX;

public class InvincibilityBehaviour : EntityBehaviour {
    [FillComponent]
    InvincibilityComponent invincible { get; set; }

    [FillComponent]
    EntityLocationComponent location { get; set; }

    protected override bool UseUpdate() {
        return true;
    }

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.DUSTY_POCKET_EXIT>(OnPocketLeft);
        AttachedEntity.Messager.AddListener<MSGS.DUSTY_LOST_SHIELD>(OnDustyHit);
        // Infinity minus any delta stays infinite, so this invincibility lasts until vulnerability
        // returns or the pocket is left; neither ON nor OFF is posted here.
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_VULNERABILITY_CHANGED>((MSGS.ENTITY_VULNERABILITY_CHANGED msg) => invincible.InvincibilityTimeLeft = msg.isVulnerable ? 0f : float.PositiveInfinity);
        AttachedEntity.Messager.AddListener<MSGS.DUSTY_INVINCIBILITY_ADD_TIME>((MSGS.DUSTY_INVINCIBILITY_ADD_TIME msg) => {
            invincible.InvincibilityTimeLeft += msg.time;
            AttachedEntity.Messager.PostMessage((MSGS.DUSTY_INVINCIBILITY_ON x) => { });
        });
    }

    void OnDustyHit(MSGS.DUSTY_LOST_SHIELD msg) {
        if (invincible.IsVulnerable) {
            invincible.InvincibilityTimeLeft += InvincibilityComponent.INVUL_TIME_ON_HIT;
            AttachedEntity.Messager.PostMessage((MSGS.DUSTY_INVINCIBILITY_ON x) => { });
        }
    }

    void OnPocketLeft(MSGS.DUSTY_POCKET_EXIT msg) {
        invincible.InvincibilityTimeLeft = 0f;
        AttachedEntity.Messager.PostMessage((MSGS.DUSTY_INVINCIBILITY_OFF x) => { });
    }

    protected override void Update() {
        if (invincible.InvincibilityTimeLeft > 0f) {
            invincible.InvincibilityTimeLeft -= Pause.DeltaTime;
            if (invincible.InvincibilityTimeLeft <= 0f) {
                // Clamps overshoot, e.g. 0.1 - 0.25 = -0.15 is stored as 0.
                invincible.InvincibilityTimeLeft = 0f;
                AttachedEntity.Messager.PostMessage((MSGS.DUSTY_INVINCIBILITY_OFF x) => { });
            }
        }
    }
}
