/*
 * Unity component that only holds Inspector-assigned references to the Dusty object's parts: its
 * death, move and jump particles, visuals, sprite, trail and speed wave. It also holds range,
 * near-miss and super fist collision hooks, and a pickup range collider. Two hand rigs complete
 * it, and the animator sits at the end of the right hand group.
 */
using UnityEngine;

public class DustyRefs : MonoBehaviour
{
    public ParticleSystem DeathParticles;
    public ParticleSystem MoveParticles;
    public Transform Visuals;
    public CollisionHook collisionHook;
    public CollisionHook withinRange;
    public SpriteRenderer spriteRender;
    public ParticleSystem JumpParticles;
    public CircleCollider2D pickupRange;
    public CollisionHook nearMissCollider;
    public CollisionHook superFistCollider;
    public TrailRenderer trail;
    public SpriteRenderer speedWave;
    /// <summary>
    /// Each hand has a base, Grib transform, visual, collision hook and target; only the right hand
    /// also exposes a Rigidbody2D.
    /// </summary>
    [Header("LeftHand")]
    public Transform leftHandBase;
    public Transform leftHandGrib;
    public SpriteRenderer leftHandVisual;
    public CollisionHook leftHandCollision;
    public Transform leftHandTarget;
    [Header("RightHand")]
    public Transform rightHandBase;
    public Transform rightHandGrib;
    public SpriteRenderer rightHandVisual;
    public CollisionHook RightHandCollision;
    public Rigidbody2D rightHandRigid;
    public Transform rightHandTarget;
    public Animator animator;
}
