/*
 * Copies values from entity components onto UI components by reflection. Each GUIEntityData entry
 * names a GUI component type and property, plus an entity component type and property. SetupEntity
 * reads each source value and assigns it to the target.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System;



[Serializable]
public class GUIEntity : MonoBehaviour
{

	public List<GUIEntityData> test = new List<GUIEntityData>();

	public Entity Entity { set { SetupEntity(value); } }

	public void SetupEntity(Entity ent)
	{
		foreach(GUIEntityData ComponentConnection in test)
		{
			// GetComponent takes the type name as a string here. The First calls below throw if
			// the property or type name matches nothing.
			Component componentToChange = ComponentConnection.GUIObject.GetComponent(ComponentConnection.GUIComponent);
			Type componentType = componentToChange.GetType();
			var setProperty = componentType.GetProperties().First(p => p.Name == ComponentConnection.GUIComponentProperty);

			// Types are looked up by simple name in Main's assembly, and the first match is used.
			Type entityType = Assembly.GetAssembly(typeof(Main)).GetTypes().First(t => t.Name == ComponentConnection.EntityComponentType);
			var getProperty = entityType.GetProperties().FirstOrDefault(p => p.Name == ComponentConnection.EntityComponentProperty);

			if(getProperty == null)
			{
				Debug.LogError("ERROR: Entity [" + ent.name + "] with attribute [" + entityType + "] has no property [" + ComponentConnection.EntityComponentProperty + "]");
				continue;
			}

			IComponent att = ent.GetComponent(entityType);

			if(att == null)
			{
				Debug.LogError("ERROR: Entity ["+ent.name+"] has no attribute of type ["+entityType+"]");
				continue;
			}

			object val = getProperty.GetValue(att,null);

			// A null value is logged and skipped, so the GUI property keeps its previous value.
			if(val == null)
			{
				Debug.LogError("ERROR: Was unable to get ["+entityType.Name+"."+getProperty.Name+"] from ["+ent.name+"]");
				continue;
			}

			setProperty.SetValue(componentToChange, val, null);
		}
	}
}

[Serializable]
public class GUIEntityData
{
	public GameObject GUIObject;

	public string GUIComponent = "Image";
	public string GUIComponentProperty = string.Empty;

	public String EntityComponentType = string.Empty;
	public String EntityComponentProperty = string.Empty;

	public bool foldedOut = true;
}
