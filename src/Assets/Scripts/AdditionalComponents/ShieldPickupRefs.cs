/*
 * Adds idle and death particle systems to a pickup's sprite reference.
 */
using UnityEngine;

public class ShieldPickupRefs : BasePickupRef 
{
    public ParticleSystem idleParticles;
    public ParticleSystem deathParticles;
}
