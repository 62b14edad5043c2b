/*
 * Each frame, sets the speed component's Speed from the difficulty-speed curve at the current
 * difficulty ratio. The other lifecycle overrides have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultySpeedBehaviour : EntityBehaviour
{
    [FillComponent]
    DifficultySpeedComponent difSpeed { get; set; }

    [FillComponent]
    SpeedComponent speed { get; set; }

    public DifficultySpeedBehaviour()
    {
        
    }

    public override List<System.Type> GetIncompatibleBehaviours()
    {
        return null;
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
        // If the curve runs linearly from 2 at ratio 0 to 6 at ratio 1, a ratio of 0.5 gives a
        // speed of 4.
        speed.Speed = difSpeed.Speed.Evaluate(Difficulty.Ratio);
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
