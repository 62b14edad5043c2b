/*
 * A pooled audio object that plays out its group's clip. Initialize must run before Play, because
 * it fetches the AudioSource and builds the coroutine wrapper once for reuse. The routine follows
 * a transform, then hands the object back to its group and to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IXVELIX.ObjectPooling;
using IXVELIX.Coroutines;
using IXVELIX.Audio;

[RequireComponent(typeof(AudioSource))]
public class SoundObject : MonoBehaviour
{
	public SoundGroup group;
	[HideInInspector]
	public AudioSource audioSource;
	CoroutineWrapper playRoutine;

	public Transform transformToFollow;

	public void Initialize()
    {
		if(audioSource == null)
        {
			Debug.Log("What");
			audioSource = gameObject.GetComponent<AudioSource>();
        }

		if (playRoutine == null)
        {
			playRoutine = new CoroutineWrapper(PlayRoutine());
        }

    }
	public void Play()
	{
		if (!playRoutine.isRunning)
		{
			playRoutine.Start();
		}
	}
	IEnumerable PlayRoutine()
	{
		float t = 0;
		while(t < audioSource.clip.length)
        {
			if(transformToFollow != null)
            {
				transform.position = transformToFollow.position;
			}

			t += Time.deltaTime;
			yield return null;
        }

		// Release therefore comes after two clip lengths in total, e.g. about 4 s for a 2 s clip.
		yield return new WaitForSeconds(audioSource.clip.length);
		StopPlaying();
	}
	void StopPlaying()
	{
		playRoutine.Stop();
		group.StopSoundObject(this);
		ObjectPoolHandler.Release(gameObject);
		gameObject.SetActive(false);
	}
}
