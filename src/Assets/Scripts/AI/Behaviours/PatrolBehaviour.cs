using UnityEngine;

// Moves the patroller back and forth between from and to, one interpolation each way.
public class PatrolBehaviour : InterpolationBehaviour {
    [FillComponent] FromToComponent fromTo { get; set; }
    [FillComponent] ViewComponent view { get; set; }

    protected override void Update() {
        if (interpolation.Progress == 1f) {
            Vector3 from = fromTo.from;
            fromTo.from = fromTo.to;
            fromTo.to = from;
            interpolation.CurrentDuration = 0f;
        }
        UpdateManual(Pause.DeltaTime);
        view.View.position = Vector3.Lerp(fromTo.from, fromTo.to, interpolation.current);
    }
}
