/*
 * Moves the entity's view in a straight line from where it stood to a target transform over
 * magnetMaxDuration. At the end it tells the target entity it picked this entity up, unless the
 * target is dead, and then posts this entity's own death.
 */
using UnityEngine;

// Pulls a pickup into the entity that started the magnet, which then picks it up.
public class MagnetBehaviour : EntityBehaviour {
    [FillComponent]
    MagnetComponent magnet { get; set; }

    [FillComponent]
    ViewComponent viewComponent { get; set; }

    protected override bool UseUpdate() {
        return true;
    }

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.START_MAGNET>(StartMagnet);
    }

    void StartMagnet(MSGS.START_MAGNET msg) {
        // A magnet already running ignores later starts, so the first target wins.
        if (magnet.targetEntity != null) return;

        magnet.targetEntity = msg.targetEntity;
        magnet.magnetTarget = msg.targetTransform;
        magnet.startPosition = viewComponent.View.position;
        magnet.magnetCurrentDuration = 0f;
        Start();
    }

    protected override void Update() {
        magnet.magnetCurrentDuration += Pause.DeltaTime;
        // For example, 0.5 elapsed against a max of 2 gives 0.25 of the way; the clamp keeps the
        // view on the target once time overruns.
        float progress = Mathf.Clamp01(magnet.magnetCurrentDuration / magnet.magnetMaxDuration);
        viewComponent.View.position = Vector3.Lerp(magnet.startPosition, magnet.magnetTarget.position, progress);

        if (progress < 1f) return;

        Stop();
        if (!magnet.targetEntity.GetComponent<LivingEnityComponent>().isDead)
            magnet.targetEntity.Messager.PostMessage((MSGS.PICKED_UP_ENTITY msg) => { msg.ent = AttachedEntity; });
        // Death is posted even when the target died, so the pickup vanishes without being
        // collected.
        AttachedEntity.Messager.PostMessage((MSGS.ENTITY_DEATH msg) => { });
    }
}
