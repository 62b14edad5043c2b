/*
 * Marker attributes for the save/load system: one tags classes, one tags fields or properties, and
 * one tags methods. The field and method kinds carry a path string, and the method kind also
 * carries a callback type.
 */
using System;
using UnityEngine;

public class SaveLoadAttribute : Attribute
{
	public string path = string.Empty;

	public SaveLoadAttribute(string path)
	{
		// An empty or null path is only logged and is still stored.
		if (string.IsNullOrEmpty(path))
		{
			Debug.Log("No path were assigned to attribute: " + GetType());
		}
		this.path = path;
	}
}
[AttributeUsage(AttributeTargets.Class)]
public class SaveLoadClass : Attribute
{
}
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class SaveLoadObject : SaveLoadAttribute
{
	public SaveLoadObject(string path)
		: base(path)
	{
	}
}
[AttributeUsage(AttributeTargets.Method)]
public class SaveLoadMethod : SaveLoadAttribute
{
	public SaveLoadCallback callbackType;

	public SaveLoadMethod(string path, SaveLoadCallback callbackType)
		: base(path)
	{
		this.callbackType = callbackType;
	}
}
