/*
 * Holds the enemy and reward point amounts for a path.
 */
using UnityEngine;

public class PathPointBuyComponent : IComponent
{
	public float EnemyPoints;
	public float RewardPoints;
}
