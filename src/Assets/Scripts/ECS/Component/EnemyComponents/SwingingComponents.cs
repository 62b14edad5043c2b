/*
 * Holds swinger state: references, alive and just-died flags, velocity, head and swing-point
 * transforms, and a trail.
 */
using UnityEngine;

public class SwingerComponent : IComponent
{
    public SwingerRefs references;
    public bool hasJustDied;

    public bool isAlive = true;
    public Vector2 velocity;
    public Transform head;
    public Transform swingPoint;
    public TrailRenderer trail;
}
