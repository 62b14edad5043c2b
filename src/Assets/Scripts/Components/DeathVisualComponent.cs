/*
 * Holds death particles, the sprite renderers, and whether the entity is destroyed afterwards
 * (true by default).
 */
using UnityEngine;

public class DeathVisualComponent : IComponent
{
	public ParticleSystem deathParticles;
	public SpriteRenderer[] renders;
	public bool destroyEntityAfterParticles = true;
}
