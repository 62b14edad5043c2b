/*
 * When another collider enters the range trigger, finds that object's entity through a
 * ViewEntityReference in its parents and posts START_MAGNET to it, naming this entity and its view
 * transform as the target. Both hands share one enter handler. All four hook handlers and the
 * death listener are added on start and removed on stop, so death ends the behaviour.
 */
using IXVELIX;
using System;
using System.Collections.Generic;

public class WithinRangeBehaviour : EntityBehaviour {
    [FillComponent]
    WithinRangeComponent range { get; set; }
    [FillComponent]
    DustyHandsComponent handsComponent { get; set; }
    [FillComponent]
    ViewComponent viewComponent { get; set; }

    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }

    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnStarted() {
        // Because both hands use the same method, the handler alone cannot tell which hand was
        // touched.
        handsComponent.leftHandCollision.TriggerEnter2D.Add(Hand_TriggerEnter2D);
        handsComponent.rightHandCollision.TriggerEnter2D.Add(Hand_TriggerEnter2D);
        range.collider.TriggerEnter2D.Add(Range_TriggerEnter2D);
        range.collider.TriggerExit2D.Add(Range_TriggerExit2D);

        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(StopFunction);
    }

    protected override void OnStopped() {
        handsComponent.leftHandCollision.TriggerEnter2D.Remove(Hand_TriggerEnter2D);
        handsComponent.rightHandCollision.TriggerEnter2D.Remove(Hand_TriggerEnter2D);
        range.collider.TriggerEnter2D.Remove(Range_TriggerEnter2D);
        range.collider.TriggerExit2D.Remove(Range_TriggerExit2D);
        AttachedEntity.Messager.RemoveListener<MSGS.ENTITY_DEATH>(StopFunction);
    }

    void StopFunction(MSGS.ENTITY_DEATH unused) {
        Stop();
    }

    protected override void Update() {
    }

    protected override void OnEntityAttached() {
    }

    protected override void OnPreEntityDetached() {
    }

    protected override void OnEntityDestroyed() {
    }

    void Range_TriggerEnter2D(UnityEngine.Collider2D obj) {
        // GetComponentInParent checks the collider's own GameObject before its parents, so the
        // reference may sit on the collider itself.
        obj.GetComponentInParent<ViewEntityReference>().entity.Messager.PostMessage((MSGS.START_MAGNET msg) => {
            msg.targetTransform = viewComponent.View;
            msg.targetEntity = AttachedEntity;
        });
    }

    void Range_TriggerExit2D(UnityEngine.Collider2D obj) {
    }

    void Hand_TriggerEnter2D(UnityEngine.Collider2D obj) {
    }
}
