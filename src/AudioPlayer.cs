/*
 * Plays an AudioConfig's clips through an AudioSource added to the main camera, and a coroutine
 * sets pitch, clip choice, fades and distance attenuation every frame. Play starts that routine at
 * once, or after the config's delay. PlayNow also listens for source-disabled messages, so the
 * player stops when its own source is disabled. Stop either ends at once or sets isStopping, so
 * the routine fades out along the stop curve before calling ForceStop. Cancelling a pending delay,
 * ForceStop and the routine's natural end each call OnStopped, which resets the stop state,
 * unsubscribes and raises OnPlayFinished one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MSGS;
using IXVELIX.Coroutines;
using IXVELIX.Messages;

public class AudioPlayer
{
    private const float MINIMUM_PITCH = 0.25f;
    private const float LOW_PRIORITY_VOLUME_SCALE = 0.3f;
    public event Action<AudioPlayer> OnPlayFinished;

    private CoroutineWrapper wPlayRoutine;
    private CoroutineWrapper wCleanup;
    private CoroutineWrapper wWaitPlay;

    public AudioSource source;
    public bool LowPriority;
    public Transform targetTransform;
    /// <summary>
    /// Set by Stop and read by PlayRoutine, which then fades out with stopFadeOut instead of
    /// stopping at once.
    /// </summary>
    public bool isStopping = false;
    /// <summary>
    /// Playback time t at which the stop fade began; zero or less means it has not been recorded
    /// yet.
    /// </summary>
    public float timeStampStop;
    public AudioConfig audio;

    public AudioPlayer()
    {
        source = Camera.main.gameObject.AddComponent<AudioSource>();
        wPlayRoutine = new CoroutineWrapper(PlayRoutine());
        wCleanup = new CoroutineWrapper(Cleanup());
        wWaitPlay = new CoroutineWrapper(WaitPlay(null, 0));
    }

    public void Play(AudioConfig audioConf, Transform target)
    {
        audio = audioConf;
        if (audio == null)
        {
            Debug.Break();
        }
        // A second Play while sound is playing or a delayed start is pending is ignored, not
        // restarted.
        if (wPlayRoutine.isRunning) return;
        if (wWaitPlay != null && wWaitPlay.isRunning) return;

        if (audio.playDelay > 0)
        {
            if (wWaitPlay != null)
            {
                wWaitPlay.Stop();
            }

            wWaitPlay = new CoroutineWrapper(WaitPlay(() =>
           {
               PlayNow(target);
           }, audio.playDelay));

            wWaitPlay.Start();
        }
        else
        {
            PlayNow(target);
        }
    }

    public IEnumerable WaitPlay(Action callback, float delay)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }

    public void PlayNow(Transform target)
    {
        targetTransform = target;
        wPlayRoutine.Start();

        // Unsubscribed again in OnStopped.
        MSGer.AddListener<AUDIO_SOURCE_DISABLED>(OnSourceDisable);
    }

    private void OnSourceDisable(AUDIO_SOURCE_DISABLED msg)
    {
        if (msg.source == source)
        {
            Stop();
        }
    }

    public void Stop()
    {
        if (wWaitPlay != null && wWaitPlay.isRunning)
        {
            wWaitPlay.Stop();
            OnStopped();
        }

        if (!wPlayRoutine.isRunning) return;
        // Without fading, the stop is immediate; with fading, the routine keeps running until the
        // stop curve ends.
        if (audio.useFade)
        {
            isStopping = true;
        }
        else
        {
            ForceStop();
        }
    }

    public void ForceStop()
    {
        wPlayRoutine.Stop();
        source.Stop();

        OnStopped();
    }

    private IEnumerable PlayRoutine()
    {
        int currentClip = 0;
        // The first pass always runs. After that it continues only when looping, or when the mode
        // is neither OneRandom nor NextClipSequential and clips remain; otherwise those two modes
        // play a single clip.
        while (currentClip == 0 || (audio.Loop || ((audio.PlayMode != AudioConfig.PlayModes.OneRandom) && ((audio.PlayMode != AudioConfig.PlayModes.NextClipSequential) && (currentClip < audio.Clips.Length)))))
        {
            float t = 0;

            float pitch = 1f;

            if (audio.pitchVariationMode == AudioConfig.PitchVariationMode.Incremental)
            {
                // The incremental count restarts once the reset timer has passed since the last
                // play, and this count lives on the shared config.
                if (audio.pitchTimeStamp + audio.pitchVariationResetTimer < Pause.GameTime)
                {
                    audio.timesPlayed = 0;
                }

                pitch = audio.pitchVariationIncremental.Evaluate(audio.timesPlayed);
                audio.timesPlayed++;
                audio.pitchTimeStamp = Pause.GameTime;
            }
            else
            {
                pitch = UnityEngine.Random.Range(-audio.MaxPitchVariation, audio.MaxPitchVariation);
                pitch = Mathf.Max((pitch + audio.Pitch), 0f);
            }

            source.pitch = Mathf.Max(MINIMUM_PITCH, pitch);

            source.clip = (audio.PlayMode == AudioConfig.PlayModes.OneRandom) ? audio.Clips.Random() : (audio.PlayMode == AudioConfig.PlayModes.NextClipSequential) ? audio.Clips[audio.IndexAt] : audio.Clips[currentClip];

            // Advanced for every clip in every mode, so sequential selection resumes where the
            // last play left off.
            audio.IndexAt++;

            source.dopplerLevel = audio.dopplerLevel;

            if ((audio.PlayMode == AudioConfig.PlayModes.AllSequentialLoopLast) && currentClip == (audio.Clips.Length - 1))
            {
                source.loop = true;
            }
            else
            {
                source.loop = audio.Loop;
            }

            source.Play();

            source.volume = audio.Volume;

            // Time is advanced by unscaled delta times pitch, so it follows the clip's real
            // progress even when time scale is changed.
            while (t <= source.clip.length)
            {
                float volume = 1;

                if (audio.useFade)
                {
                    if (!audio.Loop || (audio.useFadeIfLoop && audio.Loop))
                    {
                        volume *= (audio.fadeIn.Evaluate(t) * audio.fadeOut.Evaluate(t));
                    }

                    if (isStopping)
                    {
                        // For example, a stop at t 1.2 with a last key at 0.5 fades until t 1.7
                        // and then force-stops.
                        float endTime = audio.stopFadeOut.keys.LastFast().time;
                        if (timeStampStop <= 0)
                        {
                            timeStampStop = t;
                        }
                        float deltaTimeStamp = (t - timeStampStop);
                        if (deltaTimeStamp > endTime)
                        {
                            ForceStop();
                        }
                        else
                        {
                            volume *= audio.stopFadeOut.Evaluate(deltaTimeStamp);
                        }
                    }
                }

                if ((targetTransform != null))
                {
                    if (targetTransform.gameObject.activeSelf)
                    {
                        // Squared distance, so the attenuation bounds are in squared units: bounds
                        // 4 and 104 with the camera 6 away give 36, which normalises to 0.32, so
                        // the curve is read at 0.68.
                        float distance = (Camera.main.transform.position - targetTransform.position).sqrMagnitude;

                        float clampedDistance = Mathf.Clamp(distance, audio.minAttenuation, audio.maxAttenuation);
                        float normalDistance = (clampedDistance - audio.minAttenuation) / (audio.maxAttenuation - audio.minAttenuation);
                        float volumeModifier = audio.attenuationCurve.Evaluate(1f - normalDistance);
                        volume *= volumeModifier;
                    }
                    else
                    {
                        // A deactivated target ends the sound through the normal stop, with a fade
                        // if one is configured.
                        Stop();
                    }
                }

                source.volume = audio.Volume * volume;

                t += Time.unscaledDeltaTime * source.pitch;
                yield return null;
            }

            currentClip++;
            // In AllSequentialLoopLast the index stays on the final clip so it keeps replaying,
            // while Loop wraps back to the first clip.
            if ((audio.Loop || audio.PlayMode == AudioConfig.PlayModes.AllSequentialLoopLast) && currentClip >= audio.Clips.Length)
            {
                if (audio.PlayMode == AudioConfig.PlayModes.AllSequentialLoopLast)
                {
                    currentClip--;
                }
                else
                {
                    currentClip = 0;
                }
            }
        }

        OnStopped();
    }

    private IEnumerable Cleanup()
    {
        // Waits one frame before notifying listeners and clearing the target.
        yield return null;

        if (OnPlayFinished != null)
        {
            OnPlayFinished(this);
        }

        targetTransform = null;
    }

    private void OnStopped()
    {
        timeStampStop = 0;
        isStopping = false;
        MSGer.RemoveListener<AUDIO_SOURCE_DISABLED>(OnSourceDisable);

        wCleanup.Start();
    }
}
