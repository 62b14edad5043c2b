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
    }
}
