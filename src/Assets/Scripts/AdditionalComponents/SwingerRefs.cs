/*
 * Holds Inspector-assigned parts of a swinging enemy: rope line, collision hook, head, swing
 * point, head sprite, animator and trail.
 */
using UnityEngine;

public class SwingerRefs : BaseEnemyRef
{
    public LineRenderer lineRenderer;
    public CollisionHook collisionHook;
    public Transform head;
    public Transform swingPoint;
    public SpriteRenderer headSpriteRenderer;
    public Animator animator;
    public TrailRenderer trail;
}
