/*
 * Destroys its entity once the main camera's y position exceeds the tracked target's y by more
 * than REMOVE_DISTANCE, checked every frame.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class RemoveOutOfCameraBehaviour : EntityBehaviour {
    const float REMOVE_DISTANCE = 100;

    public override List<Type> GetIncompatibleBehaviours() {
        List<Type> t = new List<Type>();
        t.Add(typeof(CameraFollowBehaviour));
        return t;
    }

    protected override bool UseUpdate() {
        return true;
    }

    [FillComponent] RemoveOutOfCameraComponent comp { get; set; }

    protected override void Update() {
        // Without a target or a main camera, the frame only logs and skips removal, and the check
        // repeats next frame.
        if (comp.removeOutOfCameraTarget == null) {
            Debug.Log("Entity " + attachedEntity.name.Brackets().Color(Color.red) + " has no VIEW");
        }
        else if(Camera.main == null) {
            Debug.Log("What this shit? " + AttachedEntity.name.Brackets().Color(Color.red) + " has no camera");
        }
        else {
            float diff;
            // Example: a camera y of 250 and a target y of 140 give 110, which is over 100, so the
            // entity is destroyed.
            diff = Camera.main.transform.position.y - comp.removeOutOfCameraTarget.position.y;
            if (diff > REMOVE_DISTANCE) {
                AttachedEntity.Destroy();
            }
        }
    }
}
