/*
 * Audio settings asset: clips plus playback modes, pitch and volume ranges, fades, attenuation and
 * pitch variation, with hidden counters that track playback state between plays.
 */
using System;

using UnityEngine;

[CreateAssetMenu(fileName="AudioConfig", menuName="AudioConfig", order = 0)]
public class AudioConfig : ScriptableObject
{
	public enum AudioTypes
	{
		SFX,
		Music,
		Voice
	}

	public enum PlayModes
	{
		OneRandom,
		AllSequential,
		AllSequentialLoopLast,
		NextClipSequential
	}

	public enum PlayRequestModes
	{
		IgnoreConcurrent,
		PlayNew,
		PlayConcurrent
	}

	/// <summary>
	/// IndexAt reads the length of this array, so it must be assigned before the setter runs.
	/// </summary>
	public AudioClip[]        Clips;
    [Range(0, 5)]
    public float              Pitch = 1;
    [Range(0, 1)]
    public float              Volume = 1;
    [Range(0, 1)]
    public float              MaxPitchVariation;
    public int                Priority;
    public bool               Loop;
    public PlayModes          PlayMode;
	public AudioTypes         Type;
	public PlayRequestModes   PlayRequestMode;
	public float              playDelay;

	public bool               useFade;
	public bool               useFadeIfLoop;
	public AnimationCurve     fadeIn;
	public AnimationCurve     fadeOut;
	public AnimationCurve     stopFadeOut;

	[Header("Attenuation")]
	public AnimationCurve    attenuationCurve;
    public float             minAttenuation;
    public float             maxAttenuation;

    public enum PitchVariationMode
    {
        None,
        Random,
        Incremental
    }

    [Header("Pitch Variation")]
    public PitchVariationMode pitchVariationMode;
    public float              pitchVariationResetTimer;
    public AnimationCurve     pitchVariationIncremental;
    /// <summary>
    /// Incremental variation uses a counter; this value sets the counter where the curve reaches
    /// its maximum.
    /// </summary>
    public float              reachMaxPitchAtCounter;

    [HideInInspector]
    public int timesPlayed;

    [HideInInspector]
    public float pitchTimeStamp;

    [HideInInspector]
    private int indexAt = 0;

    // Below this is doppler related
    [Range(0, 5)]
    public float              dopplerLevel;

    /// <summary>
    /// Setting a value at or past the clip count wraps to zero; with three clips, setting 3 stores
    /// 0. Negative values are stored unchanged.
    /// </summary>
    public int IndexAt
    {
        set
        {
            if (value >= Clips.Length)
            {
                this.indexAt = 0;
            }
            else
            {
                this.indexAt = value;
            }
        }
        get
        {
            return this.indexAt;
        }
    }
}
