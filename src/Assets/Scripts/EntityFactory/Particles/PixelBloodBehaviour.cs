/*
 * Shows a burst of pixel blood when the entity receives an ENTITY_SUPER_FIST_HIT message. Each hit
 * takes four PixelBlood objects from the object pool. Each one is placed at the hit position,
 * given the hit direction and the entity's blood colour, and then activated.
 */
using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling.Pools;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PixelBloodBehaviour : EntityBehaviour {
    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }
    [FillComponent]
    PixelBloodComponent pixelBloodComponent { get; set; }

    [FillComponent]
    ViewComponent viewComponent { get; set; }

    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnStarted() {
    }

    protected override void Update() {
        base.Update();
    }

    protected override void OnStopped() {
    }
    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_SUPER_FIST_HIT>(OnHit);
    }

    public void OnHit(MSGS.ENTITY_SUPER_FIST_HIT msg) {

        for (int i = 0; i < 4; i++) {
            // Looked up by the pool name "PixelBlood". One object is taken per loop pass, so each
            // hit draws four.
            PixelBlood PB = IXVELIX.ObjectPooling.ObjectPoolHandler.Get<PixelBlood>("PixelBlood");
            PB.transform.position = msg.pos;
            PB.Enable(msg.dir, pixelBloodComponent.color);
            // Activated last, so the object is first shown already moved to the hit point and
            // configured.
            PB.gameObject.SetActive(true);
        }
    }

    protected override void OnPreEntityDetached() {

    }

    protected override void OnEntityDestroyed() {

    }
}
