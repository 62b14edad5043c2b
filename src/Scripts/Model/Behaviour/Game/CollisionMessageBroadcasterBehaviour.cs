/*
 * Routes 2D collision and trigger events from the component's hook to the actions registered in
 * collisionMessages, keyed first by event type and then by the other object's tag. The four hook
 * handlers are added in OnStarted and removed in OnStopped, so events arrive only while the
 * behaviour runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionMessageBroadcasterBehaviour : EntityBehaviour {

    [FillComponent]
    CollisionBroadcasterComponent collisionComponent { get; set; }

    public System.Action collisionEnter2DCallback;

    protected override bool UseUpdate() { return false; }

    /// <summary>
    /// The same method group is passed to Add and Remove, and delegates built from the same method
    /// on the same instance compare equal, which lets unhooking find them.
    /// </summary>
    void OnCollisionEnter(Collision2D col) {
        ColliderEvent(CollisionEventType.OnColliderEnter, col.gameObject.tag);
    }

    void OnCollisionExit(Collision2D col) {
        ColliderEvent(CollisionEventType.OnColliderExit, col.gameObject.tag);
    }

    void OnTriggerEnter(Collider2D col) {
        ColliderEvent(CollisionEventType.OnTriggerEnter, col.gameObject.tag);
    }

    void OnTriggerExit(Collider2D col) {
        ColliderEvent(CollisionEventType.OnTriggerExit, col.gameObject.tag);
    }

    protected override void OnStarted() {
        collisionComponent.collisionHook.CollisionEnter2D.Add(OnCollisionEnter);
        collisionComponent.collisionHook.CollisionExit2D.Add(OnCollisionExit);
        collisionComponent.collisionHook.TriggerEnter2D.Add(OnTriggerEnter);
        collisionComponent.collisionHook.TriggerExit2D.Add(OnTriggerExit);
    }

    protected override void OnStopped() {
        collisionComponent.collisionHook.CollisionEnter2D.Remove(OnCollisionEnter);
        collisionComponent.collisionHook.CollisionExit2D.Remove(OnCollisionExit);
        collisionComponent.collisionHook.TriggerEnter2D.Remove(OnTriggerEnter);
        collisionComponent.collisionHook.TriggerExit2D.Remove(OnTriggerExit);
    }

    void ColliderEvent(CollisionEventType collisionType, string tag) {
        Dictionary<string, List<System.Action>> dict;

        // A missing event type or a missing tag means nothing is registered, and the event is
        // dropped. For example, a trigger enter from an object tagged "Enemy" runs only the
        // actions in that type's "Enemy" list, in list order.
        if (collisionComponent.collisionMessages.TryGetValue(collisionType, out dict)) {
            List<System.Action> messages;

            if (dict.TryGetValue(tag, out messages)) {
                for (int i = 0; i < messages.Count; i++) {
                    messages[i].Invoke();
                }
            }
        }
    }
}
