/*
 * Holds Inspector-assigned parts of a chaser enemy: particles, sprites, front and rear collision
 * hooks and colliders, and its animator.
 */
using UnityEngine;

public class ChaserRefs : BaseEnemyRef 
{
    public ParticleSystem ParticleSystem;
    public SpriteRenderer[] spriteRenders;
    public CollisionHook collisionHook;
    public CollisionHook behindCollisionHook;
    public Collider2D colliderForward;
    public Collider2D colliderBehind;
    public Animator animator;
}
