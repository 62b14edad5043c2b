/*
 * Holds an inventory item's type, unique id and quantity.
 */
using UnityEngine;

public class RRItemComponent : IComponent
{
	public RRItemType itemType;
	public string uniqueID = string.Empty;
	public int quantity = 0;
}
