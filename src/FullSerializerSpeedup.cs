/*
 * Converts a few save and login model types to and from FullSerializer data by hand, one
 * fsDirectConverter per type. DoSerialize writes each field under a fixed string key.
 * DoDeserialize reads the same keys back into a model passed by ref. CreateInstance supplies the
 * blank object that DoDeserialize then fills. Each member call's fsResult is added onto a running
 * result, so every member is still attempted after an earlier one fails, and the caller gets the
 * combined outcome. Because stored data is matched only by these key strings, a key must stay
 * identical in both methods and across saved data.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
	/// <summary>
	/// Converter for NearMissAchievement, whose only persisted member is the int Progress, stored
	/// under the key "Progress".
	/// </summary>
	public class RRCOMAchievements_NearMissAchievement_DirectConverter : fsDirectConverter<RRCOMAchievements.NearMissAchievement>
	{
		/// <summary>
		/// Starts from fsResult.Success and adds the member's result, so a failure while writing
		/// Progress shows in the returned result. The key string must match the one DoDeserialize
		/// reads.
		/// </summary>
		protected override fsResult DoSerialize(RRCOMAchievements.NearMissAchievement model, Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			success += base.SerializeMember<int>(serialized, null, "Progress", model.Progress);
			return success;
		}
		/// <summary>
		/// The model arrives by ref, normally the fresh object from CreateInstance, and the read
		/// value is written into it.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref RRCOMAchievements.NearMissAchievement model)
		{
			fsResult success = fsResult.Success;
			int num = model.Progress;
			success += base.DeserializeMember<int>(data, null, "Progress", out num);
			// Progress is assigned from num whatever result the read returned, so a failed read
			// still overwrites the field with what DeserializeMember left in num.
			model.Progress = num;
			return success;
		}
		/// <summary>
		/// Ignores data and storageType and returns a new default-constructed achievement. Its
		/// Progress is then set by DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		{
			return new RRCOMAchievements.NearMissAchievement();
		}
	}
	/// <summary>
	/// Same single-key "Progress" mapping as the NearMissAchievement converter, applied to
	/// PixelCloudAchievement.
	/// </summary>
	public class RRCOMAchievements_PixelCloudAchievement_DirectConverter : fsDirectConverter<RRCOMAchievements.PixelCloudAchievement>
	{
		protected override fsResult DoSerialize(RRCOMAchievements.PixelCloudAchievement model, Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			success += base.SerializeMember<int>(serialized, null, "Progress", model.Progress);
			return success;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref RRCOMAchievements.PixelCloudAchievement model)
		{
			fsResult success = fsResult.Success;
			int num = model.Progress;
			success += base.DeserializeMember<int>(data, null, "Progress", out num);
			model.Progress = num;
			return success;
		}
		public override object CreateInstance(fsData data, Type storageType)
		{
			return new RRCOMAchievements.PixelCloudAchievement();
		}
	}
	/// <summary>
	/// Same single-key "Progress" mapping, for SecretPathAchievement.
	/// </summary>
	public class RRCOMAchievements_SecretPathAchievement_DirectConverter : fsDirectConverter<RRCOMAchievements.SecretPathAchievement>
	{
		protected override fsResult DoSerialize(RRCOMAchievements.SecretPathAchievement model, Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			success += base.SerializeMember<int>(serialized, null, "Progress", model.Progress);
			return success;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref RRCOMAchievements.SecretPathAchievement model)
		{
			fsResult success = fsResult.Success;
			int num = model.Progress;
			success += base.DeserializeMember<int>(data, null, "Progress", out num);
			model.Progress = num;
			return success;
		}
		public override object CreateInstance(fsData data, Type storageType)
		{
			return new RRCOMAchievements.SecretPathAchievement();
		}
	}
	/// <summary>
	/// Same single-key "Progress" mapping, for ShieldPickupAchievement.
	/// </summary>
	public class RRCOMAchievements_ShieldPickupAchievement_DirectConverter : fsDirectConverter<RRCOMAchievements.ShieldPickupAchievement>
	{
		protected override fsResult DoSerialize(RRCOMAchievements.ShieldPickupAchievement model, Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			success += base.SerializeMember<int>(serialized, null, "Progress", model.Progress);
			return success;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref RRCOMAchievements.ShieldPickupAchievement model)
		{
			fsResult success = fsResult.Success;
			int num = model.Progress;
			success += base.DeserializeMember<int>(data, null, "Progress", out num);
			model.Progress = num;
			return success;
		}
		public override object CreateInstance(fsData data, Type storageType)
		{
			return new RRCOMAchievements.ShieldPickupAchievement();
		}
	}
	/// <summary>
	/// Converter for RRCOMSettings: three volume floats, four bool toggles and LaunchSensitivity,
	/// each stored under a key spelled like its property.
	/// </summary>
	public class RRCOMSettings_DirectConverter : fsDirectConverter<RRCOMSettings>
	{
		/// <summary>
		/// Writes all eight members in a fixed order and combines their results. Changing a key
		/// here without the same change in DoDeserialize leaves that setting unread on the next
		/// load.
		/// </summary>
		protected override fsResult DoSerialize(RRCOMSettings model, Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			success += base.SerializeMember<float>(serialized, null, "MusicVolume", model.MusicVolume);
			success += base.SerializeMember<float>(serialized, null, "SFXVolume", model.SFXVolume);
			success += base.SerializeMember<float>(serialized, null, "VoiceVolume", model.VoiceVolume);
			success += base.SerializeMember<bool>(serialized, null, "PushItemUpgrade", model.PushItemUpgrade);
			success += base.SerializeMember<bool>(serialized, null, "PushChestReady", model.PushChestReady);
			success += base.SerializeMember<bool>(serialized, null, "PushDailyQuest", model.PushDailyQuest);
			success += base.SerializeMember<bool>(serialized, null, "SwipeControls", model.SwipeControls);
			success += base.SerializeMember<float>(serialized, null, "LaunchSensitivity", model.LaunchSensitivity);
			return success;
		}
		/// <summary>
		/// Reads the same eight keys. Each goes through a local of the member's type, and that
		/// local is then copied back to the property. A missing or bad key adds a failure to the
		/// result, but the reads after it still run.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref RRCOMSettings model)
		{
			fsResult success = fsResult.Success;
			float num = model.MusicVolume;
			success += base.DeserializeMember<float>(data, null, "MusicVolume", out num);
			model.MusicVolume = num;
			float num2 = model.SFXVolume;
			success += base.DeserializeMember<float>(data, null, "SFXVolume", out num2);
			model.SFXVolume = num2;
			float num3 = model.VoiceVolume;
			success += base.DeserializeMember<float>(data, null, "VoiceVolume", out num3);
			model.VoiceVolume = num3;
			bool flag = model.PushItemUpgrade;
			success += base.DeserializeMember<bool>(data, null, "PushItemUpgrade", out flag);
			model.PushItemUpgrade = flag;
			bool flag2 = model.PushChestReady;
			success += base.DeserializeMember<bool>(data, null, "PushChestReady", out flag2);
			model.PushChestReady = flag2;
			bool flag3 = model.PushDailyQuest;
			success += base.DeserializeMember<bool>(data, null, "PushDailyQuest", out flag3);
			model.PushDailyQuest = flag3;
			bool flag4 = model.SwipeControls;
			success += base.DeserializeMember<bool>(data, null, "SwipeControls", out flag4);
			model.SwipeControls = flag4;
			float num4 = model.LaunchSensitivity;
			success += base.DeserializeMember<float>(data, null, "LaunchSensitivity", out num4);
			model.LaunchSensitivity = num4;
			return success;
		}
		/// <summary>
		/// Returns a fresh RRCOMSettings for DoDeserialize to fill.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		{
			return new RRCOMSettings();
		}
	}
	/// <summary>
	/// Converter for RRCOMSettings_V1, which uses the RRCOMSettings key set minus VoiceVolume. Data
	/// written by this converter therefore has no "VoiceVolume" key for the RRCOMSettings converter
	/// to read.
	/// </summary>
	public class RRCOMSettings_V1_DirectConverter : fsDirectConverter<RRCOMSettings_V1>
	{
		protected override fsResult DoSerialize(RRCOMSettings_V1 model, Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			success += base.SerializeMember<float>(serialized, null, "MusicVolume", model.MusicVolume);
			success += base.SerializeMember<float>(serialized, null, "SFXVolume", model.SFXVolume);
			success += base.SerializeMember<bool>(serialized, null, "PushItemUpgrade", model.PushItemUpgrade);
			success += base.SerializeMember<bool>(serialized, null, "PushChestReady", model.PushChestReady);
			success += base.SerializeMember<bool>(serialized, null, "PushDailyQuest", model.PushDailyQuest);
			success += base.SerializeMember<bool>(serialized, null, "SwipeControls", model.SwipeControls);
			success += base.SerializeMember<float>(serialized, null, "LaunchSensitivity", model.LaunchSensitivity);
			return success;
		}
		/// <summary>
		/// Seven reads, mirroring DoSerialize key for key. Each value is copied back to the model
		/// even when its read reports failure.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref RRCOMSettings_V1 model)
		{
			fsResult success = fsResult.Success;
			float num = model.MusicVolume;
			success += base.DeserializeMember<float>(data, null, "MusicVolume", out num);
			model.MusicVolume = num;
			float num2 = model.SFXVolume;
			success += base.DeserializeMember<float>(data, null, "SFXVolume", out num2);
			model.SFXVolume = num2;
			bool flag = model.PushItemUpgrade;
			success += base.DeserializeMember<bool>(data, null, "PushItemUpgrade", out flag);
			model.PushItemUpgrade = flag;
			bool flag2 = model.PushChestReady;
			success += base.DeserializeMember<bool>(data, null, "PushChestReady", out flag2);
			model.PushChestReady = flag2;
			bool flag3 = model.PushDailyQuest;
			success += base.DeserializeMember<bool>(data, null, "PushDailyQuest", out flag3);
			model.PushDailyQuest = flag3;
			bool flag4 = model.SwipeControls;
			success += base.DeserializeMember<bool>(data, null, "SwipeControls", out flag4);
			model.SwipeControls = flag4;
			float num3 = model.LaunchSensitivity;
			success += base.DeserializeMember<float>(data, null, "LaunchSensitivity", out num3);
			model.LaunchSensitivity = num3;
			return success;
		}
		public override object CreateInstance(fsData data, Type storageType)
		{
			return new RRCOMSettings_V1();
		}
	}
	/// <summary>
	/// Converter for RestToken. Its keys are the snake_case field names themselves, such as
	/// "access_token" and "expiration_date".
	/// </summary>
	public class RestToken_DirectConverter : fsDirectConverter<RestToken>
	{
		protected override fsResult DoSerialize(RestToken model, Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			success += base.SerializeMember<string>(serialized, null, "access_token", model.access_token);
			success += base.SerializeMember<string>(serialized, null, "token_type", model.token_type);
			// expiration_date is written as a DateTime member, so its stored form comes from the
			// library's DateTime handling rather than from a string field like the other four.
			success += base.SerializeMember<DateTime>(serialized, null, "expiration_date", model.expiration_date);
			success += base.SerializeMember<string>(serialized, null, "refresh_token", model.refresh_token);
			success += base.SerializeMember<string>(serialized, null, "scope", model.scope);
			return success;
		}
		/// <summary>
		/// Reads the four string fields and the DateTime back under the same keys DoSerialize
		/// wrote, combining every read's result.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref RestToken model)
		{
			fsResult success = fsResult.Success;
			string text = model.access_token;
			success += base.DeserializeMember<string>(data, null, "access_token", out text);
			model.access_token = text;
			string text2 = model.token_type;
			success += base.DeserializeMember<string>(data, null, "token_type", out text2);
			model.token_type = text2;
			DateTime dateTime = model.expiration_date;
			success += base.DeserializeMember<DateTime>(data, null, "expiration_date", out dateTime);
			model.expiration_date = dateTime;
			string text3 = model.refresh_token;
			success += base.DeserializeMember<string>(data, null, "refresh_token", out text3);
			model.refresh_token = text3;
			string text4 = model.scope;
			success += base.DeserializeMember<string>(data, null, "scope", out text4);
			model.scope = text4;
			return success;
		}
		/// <summary>
		/// Returns an empty RestToken whose fields DoDeserialize then assigns.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		{
			return new RestToken();
		}
	}
}
