using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Caches loaded assets per requested type and path, so each path is loaded from Resources at most
/// once per type for the whole session.
/// </summary>
public static class ReferenceGetter
{
    private static Dictionary<System.Type, Dictionary<string, Object>> referencePools = new Dictionary<System.Type, Dictionary<string, Object>>();
    private static Dictionary<System.Type, Dictionary<string, Object[]>> referencesPools = new Dictionary<System.Type, Dictionary<string, Object[]>>();
    private static bool isAtlasLoaded = false;

    public static T GetReference<T>(string pathName, bool createInstance = false) where T : UnityEngine.Object
    {
        // Puts every sprite of both atlases into the Sprite pool once, keyed by sprite name,
        // before any lookup.
        LoadAtlas();
        var referencePool = GetOrCreatePool<T>();
        return GetInstance<T>(referencePool, pathName, createInstance);
    }

    private static Dictionary<string, Object> GetOrCreatePool<T>()
    {
        Dictionary<string, Object> referencePool;
        if (!referencePools.TryGetValue(typeof(T), out referencePool))
        {
            referencePool = new Dictionary<string, Object>();
            referencePools.Add(typeof(T), referencePool);
        }
        return referencePool;
    }

    private static void LoadAtlas()
    {
        if(!isAtlasLoaded)
        {
            GetSpriteFromAtlas("Atlas/GUIAtlas", string.Empty);
            GetSpriteFromAtlas("Atlas/EnemyAtlas", string.Empty);

            isAtlasLoaded = true;
        }
    }

    private static T GetInstance<T>(Dictionary<string, Object> referencePool, string pathName, bool createInstance) where T : UnityEngine.Object
    {
        Object reference;
        // A null result from Resources.Load is cached as well, so a missing path is never retried.
        if (!referencePool.TryGetValue(pathName, out reference))
        {
            reference = UnityEngine.Resources.Load(pathName, typeof(T));
            // This applies only on the first load; later calls return the same cached instance
            // whatever createInstance says.
            if (createInstance) reference = CreateInstance(reference);
            referencePool.Add(pathName, reference);
        }
        return (T)reference;
    }

    public static Sprite GetSpriteFromAtlas(string atlasPath, string spriteName)
    {
        var atlasPool = GetOrCreatePool<Sprite>();

        Object reference;
        // On a miss the whole atlas is loaded and every unseen sprite name is pooled, with the
        // first name kept on duplicates. The returned sprite is the last one whose name contains
        // spriteName, or null if none does. This pool is shared with GetReference<Sprite>, so path
        // keys and sprite-name keys live in one dictionary.
        if (!atlasPool.TryGetValue(spriteName, out reference))
        {
            Sprite[] referencesToAdd = Resources.LoadAll<Sprite>(atlasPath);
            for (int i = 0; i < referencesToAdd.Length; i++)
            {
                if (!atlasPool.ContainsKey(referencesToAdd[i].name))
                    atlasPool.Add(referencesToAdd[i].name, referencesToAdd[i]);
                if(referencesToAdd[i].name.Contains(spriteName))
                    reference = referencesToAdd[i];
            }
        }
        return (Sprite)reference;
    }

    public static T[] GetReferences<T>(string folderPath, bool createInstance = false) where T : UnityEngine.Object
    {
        LoadAtlas();
        Dictionary<string, Object[]> referencePool;
        if (!referencesPools.TryGetValue(typeof(T), out referencePool))
        {
            referencePool = new Dictionary<string, UnityEngine.Object[]>();
            referencesPools.Add(typeof(T), referencePool);
        }

        Object[] referencesArray;
        // The cached array itself is returned, so every caller shares it.
        if (!referencePool.TryGetValue(folderPath, out referencesArray))
        {
            referencesArray = UnityEngine.Resources.LoadAll<T>(folderPath);
            if (createInstance) referencesArray = CreateInstances(referencesArray);
            referencePool.Add(folderPath, referencesArray);
        }
        return (T[])referencesArray;
    }

    public static string[] GetReferenceNames<T>(string folderPath) where T : UnityEngine.Object
    {
        var references = GetReferences<T>(folderPath, false);
        if (references.Length > 0)
        {
            return references.Select(GetName).ToArray();
        }
        return new string[0];
    }

	private static Object[] CreateInstances(Object[] sources)
	{
		for (var i = 0; i< sources.Length; i++)
		{
			// Entries are replaced in place, so the array holds the instances, not the loaded
			// sources.
			sources[i] = CreateInstance(sources[i]);
		}
		return sources;
	}

	private static Object CreateInstance(Object source)
	{
		return Object.Instantiate(source);
	}

    private static string GetName<T>(T x) where T : Object { return x.name; }
}
