/*
 * Keeps the device's local push notifications in line with the current player's data and push
 * settings. Init starts the notification manager, listens for settings-changed and refresh
 * messages, and tracks the current player through OnNewPlayer, so RefreshNotifications runs
 * whenever any of these change. RefreshNotifications picks one daily reminder text from the cached
 * player data and replaces the single repeating notification that has id t18Notification. Callers
 * schedule and cancel item-upgrade notifications separately, and the PushItemUpgrade setting gates
 * them.
 */
using IXVELIX;
using IXVELIX.Messages;
using System;
using UnityEngine;
using UTNotifications;
[InitializeClass(-1)]
public static class PushNotes
{
	private const string MSG_18_CHEST_AND_DAILY = "Hey, you haven't completed your daily quest. I even have a free chest for ya.";

	private const string MSG_18_DAILY = "Hey, you haven't completed your daily quest.";

	private const string MSG_18_CHEST = "There's a free chest waiting for ya.";

	private const string PROFILE_CHEST_READY = "chest_ready";

	private const string PROFILE_ITEM_UPGRADED = "item_upgraded";

	private const string PROFILE_DAILY_QUEST = "daily_quest";

	/// <summary>
	/// Cached current player. While it is null, RefreshNotifications returns without scheduling
	/// anything.
	/// </summary>
	private static PlayerDataComponent playerData;

	/// <summary>
	/// Fixed id of the daily reminder. Each refresh cancels this id before rescheduling, so only
	/// one repeating reminder exists at a time.
	/// </summary>
	public static readonly int t18Notification = 2;

	public static readonly int ItemUpgradedStart;

	[InitializeMethod]
	private static void Init()
	{
		Manager.Instance.Initialize(false, 0, false);
		MSGer.AddListener<MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED>(PushSettingsChanged);
		MSGer.AddListener(delegate(MSGS.SETTINGS_PUSH_REFRESH msg)
		{
			RefreshNotifications();
		});
		Singleton<Main>.Instance.OnNewPlayer += delegate(PlayerDataComponent plr)
		{
			playerData = plr;
			RefreshNotifications();
		};
		// A player may already exist before the OnNewPlayer handler is added, so read it directly
		// and refresh once.
		playerData = Singleton<Main>.Instance.PlayerData;
		if (playerData != null)
		{
			RefreshNotifications();
		}
	}

	private static void DebugPushNote(MSG msg)
	{
		Manager.Instance.ScheduleNotification(DateTime.Now.AddSeconds(10.0), "ITEM UPGRADE COMPLETE!", "Item Upgrade", 500, null, PROFILE_ITEM_UPGRADED);
		Manager.Instance.ScheduleNotification(DateTime.Now.AddSeconds(20.0), "Daily Quest", "Daily Quest", 501, null, PROFILE_DAILY_QUEST);
		Manager.Instance.ScheduleNotification(DateTime.Now.AddSeconds(30.0), "Free Chest", "Free Chest", 502, null, PROFILE_CHEST_READY);
	}

	private static void PushSettingsChanged(MSG unused)
	{
		// Turning item-upgrade pushes off also cancels any pending one. The daily reminder is
		// recomputed in either case.
		if (!RRCOMSettings.Instance.PushItemUpgrade)
		{
			Manager.Instance.CancelNotification(ItemUpgradedStart);
		}
		RefreshNotifications();
	}

	public static void RemoveItemNotification(int id)
	{
		Manager.Instance.CancelNotification(id);
	}

	public static void ScheduleItemNotification(DateTime completeTime, string upgradeDescription)
	{
		if (RRCOMSettings.Instance.PushItemUpgrade)
		{
			Manager.Instance.ScheduleNotification(completeTime, "ITEM UPGRADE COMPLETE!", upgradeDescription, ItemUpgradedStart, null, PROFILE_ITEM_UPGRADED);
		}
	}

	public static void RefreshNotifications()
	{
		if (playerData == null)
		{
			return;
		}
		if (RRCOMSettings.Instance.PushChestReady || RRCOMSettings.Instance.PushDailyQuest)
		{
			// Target 19:00 UTC today, or the same hour tomorrow once that time has passed.
			DateTime notificationTime = DateTime.UtcNow.Date.AddHours(19.0);
			if (DateTime.UtcNow > notificationTime)
			{
				notificationTime = notificationTime.AddDays(1.0);
			}
			string text = MSG_18_CHEST_AND_DAILY;
			string profileTag = PROFILE_DAILY_QUEST;
			TimeSpan timeSpan = notificationTime - playerData.FreeRewardTimestamp;
			// Counts whole 4-hour periods between the last free reward and the reminder time. For
			// example, a reward at 10:00 and a reminder at 19:00 give 9 hours, which truncates to
			// 2, so a chest counts as waiting.
			int freeChests = (int)(timeSpan.TotalHours / 4.0);
			bool chestWaiting = RRCOMSettings.Instance.PushChestReady && freeChests > 0;
			// The daily quest counts as open when the last daily reward was not on the reminder's
			// date.
			bool dailyQuestOpen = playerData.LastDailyRewardDateTime.Date != notificationTime.Date && RRCOMSettings.Instance.PushDailyQuest;
			// When both are true, the combined text and the daily-quest profile set above are
			// kept.
			if (chestWaiting && !dailyQuestOpen)
			{
				text = MSG_18_CHEST;
				profileTag = PROFILE_CHEST_READY;
			}
			else if (dailyQuestOpen && !chestWaiting)
			{
				text = MSG_18_DAILY;
				profileTag = PROFILE_DAILY_QUEST;
			}
			else if (!dailyQuestOpen && !chestWaiting)
			{
				// With nothing to remind about, the first firing moves one day later.
				notificationTime = notificationTime.AddDays(1.0);
			}
			Manager.Instance.CancelNotification(t18Notification);
			// Repeats every 86400 seconds. The +0.5 rounds the double before the int cast.
			Manager.Instance.ScheduleNotificationRepeating(notificationTime, (int)(TimeSpan.FromDays(1.0).TotalSeconds + 0.5), "Surfatron!", text, t18Notification, null, profileTag);
		}
		else
		{
			Manager.Instance.CancelNotification(t18Notification);
		}
	}
}
