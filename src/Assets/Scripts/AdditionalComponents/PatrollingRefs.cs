/*
 * Holds Inspector-assigned parts of a patrolling enemy: line renderer, visuals, sprite, collision
 * hook, animator and trail.
 */
using UnityEngine;

public class PatrollingRefs : BaseEnemyRef
{
    public LineRenderer lineRenderer;
    public Transform visuals;
    public SpriteRenderer spriterender;
    public CollisionHook collisionHook;
    public Animator animator;
    public TrailRenderer trail;
}
