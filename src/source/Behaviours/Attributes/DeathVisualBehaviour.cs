/*
 * On entity death, plays the death particles and hides every listed renderer. After the particles'
 * start lifetime in seconds, it destroys the entity if the component allows it. Destroying the
 * entity cancels any pending wait and turns the renderers back on.
 */
using UnityEngine;
using IXVELIX.Messages;

public class DeathVisualBehaviour : EntityBehaviour
{
    [FillComponent]
    DeathVisualComponent deathVisuals { get; set; }

    Animator animator;
    DelayedTrigger delayedTrigger = new DelayedTrigger();

    public DeathVisualBehaviour()
    {

    }

    protected override bool UseUpdate()
    {
        return false;
    }   

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(PlayDeathParticles);
    }

    protected void PlayDeathParticles(MSG unused)
    {
        deathVisuals.deathParticles.Play();
        SetRenderState(false);        

        // The delay equals the particles' start lifetime; with a lifetime of 2, destruction is
        // requested 2 seconds after death.
        delayedTrigger.StartWaiter(DelayedCallback, deathVisuals.deathParticles.startLifetime, null);
    }

    void DelayedCallback()
    {
        if(deathVisuals.destroyEntityAfterParticles)
            AttachedEntity.Destroy();
    }

    /// <summary>
    /// A cancelled wait never reaches DelayedCallback, so destruction from elsewhere is not
    /// requested a second time.
    /// </summary>
    protected override void OnEntityDestroyed()
    {
        if (delayedTrigger.IsRunning)
            delayedTrigger.CancelWaiter();

        SetRenderState(true);
    }

    /// <summary>
    /// Applies the same enabled state to each renderer in the component's array; an empty array
    /// changes nothing.
    /// </summary>
    void SetRenderState(bool toState)
    {
        for (int i = 0; i < deathVisuals.renders.Length; i++)
        {
            deathVisuals.renders[i].enabled = toState;
        }
    }
}
