/*
 * Holds a score multiplier that starts at 1 and a bonus of 0.1 per pickup.
 */
using UnityEngine;

public class DustyScoreMultiplierComponent : IComponent
{
    public float scoreMultiplier = 1;
    public float scoreMultiplierBonusPerPickup = 0.1f;
}
