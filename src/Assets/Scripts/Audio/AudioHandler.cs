/*
 * Keeps a static table of named sound groups and plays them. Groups are added directly or built
 * from everything loaded under Audio/ plus a folder in Resources. Lookups and plays first lazily
 * create a SoundObject template and register it as a pool. Play then takes a SoundObject from the
 * group, makes it follow a transform and applies volume and a randomized pitch.
 */
using System;
using System.Collections.Generic;
using IXVELIX.ObjectPooling;
using UnityEngine;


namespace IXVELIX.Audio
{
	/// <summary>
	/// The AudioHandler is responsible for handling sound groups
	/// A sound group contains a collection of sfx resources located in Resources/Audio/[subdirectory].
	/// The SoundObjects that play them are reused through an ObjectPool.
	/// </summary>
	public static class AudioHandler
	{
		/// <summary>
		/// Used both as the template GameObject's name and as its pool key.
		/// </summary>
		public const string prefabName = "SoundObject";
		static GameObject prefabInstance;

		static Dictionary<string, SoundGroup> soundGroups = new Dictionary<string, SoundGroup> ();
		static string path = "Audio/";

		static void CreatePrefabInstance()
		{
			GameObject obj = new GameObject (prefabName);
			SoundObject source = obj.AddComponent<SoundObject> ();
			source.audioSource = obj.GetComponent<AudioSource> ();
			source.audioSource.spatialBlend = 1;
			source.audioSource.minDistance = 10;

			ObjectPoolHandler.AddPool (prefabName, new Pool (obj), true);
			// Once prefabInstance is set, CheckIfInitialized skips creation until Unity reports
			// the object destroyed.
			prefabInstance = obj;
		}

		public static void AddSoundGroup(SoundGroup soundGroup)
		{
			// Dictionary.Add throws if the group name is already registered.
			soundGroups.Add (soundGroup.groupName, soundGroup);
		}
		public static void CreateSoundGroup(string folder, string groupName, float volume, PlayQueueType queueType)
		{
			UnityEngine.Object[] castArray = Resources.LoadAll(path+folder);
			AudioClip[] convertedArray = Array.ConvertAll(castArray, s => (AudioClip)s);
			soundGroups.Add(
				groupName
			,
				new SoundGroup(
					groupName,
					convertedArray,
					volume,
					queueType
				)
			);
		}
		public static void Play(string playSound, Transform transformToFollow)
		{
			CheckIfInitialized ();

			SoundGroup soundGroup = GetSoundGroup (playSound);
			if (soundGroup == null)
				return;

			SoundObject source = soundGroup.GetSoundObject ();
			source.transformToFollow = transformToFollow;
			source.gameObject.SetActive (true);
			source.audioSource.volume = soundGroup.volume;
			// With pitch 1 and deltaPitch 0.1, the pitch lands anywhere from 0.9 to 1.1.
			source.audioSource.pitch = soundGroup.pitch+UnityEngine.Random.Range(-soundGroup.deltaPitch, soundGroup.deltaPitch);
			source.Play ();
		}
		public static SoundGroup GetSoundGroup(string groupName)
		{
			CheckIfInitialized ();
			SoundGroup group;
			// A missing name leaves group null. After the warning, null is returned, and Play then
			// does nothing.
			soundGroups.TryGetValue(groupName, out group);
			if (group != null) 
			{
				return group;
			}
			Debug.LogWarning("Couldn't find sound group: "+groupName);
			return group;
		}
		
		static void CheckIfInitialized()
		{
			if (prefabInstance == null) 
			{
				CreatePrefabInstance ();
			}
		}
	}
}
