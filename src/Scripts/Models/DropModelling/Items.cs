/*
 * Builds item entities whose effects are rolled by tier: each tier slot draws a distinct effect
 * from that tier's pool, then every effect gets a random power between its tier minimum and the
 * effect power maximum. The rolled effects fill a new item data component, whose total score
 * selects a game ID, before the item behaviour is attached, a level refresh message is posted and
 * the entity is activated. Deserialized components skip rolling and reuse the attach, refresh and
 * activate steps.
 */
namespace EntityFactory
{
    using DataComponents;
    using MSGS;
    using IXVELIX.Messages;
    using IXVELIX.Tasking.ThreadPool;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    [InitializeClass(0)]
    public static class Items

    {
        /// <summary>
        /// Lower bound of each effect's power roll; an effect whose tier is not a key here throws
        /// KeyNotFoundException in CreateSpecific.
        /// </summary>
        public static Dictionary<ItemEffectTier, float> effectTierMinimumEP = new Dictionary<ItemEffectTier, float>()
        {
            { ItemEffectTier.Bit8, 0.08f },
            { ItemEffectTier.Bit16, 0.16f },
            { ItemEffectTier.Bit32, 0.24f },
        };

        /// <summary>
        /// Each array is one quality level, listing the tier of each effect slot: index 0 gives two
        /// Bit8 effects, index 2 gives four effects up to Bit32.
        /// </summary>
        private static List<ItemEffectTier[]> itemQualities = new List<ItemEffectTier[]>()
        {
            new ItemEffectTier[]
            {
                ItemEffectTier.Bit8,
                ItemEffectTier.Bit8
            },
            new ItemEffectTier[]
            {
                ItemEffectTier.Bit8,
                ItemEffectTier.Bit8,
                ItemEffectTier.Bit16,
            },
            new ItemEffectTier[]
            {
                ItemEffectTier.Bit8,
                ItemEffectTier.Bit8,
                ItemEffectTier.Bit16,
                ItemEffectTier.Bit32,
            }
        };

        [InitializeMethod]
        private static void PopulateEffectPools()
        {
        }

        public static Entity CreateRandom()
        {
            return CreateWithEffectRarities(itemQualities.Random());
        }

        public static Entity CreateTier(int tier)
        {
            // Zero-based index into itemQualities, so only 0 to 2 are valid; anything else throws
            // ArgumentOutOfRangeException.
            return CreateWithEffectRarities(itemQualities[tier]);
        }

        public static Entity CreateWithEffectRarities(params ItemEffectTier[] itemEffectTiers)
        {
            List<ItemEffect> randomEffects = new List<ItemEffect>();

            ItemEffectComparer ieComparer = new ItemEffectComparer();

            foreach (ItemEffectTier t in itemEffectTiers)
            {
                // Except drops effects already picked, so one item never holds the same effect
                // twice even when several slots share a tier.
                randomEffects.Add(
                    ItemEffectSystem.itemEffectsTiered[t]
                                    .Except(randomEffects, ieComparer)
                                    .Random());
            }

            return CreateSpecific(randomEffects);
        }

        public static Entity CreateSpecific(params ItemEffect[] effects)
        {
            // The cast selects the IEnumerable overload instead of recursing into this one.
            return CreateSpecific((IEnumerable<ItemEffect>)effects);
        }

        public static Entity CreateSpecific(IEnumerable<ItemEffect> effects)
        {
            Entity cartridge = new Entity("some item");

            ItemDataComponent ic = new ItemDataComponent();
            cartridge.AddComponent(ic);

            foreach (ItemEffect ie in effects)
            {
                // Unity's float Random.Range includes both ends, so a Bit16 effect rolls from 0.16
                // up to EFFECT_POWER_MAX.
                ic.itemEffects.Add(new ItemEffectInfo(
                    ie.ID, Random.Range(effectTierMinimumEP[ie.Tier], ItemEffectSystem.EFFECT_POWER_MAX)));
            }

            // Must follow the loop, since the score is derived from the effects just added.
            ic.GameID = GameDatabase.GetGame(ic.NormalTotalEffectScore).Key;

            cartridge.AddBehaviours(new ItemBehaviour() { StartOnAdd = true });

            cartridge.Messager.PostMessage<ITEM_REFRESH_LEVEL>(msg => { });

            cartridge.Activate();
            return cartridge;
        }

        public static Entity CreateFromItemDataComponent(ItemDataComponent ic)
        {
            Entity cartridge = new Entity("deserialized item");

            cartridge.AddComponent(ic);
            cartridge.AddBehaviours(new ItemBehaviour());

            cartridge.Messager.PostMessage<ITEM_REFRESH_LEVEL>(msg => { });

            cartridge.Activate();
            return cartridge;
        }

        private static string GetPathName(string path)
        {
            return "Cartridge/" + path;
        }
    }
}
