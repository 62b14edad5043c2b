/*
 * Each frame the firewall takes its target's x and rises by speed times frame time. While the gap
 * above it exceeds spawnOffset, a timer counts down, and the firewall jumps only when that timer
 * runs out, then the timer is refilled.
 */
using UnityEngine;

// The firewall climbs after its entity at its speed; left too far behind, it is moved up to spawnOffset below.
public class FirewallFollowBehaviour : EntityBehaviour {
    [FillComponent] ViewComponent view { get; set; }
    [FillComponent] EntityReferenceComponent reference { get; set; }
    [FillComponent] FirewallComponent firewall { get; set; }
    [FillComponent] SpeedComponent speed { get; set; }

    protected override bool UseUpdate() {
        return true;
    }

    protected override void Update() {
        Entity target = reference.entity;
        // Skips the frame while following is off, the target is missing or destroyed, or the
        // target sits in a pocket; the timer is left unchanged.
        if (!firewall.shouldFollow || target == null || target.Destroyed ||
            target.GetComponent<EntityLocationComponent>().DustyLocation == EntityLocationComponent.Location.InPocket) {
            return;
        }

        Vector3 to = target.GetComponent<ViewComponent>().View.position;
        Vector3 position = view.View.position;
        position.x = to.x;
        position.y += speed.Speed * Pause.DeltaTime;

        // Example: with the target at y 20, the firewall at 5 and spawnOffset 10, the gap of 15
        // drains the timer.
        if (to.y - position.y > firewall.spawnOffset) {
            firewall.currentTimeBeforeReposition -= Pause.DeltaTime;
            if (firewall.currentTimeBeforeReposition <= 0) {
                position.y = to.y - firewall.spawnOffset;
                firewall.currentTimeBeforeReposition = firewall.timeBeforeReposition;
            }
        }
        else {
            // Closing the gap refills the timer, so the wait must pass unbroken before a jump.
            firewall.currentTimeBeforeReposition = firewall.timeBeforeReposition;
        }

        view.View.position = position;
    }
}
