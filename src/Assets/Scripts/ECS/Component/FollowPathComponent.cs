/*
 * Holds the target Transform for path following; the component has no logic itself.
 */
using UnityEngine;

public class FollowPathComponent : IComponent
{
    public Transform targetTransform;
}
