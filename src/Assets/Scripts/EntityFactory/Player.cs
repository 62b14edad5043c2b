/*
 * Builds and loads the player's persistent data entity and keeps it in step with game events. At
 * startup Init subscribes to external changes in the cloud key-value store; a change to the "save"
 * key posts both the local and the cloud data. Create loads a save from the local file, else from
 * the cloud cache, else starts a fresh profile. It then wires global message relays that all
 * change the same captured PlayerDataComponent. That component is also published by message and
 * stored on the Main singleton, so other code works on that same instance.
 */
namespace EntityFactory
{
	using UnityEngine;
	using EntityComp;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;
	using Menu;
	using ItemList;
	using RRItems;
	using IXVELIX.Messages;
	using IXVELIXCore;
	using MSGS;
	using VoxelBusters.NativePlugins;

	[InitializeClass(-4)]
	public static class Player
	{
		[InitializeMethod]
		static void Init()
		{
			CloudServices.KeyValueStoreDidChangeExternallyEvent += CloudServices_KeyValueStoreDidChangeExternallyEvent;
		}



		static void CloudServices_KeyValueStoreDidChangeExternallyEvent (eCloudDataStoreValueChangeReason _reason, string[] _changedKeys)
		{
			Debug.Log("Updated save cache " + _reason);

			// Only the "save" key leads to further work; changes to any other key are just logged.
			if (_changedKeys.Contains<string>("save"))
			{
				Debug.Log("Player data updated");

				var newData = NPBinding.CloudServices.GetString("save");
				var currentData = Singleton<Main>.Instance.PlayerData;

				// Nothing is resolved here: both versions go out in one message, and whatever
				// receives it chooses which to keep.
				MSGer.Post<PLAYER_CONFLICTING_SAVES>(
					delegate(PLAYER_CONFLICTING_SAVES msg)
					{
						msg.local = currentData;
						msg.cloudSave = newData;
					});
			}
		}



		/// <summary>
		/// Create the player entity.
		/// </summary>
		public static Entity Create()
		{
			var data = GetPlayerDataComponent();
			// Null covers three cases: no save file and an empty cloud cache, or a save whose text
			// failed to parse. Each of them starts a fresh profile.
			if (data == null)
			{
				data = new PlayerDataComponent();
				// A fresh profile's free-reward timestamp starts four hours in the past rather
				// than at creation time.
				data.FreeRewardTimestamp = System.DateTime.UtcNow.AddHours(-4);
			}

			return Create(data);
		}

		/// <summary>
		/// Create the player entity from loaded data.
		/// </summary>
		public static Entity Create(PlayerDataComponent data)
		{

			Entity player = new Entity("PlayerDataEntity");
			data.CAN_MESSAGE = true;
			player.AddComponent<PlayerDataComponent>(data);
			
			player.AddBehaviours(
				new PlayerSaveBehaviour());

			MSGer.Post<MISC_CURRENT_PLAYER_DATA_COMPONENT>(
				delegate(MISC_CURRENT_PLAYER_DATA_COMPONENT msg)
				{
					msg.playerData = data;
				});

			// Every handler below closes over the same data instance, so each one reads and writes
			// the live profile.
			player.AddRelayLocal<ENTITY_DESTROY>(
				delegate(ENTITY_DESTROY unused)
				{
					for (int i = 0; i < data.equippedItems.Length; i++)
					{
						if (data.equippedItems[i] != null)
						{
							data.UnequipItem(data.equippedItems[i]);
						}
					}

					// Walks backwards so that indices not yet visited stay valid if RemoveItem
					// shrinks the list.
					for (int i = data.unequippedItems.Count - 1; i >= 0; i--)
					{
						data.RemoveItem(data.unequippedItems[i]);
					}
				});

			player.AddRelayGlobal<DUSTY_POCKET_REACHED>(
				delegate(DUSTY_POCKET_REACHED msg)
				{
					data.equippedItems.ForEach(
						delegate(Entity ei)
						{
							// Equipped slots may be null and are skipped; unequipped entries are
							// used without a check.
							if (ei != null)
							ei.Messager.PostMessage<ITEM_REFRESH_LEVEL>(
								delegate(ITEM_REFRESH_LEVEL outmsg) { });
						});

					data.unequippedItems.ForEach(
						delegate(Entity ui)
						{
							ui.Messager.PostMessage<ITEM_REFRESH_LEVEL>(
								delegate(ITEM_REFRESH_LEVEL outmsg) { });
						});

					MSGer.Post<PLAYER_SAVE>(
						delegate(PLAYER_SAVE unused) { });
				});

			player.AddRelayGlobal<PLAYER_SCORE_DELTA>(
				delegate(PLAYER_SCORE_DELTA msg)
				{
					// Score deltas count only while tutorialStage is -1; at any other stage they
					// are dropped.
					if (data.tutorialStage == -1)
					{
						data.Score += msg.deltaScore;
					}
				});

			player.AddRelayGlobal<GAME_RESTART_GAME>(
				delegate(GAME_RESTART_GAME msg)
				{
					// A restart zeroes the score and destroys each completed quest entity before
					// emptying the list. It also drops session currency that was never banked.
					data.Score = 0f;

					data.completedQuestList.ForEach(
						delegate(Entity e)
						{
							e.Destroy();
						});
					data.completedQuestList.Clear();

					data.FreeCurrencyThisSession = 0f;
				});

			player.AddRelayGlobal<FREE_REWARD_CLAIMED>(
				delegate(FREE_REWARD_CLAIMED msg)
				{
					Dictionary<SocialMediaType, bool> d = new Dictionary<SocialMediaType, bool>();
					d.Add(msg.sType, true);

					// The first claim for a company creates its inner map, and later claims add to
					// that map. Repeating the same company and type makes Dictionary.Add throw.
					if (!data.SocialMediaClaimed.ContainsKey(msg.company))
					{
						data.SocialMediaClaimed.Add(msg.company, d);
					}
					else
					{
						data.SocialMediaClaimed[msg.company].Add(msg.sType, true);
					}

					MSGer.Post<PLAYER_SAVE>(
						delegate(PLAYER_SAVE mesg) { });
				});

			player.AddRelayGlobal<DUSTY_DEATH>(
				delegate(DUSTY_DEATH msg)
				{
					// Banks the session's free currency rounded half up: 12.6 gives 13, 12.4 gives
					// 12. The session total is not reset here, only on restart.
					data.FreeCurrency += (int)(data.FreeCurrencyThisSession + 0.5f);
				});

			player.AddRelayGlobal<PLAYER_FREE_CURRENCY_DELTA>(
				delegate(PLAYER_FREE_CURRENCY_DELTA msg)
				{
					data.FreeCurrencyThisSession += msg.deltaFree;
				});

			player.AddRelayGlobal<REWARD_GAINED>(
				delegate(REWARD_GAINED msg)
				{
					data.AddReward(msg.reward);
				});

			player.AddRelayGlobal<QUEST_COMPLETED>(
				delegate(QUEST_COMPLETED msg)
				{
					data.RemoveQuest(msg.quest);
					data.completedQuestList.Add(msg.quest);
				});

			player.AddRelayGlobal<QUEST_REMOVED>(
				delegate(QUEST_REMOVED msg)
				{
					data.RemoveQuest(msg.quest);
				});

			MSGer.Post<PLAYER_INITIALIZED>(
				delegate(PLAYER_INITIALIZED msg)
				{
					msg.data = data;
				});

			Singleton<Main>.Instance.PlayerData = data;

			player.Activate();
			return player;
		}

		/// <summary>
		/// Load the existing save.
		/// </summary>
		private static PlayerDataComponent GetPlayerDataComponent()
		{
			// The local file takes priority. The cloud cache is read only when no file exists, so
			// a file that fails to parse does not fall back to the cloud.
			if (File.Exists(PlayerSaveBehaviour.savePath))
			{
				return TryLoadFromString(File.ReadAllText(PlayerSaveBehaviour.savePath));
			}
			else
			{
				var loadString = NPBinding.CloudServices.GetString("save");
				if (!string.IsNullOrEmpty(loadString))
				{
					Debug.Log("Loading from local cloud cache\n" + loadString);
					return TryLoadFromString(loadString);
				}
			}

			return null;
		}

		public static PlayerDataComponent TryLoadFromString(string loadstring)
		{
			bool fail = false;
			var pdc = Serializer.FromJSON<PlayerDataComponent>(loadstring, out fail);
			if (fail)
			{
				Debug.LogError("Failed to load save:\n" + loadstring);
				// Keeps the rejected text in failedSave.json, overwriting any earlier one, and
				// returns null so the caller starts fresh.
				File.WriteAllText(Application.persistentDataPath + "/failedSave.json", loadstring);
				return null;
			}

			return pdc;
		}
	}
}
