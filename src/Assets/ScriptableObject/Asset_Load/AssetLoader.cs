/*
 * Caches Resources assets by type and name. Initialize loads the Textures, Materials and Meshes
 * folders into one container per asset type, and Get looks an asset up first by type and then by
 * name. Calling Get before Initialize, or with an unknown name, throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AssetLoader
{

	public static void Initialize () 
	{
		LoadObject<Sprite>("Textures");
		LoadObject<Material>("Materials");
		LoadObject<Mesh>("Meshes");
	}

	private static Dictionary<System.Type, LoadedResourceContainer> containerDic = new Dictionary<System.Type, LoadedResourceContainer>();

	public static T Get<T>(string objectName) where T : UnityEngine.Object
	{
		return containerDic[typeof(T)].Get<T>(objectName);
	}
	private static void LoadObject<T>(string folderName) where T:UnityEngine.Object
	{
		if(containerDic.ContainsKey(typeof(T)))
        {
			containerDic[typeof(T)].Load<T>(folderName);
		}else
        {
			LoadedResourceContainer container = new LoadedResourceContainer();
			container.Load<T>(folderName);
			containerDic.Add(typeof(T), container);
        }
	}

	class LoadedResourceContainer
	{
		Dictionary<string, UnityEngine.Object> objectDic = new Dictionary<string, Object>();
		public void Load<T>(string path) where T : UnityEngine.Object
		{
			T[] objectList = Resources.LoadAll<T>(path);
			for (int i = 0; i < objectList.Length; i++)
			{
				// Names are the keys, so two assets of one type with the same name throw on Add,
				// and so does loading a folder twice.
				objectDic.Add(objectList[i].name, objectList[i]);
			}
		}
		public T Get<T>(string spriteName) where T:UnityEngine.Object
		{
			return (T)objectDic[spriteName];
		}
	}
}
