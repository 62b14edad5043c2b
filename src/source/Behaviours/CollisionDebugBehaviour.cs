/*
 * Writes 2D trigger and collision enter and exit events to the Unity console, naming the other
 * object involved. The collider component comes in through the constructor rather than through a
 * filled attribute. Four handlers are added to the collider's hook lists when the behaviour starts
 * and removed when it stops. Events are therefore logged only while the behaviour runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionDebugBehaviour : EntityBehaviour
{
    /// <summary>
    /// Has no FillComponent attribute, so its value comes only from the constructor and must be
    /// non-null by the time OnStarted runs.
    /// </summary>
    ColliderComponent colliderComponent { get; set; }

    public CollisionDebugBehaviour(ColliderComponent collider)
    {
        this.colliderComponent = collider;
    }

    protected override bool UseUpdate()
    {
        return false;
    }

    protected override void OnStarted()
    {
        colliderComponent.Hook.TriggerEnter2D.Add(Hook_TriggerEnter2D);
        colliderComponent.Hook.TriggerExit2D.Add(Hook_TriggerExit2D);

        colliderComponent.Hook.CollisionExit2D.Add(Hook_CollisionExit2D);
        colliderComponent.Hook.CollisionEnter2D.Add(Hook_CollisionEnter2D);
    }

    /// <summary>
    /// Removes the same four method groups that OnStarted added.
    /// </summary>
    protected override void OnStopped()
    {
        colliderComponent.Hook.TriggerEnter2D.Remove(Hook_TriggerEnter2D);
        colliderComponent.Hook.TriggerExit2D.Remove(Hook_TriggerExit2D);
        colliderComponent.Hook.CollisionEnter2D.Remove(Hook_CollisionEnter2D);
        colliderComponent.Hook.CollisionExit2D.Remove(Hook_CollisionExit2D);
    }

    void Hook_CollisionEnter2D(Collision2D obj)
    {
        // obj.gameObject is the other object in the contact, not the one that owns this collider.
        Debug.Log("CollisionEnter2D with " + obj.gameObject.name);
    }

    void Hook_CollisionExit2D(Collision2D obj)
    {
        Debug.Log("CollisionExit2D with " + obj.gameObject.name);
    }

    void Hook_TriggerEnter2D(Collider2D obj)
    {
        Debug.Log("TriggerEnter2D with " + obj.gameObject.name);
    }

    void Hook_TriggerExit2D(Collider2D obj)
    {
        Debug.Log("TriggerExit2D with " + obj.gameObject.name);
    }
}
