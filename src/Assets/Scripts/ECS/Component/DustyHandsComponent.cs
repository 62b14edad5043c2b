/*
 * Holds per-hand data for both sides: a vector line, a distance, a sprite, a collision hook and
 * three transforms each, plus a Rigidbody2D for the right hand only.
 */
using UnityEngine;
using Vectrosity;

public class DustyHandsComponent : IComponent
{
    public VectorLine leftArm, rightArm;
    public float leftDistance = 4, rightDistance = -4;

    public SpriteRenderer leftHandSprite, rightHandSprite;
    public CollisionHook leftHandCollision, rightHandCollision;
    public Transform leftHandTarget, rightHandTarget;
    public Transform leftBaseHand, rightBaseHand;
    public Transform leftGribHand, rightGribHand;

    public Rigidbody2D rightHandRigid;
}
