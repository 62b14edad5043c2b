using System;

// Holds a chaser until Dusty climbs past its y threshold, then lets it accelerate after him.
public class NotifyYThresholdBehaviour : EntityBehaviour {
    static Func<IEntity, bool> dustyPredicate = e => e.HasComponent<DustyComponent>();

    [FillComponent] YThresholdComponent threshold { get; set; }
    [FillComponent] SpeedComponent speed { get; set; }

    protected override bool UseUpdate() {
        return true;
    }

    protected override void Update() {
        foreach (Entity dusty in Entity.FindEntities(dustyPredicate)) {
            if (dusty.GetComponent<ViewComponent>().View.position.y > threshold.yThreshold) {
                speed.speedMode = SpeedComponent.SpeedModes.Accelerating;
                Stop();
                return;
            }
        }
    }
}
