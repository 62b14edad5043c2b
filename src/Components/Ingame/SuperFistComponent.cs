/*
 * Empty IComponent holding no state; only its type distinguishes it.
 */
using UnityEngine;

public class SuperFistComponent : IComponent
{
	public SuperFistComponent(){}
}
