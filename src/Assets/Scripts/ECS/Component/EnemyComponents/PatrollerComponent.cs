/*
 * A component holding PatrollingRefs, an alive flag that starts true, a velocity and a body
 * transform.
 */
using UnityEngine;

public class PatrollerComponent : IComponent
{
    public PatrollingRefs references;
    public bool isAlive = true;
    public Vector2 velocity;
    public Transform body;
}
