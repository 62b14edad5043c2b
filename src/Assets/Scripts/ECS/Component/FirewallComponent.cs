/*
 * Holds follow and reposition settings, with an offset of 18 and both timers starting at 3.
 */
using UnityEngine;

public class FirewallComponent : IComponent
{
    public float spawnOffset = 18;
    public float timeBeforeReposition = 3;
    public float currentTimeBeforeReposition = 3;
    public bool shouldFollow = true;
}
