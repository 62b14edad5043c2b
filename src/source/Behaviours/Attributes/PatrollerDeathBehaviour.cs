/*
 * On death, hides the patroller's line renderer, sets the animator's IsAlive flag to false and
 * waits for the OnAnimDeath behaviour's callback. When that callback fires, the handler
 * unsubscribes itself and destroys the entity. The update, color-reset and destroy hooks have
 * empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;
using IXVELIX.Messages;

public class PatrollerDeathBehaviour : EntityBehaviour
{
    [FillComponent]
    public PatrollerComponent patroller { get; set; }

    Color c;

    public PatrollerDeathBehaviour()
    {

    }

    protected override bool UseUpdate()
    {
        return true;
    }

    public override List<System.Type> GetIncompatibleBehaviours()
    {
        return null;
    }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(msg => OnDeath(msg));

        ResetColor();
    }

    protected override void Update()
    {
        
    }

    private void ResetColor()
    {

    }

    protected override void OnEntityDestroyed()
    {
        
    }

    void OnDeath(MSG unused)
    {
        patroller.references.lineRenderer.enabled = false;

        patroller.references.animator.SetBool("IsAlive", false);
        // GetBehaviour looks up the OnAnimDeath state behaviour on the animator's controller. The
        // completion handler looks it up again to remove this same handler.
        patroller.references.animator.GetBehaviour<OnAnimDeath>().OnDeathCalback += OnDeathAnimationComplete;
    }

    void OnDeathAnimationComplete()
    {
        // Skips unsubscribing and destruction if the behaviour is no longer attached to an entity
        // when the animation ends.
        if (AttachedEntity != null)
        {
            patroller.references.animator.GetBehaviour<OnAnimDeath>().OnDeathCalback -= OnDeathAnimationComplete;
            AttachedEntity.Destroy();
        }
    }
}
