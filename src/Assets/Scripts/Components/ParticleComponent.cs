/*
 * Holds a ParticleSystem, set by the constructor, and a Play flag.
 */
using UnityEngine;

public class ParticleComponent : IComponent
{

    public ParticleComponent(ParticleSystem particles)
    {
        Particles = particles;
    }

    public bool Play { get; set; }

    public ParticleSystem Particles { get; set; }
}
