/*
 * Holds an entity's name string.
 */
using UnityEngine;

public class NameComponent : IComponent
{
	public string name;
}
