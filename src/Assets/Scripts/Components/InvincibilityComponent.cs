/*
 * Tracks the invincibility time left, clamped at 0; the entity is vulnerable only once it reaches
 * 0.
 */
using UnityEngine;

public class InvincibilityComponent : IComponent
{
	public const float INVUL_TIME_ON_HIT = 1f;
	
	public bool IsVulnerable
	{
		get
		{
			return InvincibilityTimeLeft <= 0f;
		}
	}

	private float invincibilityTimeLeft;
	public float InvincibilityTimeLeft
	{
		get { return invincibilityTimeLeft; }
		set {
			invincibilityTimeLeft = Mathf.Max(value, 0f);
		}
	}
}
