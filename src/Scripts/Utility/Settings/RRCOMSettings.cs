/*
 * Keeps player settings (volumes, push-notification toggles, swipe controls and launch
 * sensitivity) in one lazily loaded shared instance backed by settings.json in the persistent data
 * folder. On first access, Instance reads and deserializes that file and falls back to defaults if
 * the file is missing or fails to parse; only then is saving turned on. After that, each property
 * setter rewrites the whole file through Save, and the push toggles also post a refresh message.
 * Data stored as version "1" is read as RRCOMSettings_V1 and converted through the constructor
 * that takes it.
 */
#define UNITY_ASSERTIONS
using Facebook.Unity;
using FullSerializer;
using IXVELIX.Messages;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Assertions;
[fsObject("2", typeof(RRCOMSettings_V1), MemberSerialization = fsMemberSerialization.OptIn)]
[Serializable]
public class RRCOMSettings
{
	private static readonly string savePath;

	private static RRCOMSettings instance;

	private float launchSensitivity;

	/// <summary>
	/// Stays false during construction and deserialization, so setters called then do not write the
	/// file; this includes the setters called by the migration constructor. Instance turns it on.
	/// </summary>
	private bool shouldSave;

	private float musicVolume = 1f;

	private float sFXVolume = 1f;

	private float voiceVolume = 1f;

	private bool pushItemUpgrade = true;

	private bool pushChestReady = true;

	private bool pushDailyQuest = true;

	private bool swipeControls = true;

	public static RRCOMSettings Instance
	{
		get
		{
			if (RRCOMSettings.instance == null)
			{
				if (File.Exists(savePath))
				{
					bool failed;
					RRCOMSettings.instance = Serializer.FromJSON<RRCOMSettings>(File.ReadAllText(savePath), out failed);
					if (failed)
					{
						RRCOMSettings.instance = new RRCOMSettings();
					}
				}
				else
				{
					RRCOMSettings.instance = new RRCOMSettings();
				}
				RRCOMSettings.instance.shouldSave = true;
			}
			return RRCOMSettings.instance;
		}
	}

	public bool MusicOn => MusicVolume > 0.0;

	public bool SFXOn => SFXVolume > 0.0;

	public bool VoiceOn => VoiceVolume > 0.0;

	[SaveLocal]
	public float MusicVolume
	{
		get
		{
			return musicVolume;
		}
		set
		{
			// The value is clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes 0, which makes
			// MusicOn false only at exactly 0.
			musicVolume = Mathf.Clamp01(value);
			Save();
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
			Save();
		}
	}

	[SaveLocal]
	public float VoiceVolume
	{
		get
		{
			return voiceVolume;
		}
		set
		{
			voiceVolume = Mathf.Clamp01(value);
			Save();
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
			Save();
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
			Save();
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
			Save();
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
			Save();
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
			// Unlike the volumes, this value is not clamped.
			launchSensitivity = value;
			Save();
		}
	}

	static RRCOMSettings()
	{
		savePath = Application.persistentDataPath + "/settings.json";
	}

	public RRCOMSettings()
	{
	}

	/// <summary>
	/// Voice volume has no V1 counterpart, so it keeps its default of 1.
	/// </summary>
	public RRCOMSettings(RRCOMSettings_V1 old)
	{
		LaunchSensitivity = old.LaunchSensitivity;
		MusicVolume = old.MusicVolume;
		SFXVolume = old.SFXVolume;
		PushChestReady = old.PushChestReady;
		PushDailyQuest = old.PushDailyQuest;
		PushItemUpgrade = old.PushItemUpgrade;
		SwipeControls = old.SwipeControls;
	}

	public void Save()
	{
		if (shouldSave)
		{
			File.WriteAllText(savePath, Serializer.ToJSON(this));
		}
	}

	private static void DeleteSettings()
	{
		// Only the file is removed; the cached instance stays, and its next setter call writes the
		// file again.
		if (File.Exists(savePath))
		{
			File.Delete(savePath);
			Debug.Log("Deleted settings.");
		}
		else
		{
			Debug.Log("No settings.");
		}
	}
}
