/*
 * Defines each reward-chest tier's display data and creates reward entities, each made of a
 * RewardComponent plus a RewardBehaviour. Static tables keyed by RewardTiers give every tier a
 * name, a colour, a sprite set and a list of game names. Rewards are assembled through
 * RewardBuilder, which fills one component and hands it to CreateFromComponent to wrap and
 * activate. rewardBuilders holds one preset per tier, reached by the tier's integer value.
 */
namespace EntityFactory
{
	using UnityEngine;
	using EntityComp;
	using ItemList;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using IXVELIXCore;
	using IXVELIX.Messages;

	/// <summary>
	/// Holds the sprite names for one chest tier. Each sprite property resolves its name through
	/// ReferenceGetter on every read, with no caching in this class.
	/// </summary>
	public class RewardVisuals
	{
		public string small = string.Empty;
		public string whole = string.Empty;
		public string top = string.Empty;
		public string bottom = string.Empty;
		public string mini = string.Empty;
		public float lidDistanceToBottom = 0.0f;
		public TmproID tmproid;

		public Sprite Small { get { return ReferenceGetter.GetReference<Sprite>(small); } }
		public Sprite Mini { get { return ReferenceGetter.GetReference<Sprite>(mini); } }
		public Sprite Whole { get { return ReferenceGetter.GetReference<Sprite>(whole); } }
		public Sprite Top { get { return ReferenceGetter.GetReference<Sprite>(top); } }
		public Sprite Bottom { get { return ReferenceGetter.GetReference<Sprite>(bottom); } }

		/// <summary>
		/// Inline sprite markup built from tmproid, for placing the chest icon inside text.
		/// </summary>
		public string FormmatedSpriteID { get { return tmproid.InlineString(); } }
	}

	public static class Reward
	{
		const string folder = "";

		public static Dictionary<RewardTiers, string> typename = new Dictionary<RewardTiers, string>()
		{
			{RewardTiers.Free4Hour, "Free chest"},
			{RewardTiers.Worn, "Normal chest"},
			{RewardTiers.Study, "Great chest"},
			{RewardTiers.LimitedEdition, "Epic chest"},
		};

		public static Dictionary<RewardTiers, Color> typeColor = new Dictionary<RewardTiers, Color>()
		{
			{RewardTiers.Free4Hour, new Color(0.5f, 0.5f, 0.5f, 1)}, // grey
			{RewardTiers.Worn, new Color(1, 0, 0, 1)}, // red	
			{RewardTiers.Study, new Color(0, 1, 0, 1)}, // green
			{RewardTiers.LimitedEdition, new Color(0, 0, 1, 1)}, //blue
		};

		public static Dictionary<RewardTiers, RewardVisuals> rewardVisuals = new Dictionary<RewardTiers, RewardVisuals>()
		{
			{ RewardTiers.Free4Hour, new RewardVisuals()
			{
				whole = "Chest4Whole",
				top = "Chest4Part1",
				bottom = "Chest4Part2",
				mini = "Chest4Whole_mini",
				small = "Chest4Whole_small",
				lidDistanceToBottom = 0.7f,
				tmproid = TmproID.FreeChest
			}},
			{ RewardTiers.Worn, new RewardVisuals()
			{
				whole = "Chest1Whole",
				top = "Chest1Part1",
				bottom = "Chest1Part2",
				mini = "Chest1Whole_mini",
				small = "Chest1Whole_small",
				lidDistanceToBottom = 0.7f,
				tmproid = TmproID.NormalChest
			}},
			{ RewardTiers.Study, new RewardVisuals()
			{ 
				whole = "Chest2Whole",
				top = "Chest2Part1",
				bottom = "Chest2Part2",
				mini = "Chest2Whole_mini",
				small = "Chest2Whole_small",
				lidDistanceToBottom = 0.7f,
				tmproid = TmproID.MidChest
			}},
			{ RewardTiers.LimitedEdition, new RewardVisuals()
			{
				whole = "Chest3Whole",
				top = "Chest3Part1",
				bottom = "Chest3Part2",
				mini = "Chest3Whole_mini",
				small = "Chest3Whole_small",
				lidDistanceToBottom = 0.7f,
				tmproid = TmproID.BigChest
			}},
		};

		public static Dictionary<RewardTiers, List<string>> gamename = new Dictionary<RewardTiers, List<string>>()
		{
			{ RewardTiers.Worn, new List<string>(){ "Wubba Lubba DubStep" }},
			{ RewardTiers.Free4Hour, new List<string>(){ "Cory In The Mansion" }},
			{ RewardTiers.Study, new List<string>(){ "Battle Boats" }},
			{ RewardTiers.LimitedEdition, new List<string>(){ "The Blimps 4", "Pocket Mutants", "Some box rolling game" }}
		};

		/// <summary>
		/// An extension lookup; a tier missing from rewardVisuals throws KeyNotFoundException.
		/// </summary>
		public static RewardVisuals GetVisuals(this RewardTiers rewardTier)
		{
			return rewardVisuals[rewardTier];
		}

		/// <summary>
		/// The free option when a player has not opened one for 4 hours.
		/// </summary>
		public static Func<Entity>[] rewardBuilders = new Func<Entity>[]
        {
			delegate() {
				// The free chest gives 0 to 99 free and 0 to 9 premium currency, because integer
				// Random.Range excludes its maximum. Its item tier is drawn from 100 tickets split
				// 94, 5 and 1.
				return Reward.New()
				.AddFreeCurrency(UnityEngine.Random.Range(0, 100))
				.AddPremiumCurrency(UnityEngine.Random.Range(0, 10))
				.AddItemRarityChance(ItemTier.Mediocre, 94)
				.AddItemRarityChance(ItemTier.Advanced, 5)
				.AddItemRarityChance(ItemTier.Complex, 1)
				.AddRewardTier(RewardTiers.Free4Hour)
				.Finish();
			},

			delegate() {
				// The other tiers set no currency, so those amounts stay at RewardComponent's
				// defaults.
				return Reward.New()
				.AddItemRarityChance(ItemTier.Mediocre, 85)
				.AddItemRarityChance(ItemTier.Advanced, 10)
				.AddItemRarityChance(ItemTier.Complex, 5)
				.AddRewardTier(RewardTiers.Worn)
				.Finish();
			},

			delegate() {
				return Reward.New()
				.AddItemRarityChance(ItemTier.Advanced, 85)
				.AddItemRarityChance(ItemTier.Complex, 15)
				.AddRewardTier(RewardTiers.Study)
				.Finish();
			},

			delegate() {
				// A single ticket entry makes the Complex tier certain.
				return Reward.New()
				.AddItemRarityChance(ItemTier.Complex, 100)
				.AddRewardTier(RewardTiers.LimitedEdition)
				.Finish();
			},
        };

		public static Entity CreateRewardFromTier(RewardTiers rewardTier)
		{
			// Entries are listed as Free4Hour, Worn, Study, LimitedEdition, so this lookup
			// requires those tiers to have the integer values 0 to 3 in that order. Each call runs
			// its builder again, with new random amounts.
			return rewardBuilders[(int)rewardTier]();
		}

		/// <summary>
		/// Create a random reward and its item.
		/// </summary>
		public static Entity CreateRandom()
		{
			// Picks an item tier uniformly; its one ticket makes it the bag's only outcome. No
			// currency or reward tier is set.
			var rarity = Enum.GetValues(typeof(ItemTier)).OfType<ItemTier>().Random();
			return Reward.New()
				.AddItemRarityChance(rarity, 1)
				.Finish();
		}

		/// <summary>
		/// Create a reward without any item.
		/// </summary>
		public static Entity CreateCurrencyOnly(int freeCurrency, int premiumCurrency)
		{
			// A null bag means no item draw is staged.
			return CreateSpecific(null, freeCurrency, premiumCurrency);
		}

		/// <summary>
		/// Create a reward with specific chance staged for the random item.
		/// </summary>
		public static Entity CreateSpecific(ChanceBag rarities, int freeCurrency, int premiumCurrency)
		{
			RewardComponent component = new RewardComponent()
			{
				Rarities = rarities,
				FreeCurrency = freeCurrency,
				PremiumCurrency = premiumCurrency,
			};
			return CreateFromComponent(component);
		}

		public static Entity CreateFromComponent(RewardComponent component)
		{
			Entity reward = new Entity("some rewarderino");
			reward.AddComponent(component);
			reward.AddBehaviours(new RewardBehaviour());

			reward.Activate();
			return reward;
		}

		public static RewardBuilder New()
		{
			return new RewardBuilder();
		}

		public class RewardBuilder
		{
			/// <summary>
			/// Each builder owns one component. Finish does not replace it, so a second Finish call
			/// puts the same component on another entity.
			/// </summary>
			private RewardComponent comp = new RewardComponent();

			public RewardBuilder AddFreeCurrency(int amount)
			{
				// Assigns rather than adds, so a later call replaces an earlier amount.
				comp.FreeCurrency = amount;
				return this;
			}

			public RewardBuilder AddPremiumCurrency (int amount)
			{
				comp.PremiumCurrency = amount;
				return this;
			}

			public RewardBuilder AddItemRarityChance (ItemTier rarity, int chanceTickets)
			{
				// The bag is created on first use and can mix tier tickets with specific item
				// entities.
				if (comp.Rarities == null)
					comp.Rarities = new ChanceBag();

				comp.Rarities.AddItemChance(rarity, chanceTickets);
				return this;
			}

			public RewardBuilder AddSpecificItem(Entity item, int chanceTickets)
			{
				if (comp.Rarities == null)
					comp.Rarities = new ChanceBag();

				comp.Rarities.AddItemChance(item, chanceTickets);
				return this;
			}

			public RewardBuilder AddRewardTier(RewardTiers tier)
			{
				comp.rewardTier = tier;
				return this;
			}

			public Entity Finish()
			{
				return CreateFromComponent(comp);
			}

			public RewardBuilder AddName(string name)
			{
				comp.itemName = name;
				return this;
			}

			public RewardBuilder SetIconFromTier()
			{
				return this;
			}

			private Sprite SetIcon(string path)
			{
				return default(Sprite);
			}

		}
	}
}
