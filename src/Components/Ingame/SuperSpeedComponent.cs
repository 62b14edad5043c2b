/*
 * Empty IComponent with no fields; only its type distinguishes it.
 */
using UnityEngine;

public class SuperSpeedComponent : IComponent
{
    public SuperSpeedComponent()
    {
    }
}
