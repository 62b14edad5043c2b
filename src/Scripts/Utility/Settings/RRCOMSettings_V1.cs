/*
 * Older version "1" shape of the settings, kept so that old settings.json data can still be read
 * and passed to RRCOMSettings for conversion. It mirrors the current fields except voice volume,
 * and its setters never write to disk. The music and SFX volumes are still clamped to 0..1, and
 * the push toggles still post the refresh message.
 */
#define UNITY_ASSERTIONS
using FullSerializer;
using IXVELIX.Messages;
using System;
using UnityEngine;
using UnityEngine.Assertions;
/// <summary>
/// This version string must match the data that the current class reads through its
/// RRCOMSettings_V1 predecessor.
/// </summary>
[fsObject("1", MemberSerialization = fsMemberSerialization.OptIn)]
[Serializable]
public class RRCOMSettings_V1
{
	private float launchSensitivity;

	private bool shouldSave;

	private float musicVolume = 1f;

	private float sFXVolume = 1f;

	private bool pushItemUpgrade = true;

	private bool pushChestReady = true;

	private bool pushDailyQuest = true;

	private bool swipeControls = true;

	public bool MusicOn => MusicVolume > 0.0;

	public bool SFXOn => SFXVolume > 0.0;

	[SaveLocal]
	public float MusicVolume
	{
		get
		{
			return musicVolume;
		}
		set
		{
			musicVolume = Mathf.Clamp01(value);
		}
	}

	[SaveLocal]
	public float SFXVolume
	{
		get
		{
			return sFXVolume;
		}
		set
		{
			sFXVolume = Mathf.Clamp01(value);
		}
	}

	[SaveLocal]
	public bool PushItemUpgrade
	{
		get
		{
			return pushItemUpgrade;
		}
		set
		{
			pushItemUpgrade = value;
			MSGer.Post((MSGS.SETTINGS_PUSH_REFRESH msg) => { });
		}
	}

	[SaveLocal]
	public bool PushChestReady
	{
		get
		{
			return pushChestReady;
		}
		set
		{
			pushChestReady = value;
			MSGer.Post((MSGS.SETTINGS_PUSH_REFRESH msg) => { });
		}
	}

	[SaveLocal]
	public bool PushDailyQuest
	{
		get
		{
			return pushDailyQuest;
		}
		set
		{
			pushDailyQuest = value;
			MSGer.Post((MSGS.SETTINGS_PUSH_REFRESH msg) => { });
		}
	}

	[SaveLocal]
	public bool SwipeControls
	{
		get
		{
			return swipeControls;
		}
		set
		{
			swipeControls = value;
		}
	}

	[SaveLocal]
	public float LaunchSensitivity
	{
		get
		{
			return launchSensitivity;
		}
		set
		{
			// The value is stored as given, without clamping.
			launchSensitivity = value;
		}
	}
}
