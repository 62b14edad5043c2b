/*
 * Holds a named set of clips and hands out pooled SoundObjects set to the next clip, picked at
 * random or in turn. Volume persists in PlayerPrefs under the group name. A list tracks the
 * sources handed out until each SoundObject reports that it has stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using IXVELIX.ObjectPooling;


namespace IXVELIX.Audio
{
	[System.Serializable]
	public class SoundGroup
	{
		public string groupName;
		public PlayQueueType playQueueType;

		public AudioClip[] listOfClips;


		List<SoundObject> activeSources;
		int clipIndex;

		public float volume;

		public float deltaPitch;
		public float pitch = 1;
		public SoundGroup(string groupName, AudioClip[] clips, float volume, PlayQueueType playQueueType)
		{
			this.groupName = groupName;
			// A saved value wins over the volume argument. The first time a group name is seen,
			// the argument is saved.
			if (PlayerPrefs.HasKey(groupName))
			{
				this.volume = PlayerPrefs.GetFloat(groupName);
			} else
            {
				this.volume = volume;
				PlayerPrefs.SetFloat(groupName, this.volume);
			}

			listOfClips = clips;
			this.playQueueType = playQueueType;
		}
		public SoundObject GetSoundObject()
		{
			SoundObject source = ObjectPoolHandler.Get<SoundObject>("SoundObject");
			source.group = this;

			AudioClip clip;

			if(playQueueType == PlayQueueType.RandomSequence)
            {
				clip = listOfClips[UnityEngine.Random.Range(0, listOfClips.Length)];

			}else
            {
				// In-order play wraps around, e.g. with 3 clips the indexes go 0, 1, 2, 0.
				clip = listOfClips[clipIndex];
				clipIndex++;
				if(clipIndex >= listOfClips.Length)
                {
					clipIndex = 0;
                }
            }

			source.Initialize();

			source.audioSource.clip = clip;
			if(activeSources == null)
				activeSources = new List<SoundObject>();
			activeSources.Add(source);


			return source;
		}
		public void StopSoundObject(SoundObject soundObject)
		{
			activeSources.Remove(soundObject);
		}


	}
}
