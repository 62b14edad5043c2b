/*
 * Holds float state: jump and death flags, two timers that start at 3, and a target transform.
 */
using UnityEngine;

public class FloatComponent : IComponent
{
    public bool floatBecauseJumped;
    public bool startFloatOnDeath;
    public float deathTimer = 3;
    public float currentFloatTime = 3;
    public Transform floatTarget;
}
