using UnityEngine;

// Swings the swinger around its swing point, clockwise or not, at its (difficulty) speed in degrees a second.
public class SwingerRotationBehaviour : EntityBehaviour {
    [FillComponent] SpeedComponent speed { get; set; }
    [FillComponent] RotateViewComponent rotateView { get; set; }

    protected override bool UseUpdate() {
        return true;
    }

    protected override void Update() {
        float degrees = speed.SpeedMax * Pause.DeltaTime;
        rotateView.rotationTransform.Rotate(new Vector3(0, 0, rotateView.rotateClockwise ? -degrees : degrees));
    }
}
