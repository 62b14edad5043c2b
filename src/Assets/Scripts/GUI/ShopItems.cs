/*
 * Builds the shop catalogue: three chest cartridges bought with free currency, three gold packs
 * bought with premium currency, and six gem packs carrying store IDs and price strings. Each group
 * goes into its own list in ascending size, and IAP_ALL_ITEMS_CREATED is posted after all of them.
 * Each item is an entity whose purchase component holds price and payout. Its local
 * GUI_SHOP_PURCHASE_SUCCESE relays grant the reward, record an analytics transaction and play the
 * buy sound. The Suggest methods read these lists, so Create has to run first.
 */
namespace EntityFactory.GUI
{
    using DeltaDNA;
    using EntityBehaviours;
    using MSGS;
    using IXVELIX.Messages;
    using IXVELIX.Stats;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public static class ShopItems

    {
        /// <summary>
        /// Kept in ascending order of payout, which the Suggest methods rely on to return the
        /// smallest pack that is enough.
        /// </summary>
        static List<Entity> cartridges = new List<Entity>();
        static List<Entity> coinPacks = new List<Entity>();
        static List<Entity> gemPacks = new List<Entity>();

        public static void Create()
        {
            cartridges.Add(ApplyCartridgePurchase(RewardTiers.Worn, 2000));
            cartridges.Add(ApplyCartridgePurchase(RewardTiers.Study, 6000));
            cartridges.Add(ApplyCartridgePurchase(RewardTiers.LimitedEdition, 30000));

            // The arguments are name, gold received, icon, premium price and savings, so Stack of
            // gold gives 10000 gold for 100 premium.
            coinPacks.Add(ApplyPixelPackage("Stack of gold", 10000, "freemium_1", 100, 0f));
            coinPacks.Add(ApplyPixelPackage("Sack of gold", 60000, "freemium_2", 500, 0.16f));
            coinPacks.Add(ApplyPixelPackage("Mountain of gold", 350000, "freemium_3", 2500, 0.28f));

            gemPacks.Add(ApplyPremiumPackage("Handful of gems", "premium", "$0.99", "premium_package_1", 100, 0f));
            gemPacks.Add(ApplyPremiumPackage("Stack of gems", "premium_1", "$1.99", "premium_package_2", 224, 0.1f));
            gemPacks.Add(ApplyPremiumPackage("Pouch of gems", "premium_2", "$4.99", "premium_package_3", 635, 0.2f));
            gemPacks.Add(ApplyPremiumPackage("Sack of gems", "premium_3", "$9.99", "premium_package_4", 1450, 0.3f));
            gemPacks.Add(ApplyPremiumPackage("Chest of gems", "premium_4", "$19.99", "premium_package_5", 3400, 0.4f));
            gemPacks.Add(ApplyPremiumPackage("Barrel of gems", "premium_5", "$49.99", "premium_package_6", 10200, 0.5f));

            // Posted only after every list is filled, so listeners see the whole catalogue.
            MSGer.Post<IAP_ALL_ITEMS_CREATED>(msg => { });
        }

        public static Entity SuggestCoinPack(int coinsNeeded)
        {
            // Returns the first pack whose quantity covers the need, or else the largest. For
            // example, 5000 coins gives Stack of gold and 400000 gives Mountain of gold. Last
            // throws if the list is still empty.
            return coinPacks.FirstOrDefault(x => x.GetComponent<VirtualPurchaseComponent>().quantity >= coinsNeeded)
                ?? coinPacks.Last();
        }

        public static Entity SuggestGemPack(int gemsNeeded)
        {
            // Same rule over gem quantities: 500 gems gives Pouch of gems (635), and 20000 gives
            // Barrel of gems.
            return gemPacks.FirstOrDefault(x => x.GetComponent<RealPurchaseComponent>().quantity >= gemsNeeded)
                ?? gemPacks.Last();
        }

        private static Entity ApplyCartridgePurchase(RewardTiers tier, int price)
        {
            // The tier's display name becomes the entity name and, through NameComponent, the item
            // name.
            Entity ent = new Entity(Reward.typename[tier]);
            ent.AddComponents(
                new NameComponent() { name = ent.name },
                new IconComponent() { iconPath = Reward.rewardVisuals[tier].small },
                new VirtualPurchaseComponent() { price = price, currencyType = CurrencyType.Free, quantity = 1 });
            ent.AddBehaviours(new PurchaseWithVirtualCurrencyBehaviour(),
                new PurchaseConfirmation());

            // On success it posts REWARD_GAINED with a reward built from the tier, asks to open
            // the reward screen, and records a deltaDNA transaction of price gold spent for one
            // chest. The sound relay is added afterwards by AddDefaultEntityBehaviour.
            ent.AddRelayLocal<GUI_SHOP_PURCHASE_SUCCESE>(in_msg =>
            {
                MSGer.Post<REWARD_GAINED>(msg => { msg.reward = Reward.CreateRewardFromTier(tier); });
                MSGer.Post<GUI_OPEN_POPUP>(msg => { msg.popupToOpen = PopupWindowType.RewardScreen; });

                GameEvent _event = new GameEvent("transaction")
                .AddParam("transactionName", "Purchasing Chest")
                .AddParam("transactionType", "PURCHASE")
                .AddParam("productsReceived",
                    new Product().AddItem(tier.ToString(), "Chest", 1))
                .AddParam("productsSpent",
                    new Product().AddVirtualCurrency("Gold", "GRIND", price));
                    
                DDNA.Instance.RecordEvent(_event);
            });


            AddDefaultEntityBehaviour(ent);

            return ent;
        }

        private static Entity ApplyPixelPackage(string name, int quantity, string iconPath, int packagePrice, float savings = 0)
        {
            Entity ent = new Entity(name);
            ent.AddComponents(
                new NameComponent() { name = ent.name },
                new IconComponent() { iconPath = iconPath },
                new VirtualPurchaseComponent()
                {
                    price = packagePrice,
                    currencyType = CurrencyType.Premium,
                    quantity = quantity,
                    savingPercent = savings,
                    currencyReceived = CurrencyType.Free
                });

            ent.AddBehaviours(
                new PurchaseWithVirtualCurrencyBehaviour(),
                new PurchaseConfirmation());

            ent.AddRelayLocal<GUI_SHOP_PURCHASE_SUCCESE>(msg =>
            {
                // Credits quantity gold to the player's free currency, then logs the trade as gold
                // received for packagePrice gems.
                Main.Instance.PlayerData.FreeCurrency += quantity;

                GameEvent _event = new GameEvent("transaction")
                .AddParam("transactionName", "Purchasing Gold")
                .AddParam("transactionType", "PURCHASE")
                .AddParam("productsReceived",
                    new Product().AddVirtualCurrency("Gold", "GRIND", quantity))
                .AddParam("productsSpent",
                    new Product().AddVirtualCurrency("Gems", "PREMIUM", packagePrice));

                DDNA.Instance.RecordEvent(_event);
            });

            AddDefaultEntityBehaviour(ent);

            return ent;
        }

        private static Entity ApplyPremiumPackage(string name, string iconPath, string defaultPrice, string uniqueStoreID, int quantity, float savings = 0)
        {
            Entity ent = new Entity(name);
            // No numeric price is set here; defaultPrice only fills formattedPriceData, and the
            // store ID is kept beside it.
            ent.AddComponents(
                new NameComponent() {name = ent.name},
                new IconComponent() { iconPath = iconPath },
                new RealPurchaseComponent()
                {

                    quantity = quantity,
                    uniqueStoreID = uniqueStoreID,
                    formattedPriceData = defaultPrice,
                    savingPercent = savings,
                    currencyReceived = CurrencyType.Premium

                });
            // Only the real-currency purchase behaviour and, below, the shared sound relay are
            // attached in this method.
            ent.AddBehaviours(new PurchaseWithRealCurrencyBehaviour());

            AddDefaultEntityBehaviour(ent);

            return ent;
        }

        /// <summary>
        /// Adds the buy-sound relay that every shop item shares. Each builder calls it last, after
        /// any item-specific relay.
        /// </summary>
        private static void AddDefaultEntityBehaviour(Entity ent)
        {
            ent.AddRelayLocal<GUI_SHOP_PURCHASE_SUCCESE>(in_msg =>
            {
                MSGer.Post<AUDIO_PLAY>(msg => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Shop/Buy", true); });
            });

        }
    }
}
