/*
 * Holds an array of collision hooks; the component has no logic itself.
 */
using UnityEngine;

public class DisableCollisionOnDeathComponent : IComponent
{
    public CollisionHook[] collisionHooks;
}
