using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Scans every loaded assembly for [SaveLoad] members and loads each registered path from disk into
/// its static field.
/// </summary>
[InitializeClass(-2)]
public class SaveLoad
{
	public class RegisteredSerializableObject
	{
		public FieldInfo field;

		public Dictionary<SaveLoadCallback, List<MethodInfo>> callbackDic = new Dictionary<SaveLoadCallback, List<MethodInfo>>();

		/// <summary>
		/// Runs the Load callbacks registered for this path; called once the field has been set.
		/// </summary>
		public void OnSuccese()
		{
			InitiateCallbacks(SaveLoadCallback.Load);
		}

		/// <summary>
		/// Runs the Failure callbacks when the file is missing or can't be read.
		/// </summary>
		public void OnFailed()
		{
			InitiateCallbacks(SaveLoadCallback.Failure);
		}

		public void InitiateCallbacks(SaveLoadCallback callbackType)
		{
			List<MethodInfo> callbacks;
			if (callbackDic.TryGetValue(callbackType, out callbacks))
			{
				for (int i = 0; i < callbacks.Count; i++)
				{
					// Null target and null arguments, so each callback must be a static method
					// with no parameters.
					callbacks[i].Invoke(null, null);
				}
			}
		}
	}

	public static Dictionary<string, RegisteredSerializableObject> registeredObjects = new Dictionary<string, RegisteredSerializableObject>();

	[InitializeMethod]
	public static void Initialize()
	{
		// Every type is registered before anything loads, so callbacks declared on other types or
		// in other assemblies are already attached when a path loads.
		Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
		foreach (Assembly assembly in assemblies)
		{
			foreach (Type type in assembly.GetTypes())
			{
				object[] customAttributes = type.GetCustomAttributes(typeof(SaveLoadClass), inherit: true);
				if (customAttributes.Length <= 0)
				{
					continue;
				}
				// GetFields and GetMethods without binding flags return public members only.
				FieldInfo[] fields = type.GetFields();
				foreach (FieldInfo field in fields)
				{
					HandleAttribute(field);
				}
				MethodInfo[] methods = type.GetMethods();
				foreach (MethodInfo method in methods)
				{
					HandleAttribute(method);
				}
			}
		}
		foreach (KeyValuePair<string, RegisteredSerializableObject> registeredObject in registeredObjects)
		{
			if (registeredObject.Value.field != null)
			{
				// A missing file and a failed read both give null, so both run the Failure
				// callbacks.
				object value = LoadObject<object>(registeredObject.Key, registeredObject.Value.field.FieldType);
				if (value != null)
				{
					// A null target means the field must be static.
					registeredObject.Value.field.SetValue(null, value);
					registeredObject.Value.OnSuccese();
				}
				else
				{
					registeredObject.Value.OnFailed();
				}
			}
			else
			{
				// A path with only callbacks and no field is reported here and never loaded.
				Debug.LogError("No object field were found for " + registeredObject.Key + " to store its data");
			}
		}
	}

	private static void HandleAttribute(MemberInfo member)
	{
		object[] customAttributes = member.GetCustomAttributes(inherit: true);
		for (int i = 0; i < customAttributes.Length; i++)
		{
			if (!(customAttributes[i] is SaveLoadAttribute))
			{
				continue;
			}
			SaveLoadAttribute saveLoadAttribute = (SaveLoadAttribute)customAttributes[i];
			// Members sharing a path share one entry. If several fields name the same path, the
			// last one seen wins.
			if (!registeredObjects.TryGetValue(saveLoadAttribute.path, out RegisteredSerializableObject registered))
			{
				registered = new RegisteredSerializableObject();
				registeredObjects.Add(saveLoadAttribute.path, registered);
			}
			if (member is FieldInfo)
			{
				registered.field = (FieldInfo)member;
			}
			else if (member is MethodInfo)
			{
				// Any SaveLoadAttribute on a method is cast to SaveLoadMethod, so a method may
				// carry only that kind.
				SaveLoadMethod saveLoadMethod = (SaveLoadMethod)saveLoadAttribute;
				if (!registered.callbackDic.TryGetValue(saveLoadMethod.callbackType, out List<MethodInfo> callbacks))
				{
					callbacks = new List<MethodInfo>();
					registered.callbackDic.Add(saveLoadMethod.callbackType, callbacks);
				}
				callbacks.Add((MethodInfo)member);
			}
		}
	}

	public static List<Type> GetKnownTypes()
	{
		List<Type> list = new List<Type>();
		list.Add(typeof(IEnumerable<string>));
		return list;
	}

	public static T LoadObject<T>(string path, Type type, bool ifNullCreateNew = false)
	{
		// Paths are relative to persistentDataPath.
		path = Application.persistentDataPath + "/" + path;
		if (File.Exists(path))
		{
			try
			{
				using (FileStream stream = File.Open(path, FileMode.Open))
				{
					DataContractSerializer dataContractSerializer = new DataContractSerializer(type);
					return (T)dataContractSerializer.ReadObject(stream);
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				// A read failure returns default even when ifNullCreateNew is set. Only a missing
				// file creates a new instance.
				return default(T);
			}
		}
		if (ifNullCreateNew)
		{
			// Built from T, not from the type argument, so T needs a public parameterless
			// constructor.
			return (T)Activator.CreateInstance(typeof(T));
		}
		return default(T);
	}

	public static void SaveObject(string path, object data)
	{
		path = Application.persistentDataPath + "/" + path;
		// The data goes to a ".tmp" file first, and only a finished write replaces the real file.
		using (FileStream stream = File.Create(path + ".tmp"))
		{
			DataContractSerializer dataContractSerializer = new DataContractSerializer(data.GetType());
			dataContractSerializer.WriteObject(stream, data);
		}
		ReplaceWithTemporary(path);
		Debug.Log("Saved to " + path);
	}

	// Puts the file written beside path (path + ".tmp") in its place, so a failed write leaves the previous file as it was.
	public static void ReplaceWithTemporary(string path)
	{
		if (File.Exists(path))
		{
			// A null backup name means no backup copy is kept.
			File.Replace(path + ".tmp", path, null);
		}
		else
		{
			File.Move(path + ".tmp", path);
		}
	}
}
