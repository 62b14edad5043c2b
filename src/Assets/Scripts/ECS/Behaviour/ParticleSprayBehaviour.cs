/*
 * Plays an entity's particle system when the entity gets its attached message and stops it on
 * detach. Every frame it sets the emission rate from the entity's speed.
 */
using UnityEngine;

public class ParticleSprayBehaviour : EntityBehaviour
{
    protected override bool UseUpdate()
    {
        return true;
    }

    public override System.Collections.Generic.List<System.Type> GetIncompatibleBehaviours()
    {
        var list = new System.Collections.Generic.List<System.Type>();
        list.Add(typeof(FloatBehaviour));
        return list;
    }

    [FillComponent]
    public ParticleComponent ParticleComponent { get; set; }

    [FillComponent]
    public SpeedComponent SpeedComponent { get; set; }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener((MSGS.ENTITY_ATTACHED msg) =>
        {
            Start();
        });
        AttachedEntity.Messager.AddListener((MSGS.ENTITY_DETACHED msg) =>
        {
            Stop();
        });
    }

    protected override void OnStarted()
    {
        ParticleComponent.Particles.Play();
    }

    protected override void Update()
    {
        var emissionModule = ParticleComponent.Particles.emission;
        // The emission rate rises in a straight line with speed. A speed of 4 gives a constant
        // rate of 20. A speed of zero gives no new particles, but the system keeps playing.
        emissionModule.rate = new ParticleSystem.MinMaxCurve(SpeedComponent.Speed * 5);
    }

    protected override void OnStopped()
    {
        ParticleComponent.Particles.Stop();
    }
}
