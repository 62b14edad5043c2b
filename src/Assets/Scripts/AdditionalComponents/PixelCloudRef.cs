/*
 * Pickup references adding a sparkle animator and pickup particle system.
 */
using UnityEngine;

public class PixelCloudRef : BasePickupRef 
{
    public Animator sparkleAnimation;
    public ParticleSystem pickupParticles;
}
