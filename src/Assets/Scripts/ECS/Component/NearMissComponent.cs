/*
 * Holds a near-miss collision hook and two score values, 10 and 100 by default.
 */
using UnityEngine;

public class NearMissComponent : IComponent
{
    public CollisionHook nearMissCollisionHook;
    public float flatscoreBase = 10f;
    public float flatScoreVariable = 100f;
}
