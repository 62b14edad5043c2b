/*
 * Each frame, sets the speed component's SpeedMax from the difficulty-speed component's SpeedMax
 * curve at the current difficulty ratio. The cap therefore follows difficulty as it changes. The
 * other lifecycle overrides have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultySpeedMaxBehaviour : EntityBehaviour
{
    [FillComponent]
    DifficultySpeedComponent difSpeed { get; set; }

    [FillComponent]
    SpeedComponent speed { get; set; }

    public DifficultySpeedMaxBehaviour()
    {

    }

    public override List<System.Type> GetIncompatibleBehaviours()
    {
        return null;
    }

    /// <summary>
    /// Returns an execution order of -2; the other behaviours shown here do not override this
    /// value.
    /// </summary>
    public override int BehaviourExecutionOrder()
    {
        return -2;
    }

    protected override bool UseUpdate()
    {
        return true;
    }

    protected override void OnStarted()
    {

    }

    protected override void Update()
    {
        // The value is recomputed every frame rather than once, so a change to Difficulty.Ratio
        // during play takes effect on the next update.
        speed.SpeedMax = difSpeed.SpeedMax.Evaluate(Difficulty.Ratio);
    }

    protected override void OnStopped()
    {

    }

    protected override void OnEntityAttached()
    {

    }

    protected override void OnPreEntityDetached()
    {

    }

    protected override void OnEntityDestroyed()
    {

    }
}
