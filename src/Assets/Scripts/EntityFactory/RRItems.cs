/*
 * Builds a fixed catalogue of item entities at startup and sorts them into weighted draw bags by
 * tier. InitializeItem stores each entity in itemDic under its uid. It also adds the entity, with
 * its ticket count, to every tier bag listed for it. GetRRItemFromTier draws from one of those
 * bags. The add and remove helpers post a quantity change to a catalogue entity and then post a
 * global save request.
 */
namespace EntityFactory.RRItems
{
	using UnityEngine;
	using System.Collections.Generic;
	using IXVELIX.Messages;
	using IXVELIXCore;
	using MSGS;
	using EntityComp;
	using IXVELIX.Core;
	using System.Linq;

	[InitializeClass(-2)]
	public static class RRItems
	{
		public static Dictionary<string, Entity> itemDic = new Dictionary<string, Entity>();
		public static Dictionary<int, ChanceBag> itemRarity = new Dictionary<int, ChanceBag>();

		[InitializeMethod]
		public static void Initializer()
		{
			Create();
		}

		/// <summary>
		/// With these counts the tier 0 and tier 1 bags each hold 351 tickets (40 weapon, 300
		/// pixel, 11 life). Tier 2 holds 51, and tier 3 holds only the life items' 11.
		/// </summary>
		public static void Create()
		{
			// ITEM TYPE 0
			// Allocate a chance ticket for each level available
			InitializeItem("Rapid Fire", "rapid_fire", "Donation Rapid Fire 01", RRItemType.Weapon, 10, 0, 1, 2);
			InitializeItem("Phoenix Cannon", "phoenix_can", "Donation Phoenix 01", RRItemType.Weapon, 10, 0, 1, 2);
			InitializeItem("Laser Blades", "laser_blades", "Donation Laser 01", RRItemType.Weapon, 10, 0, 1, 2);
			InitializeItem("Excalibat", "excal", "Donation Excalibat 01", RRItemType.Weapon, 10, 0, 1, 2);

			// ITEM TYPE 1
			InitializeItem("5 pixels", "s_pixels", "Donation Pixels 01", RRItemType.Pixel, 100, 0, 1);
			InitializeItem("10 pixels", "m_pixels", "Donation Pixels 02", RRItemType.Pixel, 100, 0, 1);
			InitializeItem("20 pixels", "l_pixels", "Donation Pixels 03", RRItemType.Pixel, 100, 0, 1);

			// ITEM TYPE 2
			InitializeItem("1-Up", "s_up", "Donation Life 01", RRItemType.Life, 1, 0, 1, 2, 3);
			InitializeItem("1 Health", "s_health", "Donation Hearth 01", RRItemType.Life, 5, 0, 1, 2, 3);
			InitializeItem("3 Health", "l_health", "Donation Hearth 02", RRItemType.Life, 5, 0, 1, 2, 3);

		}


		public static Entity GetRRItemFromTier(int tier)
		{
			// A tier that has no bag, such as 4, throws KeyNotFoundException.
			return itemRarity[tier].DrawItem<Entity>();
		}

		private static void InitializeItem(string name, string uid, string iconPath, RRItemType itemType, int tickets, params int[] chanceBagInclusions)
		{
			// The uid must be unique, since itemDic.Add throws on a repeat; calling Create a
			// second time throws on its first item.
			Entity entity = new Entity(name);
			entity.AddComponents(
				new NameComponent()
				{
					name = name,
				},

				new IconComponent()
				{
					iconPath = iconPath,
				},

				new RRItemComponent()
				{
					uniqueID = uid,
					itemType = itemType,
				});

			entity.AddBehaviours(new RRItemBehaviour());


			// CACHE: add this entity
			itemDic.Add(uid, entity);

			// LOTTERY: distribute chance to gain this entity
			for (int i = 0; i < chanceBagInclusions.Length; i++)
			{
				// One entity can sit in several bags, with the same ticket count in each.
				ChanceBag bag;

				// If there is no ChanceBag of this rarity
				if (!itemRarity.TryGetValue(chanceBagInclusions[i], out bag))
				{
					// Then make one
					bag = new ChanceBag();
					itemRarity.Add(chanceBagInclusions[i], bag);
				}

				// Add this item
				bag.AddItemChance(entity, tickets);
			}

		}

		public static void AddRRItemToPlayer(Entity entity)
		{
			entity.Messager.PostMessage<RR_ITEM_QUANTIY_DELTA>(
				delegate(RR_ITEM_QUANTIY_DELTA msg)
				{
					msg.delta = 1;
				}
			);

			MSGer.Post<MSGS.PLAYER_SAVE>(
				delegate(MSGS.PLAYER_SAVE msg) {});
		}

		public static void AddRandomItem()
		{
			// Chooses uniformly among catalogue entries and ignores tickets. Random.Range excludes
			// its upper bound, so 10 entries give indices 0 to 9.
			AddRRItemToPlayer(itemDic.ElementAt(Random.Range(0, itemDic.Count)).Value);
		}

		public static void RemoveRandomItem()
		{
			Debug.Log("Removing Random Item");
			// Picks the entry the same uniform way as AddRandomItem, then posts a change of -1.
			itemDic.ElementAt(Random.Range(0, itemDic.Count)).Value.Messager.PostMessage<RR_ITEM_QUANTIY_DELTA>(
				delegate(RR_ITEM_QUANTIY_DELTA msg)
				{
					msg.delta = -1;
				});

			MSGer.Post<MSGS.PLAYER_SAVE>(
				delegate(MSGS.PLAYER_SAVE msg) {});
		}
	}
}
