/*
 * Handles the swinger's death the same way as the patroller's. On attach, the line renderer is
 * enabled and drawn white at both ends. On death, IsAlive is set to false on the animator and a
 * handler joins the OnAnimDeath callback. When the death animation reports completion, the handler
 * removes itself and destroys the entity.
 */
using UnityEngine;
using System.Collections.Generic;
using IXVELIX.Messages;

public class SwingerDeathBehaviour : EntityBehaviour
{
    [FillComponent]
    public SwingerComponent swinger { get; set; }

    Color c;

    public SwingerDeathBehaviour()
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

    protected override void OnEntityDestroyed()
    {
        
    }

    bool deathAnimationStarted;

    protected override void Update()
    {
        
    }

    void ResetColor()
    {
        swinger.references.lineRenderer.enabled = true;
        c = Color.white;
        // SetColors takes a start and an end color; passing white for both draws the whole line in
        // one color.
        swinger.references.lineRenderer.SetColors(c, c);
    }

    void OnDeath(MSG unused)
    {   
        swinger.references.animator.SetBool("IsAlive", false);
        // A handler is added for each death message received, and each call of the completion
        // handler removes one.
        swinger.references.animator.GetBehaviour<OnAnimDeath>().OnDeathCalback += OnDeathAnimationComplete;
    }

    int idleHash;

    void OnDeathAnimationComplete()
    {
        // Without an attached entity, the handler neither unsubscribes nor destroys anything.
        if (AttachedEntity != null)
        {
            swinger.references.animator.GetBehaviour<OnAnimDeath>().OnDeathCalback -= OnDeathAnimationComplete;
            AttachedEntity.Destroy();
        }  
    }
}
