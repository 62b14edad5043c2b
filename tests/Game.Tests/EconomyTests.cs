using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class EconomyTests
    {
        // A profile past the tutorial with its three quests (Debugging keys skipTutorial, addAllQuests), saved for the next start.
        static HostRun Player()
        {
            var run = new HostRun();
            run.Play("frames 60", "key down Alpha5", "frames 1", "key up Alpha5", "key down F1", "frames 1", "key up F1", "frames 5");
            return run;
        }

        static string[] Buy(string tile)
        {
            return new[] { "click " + tile, "frames 5", "click confirmButton", "frames 30" };
        }

        // J29: a chest for coins is refused without them; gold for gems (premium hax), then the chest opens on the reward screen.
        [Fact]
        public void ShopSellsChestsAndGold()
        {
            string chest = "cartridgeParent/GUI_SHOP_ITEM(Clone)/Buy 0";
            string log = Player().Play(new[] { "frames 60", "call GUIWindowPocket.OpenGUI 3", "frames 5" }
                .Concat(Buy(chest)).Concat(new[] { "text", "call Cheats.TogglePremium" }).Concat(Buy("freeParent/GUI_SHOP_ITEM(Clone)/Buy 0"))
                .Concat(new[] { "call Cheats.TogglePremium" }).Concat(Buy(chest)).Concat(new[] { "text" }).ToArray());
            Assert.Single(Regex.Matches(log, "Purchasing Chest"));
            Assert.Contains("\"virtualCurrencyName\":\"Gold\",\"virtualCurrencyType\":\"GRIND\",\"virtualCurrencyAmount\":10000", log);
            Assert.Contains("freeCurrency: <mspace=0.6em>8000<", log);
            Assert.Contains("Reward/rewardMetaData/gameTitelLabel: ", log);
        }

        // J30 (issue 10): a gem pack goes through the game's Purchaser to the store, which answers unpaid: no gems.
        [Fact]
        public void GemPackUnpaidGivesNoGems()
        {
            string log = Player().Play("frames 60", "call GUIWindowPocket.OpenGUI 3", "frames 5", "click premiumParent/GUI_SHOP_ITEM(Clone)/Buy 0", "frames 30", "text");
            Assert.Contains("Purchasing product asychronously: 'premium_package_1'", log);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'premium_package_1'", log);
            Assert.Contains("premiumCurrency: <mspace=0.6em>0<", log);
        }

        // J24: two Epic chests (Debugging rewardAndOpen) open one by one: each an Epic (4-effect) cartridge and an RR item.
        [Fact]
        public void RewardScreenOpensChestsByTier()
        {
            string log = Player().Play("frames 60", "key down Alpha7", "frames 1", "key up Alpha7", "frames 5", "text",
                "call GUIWindowReward.RewardClaimed", "frames 5", "text");
            Assert.Equal(2, Regex.Matches(log, "AdditionalReward\\(Clone\\)/rewardTitel: ").Count);
            Assert.Equal(8, Regex.Matches(log, "parentGUIInfoAttribute/GUI_EQUIP_INFO_ATTRIBUTE\\(Clone\\)/description").Count);
            Assert.Contains("gearNotificationCounter: 2", log);
        }

        // J26: the free chest is ready on a new profile, gives coins, a cartridge and an RR item, then waits 4 hours.
        [Fact]
        public void FreeChestEveryFourHours()
        {
            string log = Player().Play("frames 60", "call GUIFreeRewardButton.Clicked", "frames 5", "text", "call GUIWindowReward.RewardClaimed",
                "call GUIFreeRewardButton.Clicked", "frames 5");
            Assert.Contains("Chests available: 1", log);
            Assert.Contains("AdditionalReward(Clone)/rewardTitel: ", log);
            Assert.Contains("timeLeftText: 3H 59M", log);
            Assert.Contains("Chests available: 0", log);
        }
    }
}
