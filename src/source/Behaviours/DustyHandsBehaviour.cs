/*
 * Places and draws a character's two hands and curved arms each LateUpdate, and runs a timed
 * "super fist" punch with the right hand. While attached to a path, each hand gets a target pose
 * from the path and its sprite is eased toward that target; while idle or in super speed, the
 * animator drives the hands. A punch moves through time phases held in superFistTime: build-up,
 * release (the hit), shrink back, then reset. On the hit it posts sound, camera shake and pow
 * messages and tells the target entity. Attach, detach and death messages switch between
 * path-driven and animated arms.
 */
using UnityEngine;
using System.Collections.Generic;
using IXVELIX.Animations;
using IXVELIX.Messages;
using IXVELIX.Interpolations;
using System.Linq;
using System;

public class DustyHandsBehaviour : EntityBehaviour
{
    [FillComponent]
    public ViewComponent viewComponent { get; set; }
    [FillComponent]
    public PathPositionComponent pathComponent { get; set; }
    [FillComponent]
    public DustyHandsComponent handsComponent { get; set; }
    [FillComponent]
    WithinRangeComponent range { get; set; }
    [FillComponent]
    DustyComponent dustyComponent { get; set; }
    [FillComponent]
    DustyAnimationComponent animationComponent { get; set; }
    [FillComponent]
    DustySuperFistComponent superFist { get; set; }
    [FillComponent]
    DustySuperSpeedComponent superSpeed { get; set; }

    const float CLOSE_TO_DUSTY_DIST = 7.0f;
    const float CLOSE_TO_DUSTY_DIST_SQUARED = 49.0f;

    /// <summary>
    /// These are the phase end times in seconds on superFistTime: build-up until 0.3, release until
    /// 0.5, shrink until 0.7, and a wait until 0.9, after which the punch resets.
    /// </summary>
    const float fistBuildUp = 0.3f;
    const float fistRelease = 0.5f;
    const float fistFinish = 0.7f;
    const float fistBack = 0.9f;
    const float fistScale = 2.0f;
    const float fullFistTime = fistBack + fistScale;
    const float baseHandLerp = 0.2f;

    bool idleArms = true;

    Vector3 fistStartPosition = Vector3.zero;
    Vector3 fistBuildupPosition = Vector3.zero;
    Vector3 fistTargetPosition = Vector3.zero;
    Vector3 superFistHitStayPosition;
    float superFistTime = 0;

    public Vector3[] armVector = new Vector3[4];

    public bool fistInProgress = false;
    public bool fistHit = false;

    Entity fistTargetEntity;

    bool fistPositionsDirty = true;
    bool finishingUpFist = false;

    Vector3 lastGrabPosition;

    public DustyHandsBehaviour()
    {

    }

    public override List<System.Type> GetIncompatibleBehaviours()
    {
        return null;
    }

    protected override bool UseUpdate()
    {
        return true;
    }

    protected override void Update()
    {
    }

    /// <summary>
    /// Maps superFistTime to a 0..1 progress through one phase by subtracting the summed earlier
    /// phase ends; for example, at 0.4 s, GetNormalTime(0.5, 0.3) gives (0.4-0.3)/(0.5-0.3) = 0.5.
    /// </summary>
    protected float GetNormalTime(float absoluteTime, params float[] offsetValues)
    {
        float offset = offsetValues.Sum();
        return (superFistTime - offset) / (absoluteTime - offset);
    }

    protected override void LateUpdate()
    {
        // Destroyed targets are removed first, so they are never chosen or hit.
        superFist.entitiesToFist.RemoveAll(e => e.Destroyed);
        fistInProgress = superFist.entitiesToFist.Count > 0 || finishingUpFist;
        if (fistInProgress)
        {
            if (fistTargetEntity == null || fistTargetEntity.Destroyed)
            {
                if (superFist.entitiesToFist.Count > 0)
                {
                    // When a new target is needed, the one whose target point is highest on y is
                    // picked.
                    fistTargetEntity = superFist.entitiesToFist.OrderByDescending(e => e.GetComponent<SuperFistTargetComponent>().target.position.y).First();
                }
            }
            // This flag keeps the phases running after the list empties, until the final reset
            // clears it.
            finishingUpFist = true;

            if (superFist.entitiesToFist.Count > 0)
            {
                // The start position is captured once per punch, because the hand keeps moving
                // during the build-up.
                if (fistPositionsDirty)
                {
                    fistPositionsDirty = false;
                    fistStartPosition = handsComponent.rightHandSprite.transform.position;
                }

                fistTargetPosition = fistTargetEntity.GetComponent<SuperFistTargetComponent>().target.position;
                // The wind-up point sits 3 units from the body, on the side away from the target.
                fistBuildupPosition = (viewComponent.View.position - fistTargetPosition).normalized * 3;
            }
            handsComponent.rightHandTarget.right = fistTargetPosition - viewComponent.View.position;

            if (superFistTime <= fistBuildUp)
            { 
                var beforeRelease = fistBuildupPosition + viewComponent.View.position;
                // The hand pulls back with overshoot, and the sprite grows from scale 1 to
                // fistScale.
                handsComponent.rightHandTarget.position = Interpolation.LerpUnclamped(fistStartPosition, beforeRelease, Mathf.Clamp01(Interpolation.Overshoot(GetNormalTime(fistBuildUp), 3)));
                handsComponent.rightHandSprite.transform.localScale = Vector3.one * Mathf.Lerp(1, fistScale, Mathf.Clamp01(GetNormalTime(fistBuildUp)));
            }
            else if (superFistTime <= fistRelease)
            { 
                var percentageOfActionDone = Mathf.Clamp01(Interpolation.Overshoot(Interpolation.Accelerate(GetNormalTime(fistRelease, fistBuildUp)), 3));
                var direction = fistTargetPosition - viewComponent.View.position;
                var beforeRelease = fistBuildupPosition + viewComponent.View.position;
                handsComponent.rightHandTarget.position = Interpolation.LerpUnclamped(beforeRelease, fistTargetPosition, percentageOfActionDone);
                // The hit fires once, when the clamped progress reaches 1, and fistHit blocks it
                // on later frames.
                if (!fistHit && percentageOfActionDone >= 1.0f)
                {
                    if (superFist.entitiesToFist.Count > 0)
                    {
                        MSGer.Post<MSGS.AUDIO_PLAY>(msg => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustyFistRelease", true); });
                        MSGer.Post<MSGS.AUDIO_PLAY>(msg => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustySuperFistImpact", true); });
                        MSGer.Post<MSGS.AUDIO_PLAY>(msg => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustySuperfistBreak", true); });
                        MSGer.Post<MSGS.AUDIO_PLAY>(msg => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustyRetroSuperFistDeath", true); });
                        AttachedEntity.Messager.PostMessage<MSGS.ENABLE_CAMERA_SHAKE>(msg => {msg.Magnitude = 0.5f; msg.FadeOutTime = 0.5f; msg.Duration = 0.5f;});
                        MSGer.Post<MSGS.DUSTY_POW>(msg =>
                        {
                            msg.position = fistTargetPosition;
                        });
                        fistTargetEntity.Messager.PostMessage<MSGS.ENTITY_SUPER_FIST_HIT>(msg =>
                        {
                            msg.dir = direction.normalized;
                            msg.pos = fistTargetEntity.GetComponent<SuperFistTargetComponent>().target.position;
                        });

                        // Removing the hit target lets the next LateUpdate choose another one.
                        superFist.entitiesToFist.Remove(fistTargetEntity); 
                    }
                    fistHit = true;
                    fistPositionsDirty = true;
                }
            }
            else if (superFistTime <= fistFinish)
            { 
                handsComponent.rightHandSprite.transform.localScale = Vector3.one * Mathf.Lerp(fistScale, 1, Mathf.Clamp01(GetNormalTime(fistFinish, fistRelease)));
            }
            else if (superFistTime <= fistBack)
            { 
                // If targets remain, the punch resets during this phase, so the next punch starts
                // without waiting for the final phase.
                if (superFist.entitiesToFist.Count > 0)
                {
                    ResetFist();
                }
            }
            else
            {
                ResetFist();
                fistInProgress = false;
                finishingUpFist = false;
            }

            // Time moves on only while a punch is running, using Pause.DeltaTime rather than
            // Time.deltaTime.
            if (fistInProgress)
                superFistTime += Pause.DeltaTime;
        }
        if (superSpeed.Enabled)
        {
            animationComponent.animator.enabled = true;
        }

        // Path placement runs only when attached and not in super speed; until the hit, the punch
        // owns the right hand's target.
        if (!idleArms && !superSpeed.Enabled)
        {
            HandPathPlacement(handsComponent.leftHandTarget, 90, handsComponent.leftDistance, -0.01f);
            if (!fistInProgress || fistHit)
            {
                HandPathPlacement(handsComponent.rightHandTarget, 90, handsComponent.rightDistance, 0.01f);
            }
        }

        // Idle or super speed gives 0.15; on the attach path the value is 0.2 + 0.8·normAttachPath
        // (0.6 at 0.5), and otherwise 1 snaps the hand.
        var lerpT = idleArms || superSpeed.Enabled ? 0.15f : (pathComponent.OnAttachPath ? baseHandLerp + pathComponent.normAttachPath - pathComponent.normAttachPath * baseHandLerp : 1);
        PlaceHand(handsComponent.leftHandTarget, handsComponent.leftHandSprite.transform, lerpT);
        // For the right hand, 1 snaps it to the punch target before the hit, and 0.1 eases it back
        // afterwards.
        lerpT = fistHit || fistInProgress ? (fistHit ? 0.1f : 1) : lerpT;

        PlaceHand(handsComponent.rightHandTarget, handsComponent.rightHandSprite.transform, lerpT);

        DrawArms();
    }

    void ResetFist()
    {
        fistTargetEntity = null;
        fistHit = false;
        fistPositionsDirty = true;
        superFistTime = 0;
    }

    /// <summary>
    /// Each call moves and turns the sprite by a fraction t of the remaining gap to its target, so
    /// a lower t gives a slower, smoother follow.
    /// </summary>
    public void PlaceHand(Transform toTarget, Transform target, float t)
    {
        target.position = Interpolation.LerpUnclamped(target.position, toTarget.position, t);
        target.rotation = Quaternion.SlerpUnclamped(target.rotation, toTarget.rotation, t);
    }

    /// <summary>
    /// The hand is placed at the path point additionalDistance past the current distance; the path
    /// direction there comes from two samples secondOffsetDistance apart and is turned
    /// normalRotation degrees about z.
    /// </summary>
    public void HandPathPlacement(Transform hand, float normalRotation, float additionalDistance, float secondOffsetDistance)
    {
        var dist = pathComponent.Distance + additionalDistance;
        Vector3 pos = pathComponent.path.GetPositionFromDistance(dist);
        // The opposite signs given for the two hands flip the direction, so after the turn the
        // hands face opposite sides of the path.
        Vector3 secondPosition = pathComponent.path.GetPositionFromDistance(dist - secondOffsetDistance);
        Vector3 dirVector = pos - secondPosition;
        Quaternion rot = Quaternion.AngleAxis(normalRotation, Vector3.forward);
        hand.right = rot * dirVector;
        hand.transform.position = pos;
    }

    public void SetArm(Vectrosity.VectorLine armLine, Transform hand, Transform handBase, Vector3 localBodyOffset)
    {
        // The curve runs from the body centre, out three times the sideways offset, to the hand
        // base, and then 2 units behind the hand along its right axis.
        armVector[0] = viewComponent.View.transform.position;
        armVector[1] = viewComponent.View.transform.position + localBodyOffset * 3;
        armVector[2] = handBase.position;
        armVector[3] = handBase.position - hand.transform.right * 2;

        armLine.MakeCurve(armVector);
        armLine.Draw3D();
    }

    protected void DrawArms()
    {
        // The left arm uses the negated right axis of the visuals, so the two arms leave the body
        // on opposite sides.
        SetArm(handsComponent.leftArm, handsComponent.leftHandSprite.transform, handsComponent.leftBaseHand, -dustyComponent.refs.Visuals.transform.right);
        SetArm(handsComponent.rightArm, handsComponent.rightHandSprite.transform, handsComponent.rightBaseHand, dustyComponent.refs.Visuals.transform.right);
    }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DETACHED>(msg =>
        {
            idleArms = true;
            animationComponent.animator.enabled = true;
        });
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_ATTACHED>(msg =>
        {
            idleArms = false;
            animationComponent.animator.enabled = false;
            Start();
        });
        // On death, hand updates stop, both arm lines are destroyed and the hand sprites are
        // hidden.
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(msg =>
        {
            Stop();
            Vectrosity.VectorLine.Destroy(new Vectrosity.VectorLine[] { handsComponent.rightArm, handsComponent.leftArm });
            SetHandStatus(false);
        });

        // The arm lines must exist before Start, because each LateUpdate draws them.
        handsComponent.rightArm = CreateLine("RightArm");
        handsComponent.leftArm = CreateLine("LeftArm");

        Start();
        SetHandStatus(true);
    }

    public void SetHandStatus(bool toState)
    {
        handsComponent.leftHandSprite.enabled = toState;
        handsComponent.rightHandSprite.enabled = toState;
    }

    public Vectrosity.VectorLine CreateLine(string name)
    {
        var texture = ReferenceGetter.GetReference<Texture>("Arm", false); 
        // Line width scales with screen width against a 1080-pixel base: 24 at 1080 pixels and 48
        // at 2160.
        Vectrosity.VectorLine vectorLine = new Vectrosity.VectorLine(name, new List<Vector3>(60), texture, (Screen.width / 1080.0f) * 24, Vectrosity.LineType.Continuous, Vectrosity.Joins.None);
        vectorLine.textureScale = 3.0f;
        vectorLine.Draw3D();
        vectorLine.rectTransform.GetComponent<Renderer>().sortingOrder = 2;
        return vectorLine;
    }

    protected override void OnPreEntityDetached()
    {
        
    }

    protected override void OnEntityDestroyed()
    {
        
    }

    protected override void OnStarted()
    {
        
    }

    protected override void OnStopped()
    {
        // The scale is restored so that a punch stopped while the fist is enlarged does not leave
        // the hand big.
        handsComponent.rightHandSprite.transform.localScale = Vector3.one;
    }
}
