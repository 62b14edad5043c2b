using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    public class EconomyTests
    {
        // n presses of Debugging rewardAndOpen: 2n Epic cartridges from the reward screen, then the gear tab.
        static string[] Cartridges(int n, params string[] then)
        {
            // Each press gives two Epic chests, so each press is followed by two claims. Without
            // the second claim, a chest stays pending.
            return Concat("frames 60", Repeat(n, Key("Alpha7", 1, 1), "call GUIWindowReward.RewardClaimed", "call GUIWindowReward.RewardClaimed"),
                "call GUIWindowPocketNavigation.ButtonClicked 8", "frames 5", then);
        }

        // A player past the tutorial with 10000 coins and 1000 gems in the save.
        static HostRun Rich()
        {
            HostRun player = Player();
            // Written into the save before the run starts, so the game loads these amounts instead
            // of earning them.
            player.Save("FreeCurrency", 10000);
            player.Save("PremiumCurrency", 1000);
            return player;
        }

        static string[] Buy(string tile)
        {
            return new[] { "click " + tile, "frames 5", "click confirmButton", "frames 30" };
        }

        // J29: a chest for coins the player lacks offers the gold pack that covers them (100 gems); once the gold is bought,
        // so is the chest, which opens on the reward screen.
        [Fact]
        public void ShopSellsChestsAndGold()
        {
            HostRun player = Player();
            player.Save("PremiumCurrency", 100);
            string log = player.Play(Concat("frames 60", "call GUIWindowPocket.OpenGUI 3", "frames 5", Buy("cartridgeParent/GUI_SHOP_ITEM(Clone)/Buy 0"), "text",
                Buy("GUIWindowPurchaseRedirect/buyButton"), "text"));
            // The chest costs 2000 more coins than the player has. The 10000-coin pack covers that
            // and leaves 10000 - 2000 = 8000 once the chest is paid, as the next checks expect.
            Assert.Contains("GUIWindowPurchaseRedirect/description: Need 2000 more <sprite=23>!\nStack of gold x10000", log);
            // The chest is bought exactly once: buying the gold completes the pending chest and
            // does not start a second purchase.
            Assert.Single(Regex.Matches(log, "Purchasing Chest"));
            Assert.Contains("\"virtualCurrencyName\":\"Gold\",\"virtualCurrencyType\":\"GRIND\",\"virtualCurrencyAmount\":10000", log);
            Assert.Contains("freeCurrency: <mspace=0.6em>8000<", log);
            Assert.Contains("Reward/rewardMetaData/gameTitelLabel: ", log);
        }

        // J30 (issue 10): a gem pack goes through the game's Purchaser to the store, which answers unpaid: no gems.
        // Restore purchases in the settings goes to the Purchaser too.
        [Fact]
        public void GemPackUnpaidGivesNoGems()
        {
            string log = Player().Play("frames 60", "call GUIWindowPocket.OpenGUI 3", "frames 5", "click premiumParent/GUI_SHOP_ITEM(Clone)/Buy 0", "frames 30", "text",
                "call GUIWindowPocketNavigation.ButtonClicked 7", "frames 5", "click restorePurchaseButton");
            Assert.Contains("Purchasing product asychronously: 'premium_package_1'", log);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'premium_package_1'", log);
            Assert.Contains("premiumCurrency: <mspace=0.6em>0<", log);
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", log);
        }

        // J24: two Epic chests (Debugging rewardAndOpen) open one by one: each an Epic (4-effect) cartridge and an RR item.
        // Two more, quit with the second pending (saved): the next start's pocket offers it and opens it.
        [Fact]
        public void RewardScreenOpensChestsByTier()
        {
            HostRun run = Player();
            string log = run.Play(Concat("frames 60", Key("Alpha7", 1, 5), "text", "call GUIWindowReward.RewardClaimed", "frames 5", "text", Key("Alpha7", 1, 5)));
            // One reward title per chest opened in the first run: the two from the first press.
            Assert.Equal(2, Regex.Matches(log, "AdditionalReward\\(Clone\\)/rewardTitel: ").Count);
            // Two Epic cartridges with 4 effects each give 8 attribute rows.
            Assert.Equal(8, Regex.Matches(log, "parentGUIInfoAttribute/GUI_EQUIP_INFO_ATTRIBUTE\\(Clone\\)/description").Count);
            Assert.Contains("gearNotificationCounter: 2", log);
            // A new start of the same save, with the second pair's last chest still pending.
            log = run.Play("frames 60", "text");
            // 4 rows: a single Epic cartridge, the pending one opened on this start.
            Assert.Equal(4, Regex.Matches(log, "parentGUIInfoAttribute/GUI_EQUIP_INFO_ATTRIBUTE\\(Clone\\)/description").Count);
            Assert.Contains("gearNotificationCounter: 4", log);
            // Opening the pending chest clears it from the save, so a third start offers nothing.
            Assert.Contains("\"PendingRewardsComponents\":[]", run.Read("playerdata.json"));
        }

        // J26: the free chest is ready on a new profile, gives coins, a cartridge and an RR item, then waits 4 hours;
        // in any time zone of the device (New York's is 5 hours behind UTC).
        [Fact]
        public void FreeChestEveryFourHours()
        {
            HostRun run = Player();
            // The device clock is 5 hours behind UTC. If the wait mixed local time and UTC, the
            // timer would be 5 hours off from 3H 59M.
            run.Environment["TZ"] = "America/New_York";
            string log = run.Play("frames 60", "call GUIFreeRewardButton.Clicked", "frames 5", "text", "call GUIWindowReward.RewardClaimed",
                "call GUIFreeRewardButton.Clicked", "frames 5");
            Assert.Contains("Chests available: 1", log);
            Assert.Contains("AdditionalReward(Clone)/rewardTitel: ", log);
            // 4 hours less the few frames since the claim.
            Assert.Contains("timeLeftText: 3H 59M", log);
            Assert.Contains("Chests available: 0", log);
        }

        // J31: equip three cartridges, the fourth asks for a swap, the swap puts it in the first slot; then it is unequipped.
        // (The cartridges in use come first in the scene: the equipped slots, then the info panel's preview while it is open.)
        [Fact]
        public void GearEquipSwapUnequip()
        {
            string log = Player().Play(Cartridges(2, "call GUIEquippableCartridge[0].OnItemClicked", "click equipButton",
                "call GUIEquippableCartridge[2].OnItemClicked", "click equipButton", "call GUIEquippableCartridge[4].OnItemClicked", "click equipButton",
                "call GUIEquippableCartridge[6].OnItemClicked", "click equipButton", "text", "call GUIEquippableCartridge[0].OnItemClicked",
                "call GUIEquippableCartridge[6].OnItemClicked", "text", "click equipButton", "call GUIEquippableCartridge[5].OnItemClicked", "text"));
            // Swap mode has to show Cancel before the swap shows UNEQUIP. Searching from cancel
            // onward makes the order part of the check.
            int cancel = log.IndexOf("equipButtonText: Cancel"), swapped = log.IndexOf("equipButtonText: UNEQUIP", cancel);
            Assert.True(cancel > 0 && swapped > cancel);
            // The unequip at the end brings EQUIP back after the swap.
            Assert.True(log.LastIndexOf("equipButtonText: EQUIP") > swapped);
            // In swap mode the same cartridge picked again (the grid's [7]) leaves swap mode: the button is Equip again.
            log = Player().Play(Cartridges(2, "call GUIEquippableCartridge[0].OnItemClicked", "click equipButton", "call GUIEquippableCartridge[2].OnItemClicked",
                "click equipButton", "call GUIEquippableCartridge[4].OnItemClicked", "click equipButton", "call GUIEquippableCartridge[6].OnItemClicked",
                "click equipButton", "call GUIEquippableCartridge[7].OnItemClicked", "text"));
            // Only text after swap mode began counts, so the EQUIP shown before swapping cannot
            // satisfy the check.
            Assert.Contains("equipButtonText: EQUIP", log.Substring(log.IndexOf("equipButtonText: Cancel") + 1));
        }

        // J32: an upgrade costs coins and runs a timer (notification at its end); the skipped ad gives no speed-up;
        // finishing now with gems unlocks the next effect.
        [Fact]
        public void GearUpgradeAdAndFinishNow()
        {
            string log = Rich().Play(Cartridges(1, "call GUIEquippableCartridge[0].OnItemClicked", "click upgradeButton", "frames 5",
                "click Speedup", "frames 5", "text", "click Finish", "frames 5", "text"));
            Assert.Contains("\"transactionName\":\"Start Upgrade\"", log);
            Assert.Contains("ITEM UPGRADE COMPLETE!", log);
            // A 2-hour timer read a few seconds in. The prefix matches any 01:59:5x.
            Assert.Contains("description: Upgrading: 01:59:5", log);
            // The skipped ad must not take an hour off.
            Assert.DoesNotContain("-1 hour", log);
            // Only the text after the finish is checked, because the timer was still shown before
            // it.
            string finished = log.Substring(log.IndexOf("\"transactionName\":\"Finish Upgrade\""));
            Assert.DoesNotContain("Upgrading: ", finished);
            // After finishing, exactly one effect shown stays locked: the next one is now
            // unlocked.
            Assert.Single(Regex.Matches(finished, "/name: Locked"));
        }

        // J33: favourite one (its sell button refuses), sell the next one viewed, upgrade one, one equipped: sell all takes only the other two.
        [Fact]
        public void GearFavouriteSellAndSellAll()
        {
            string log = Rich().Play(Cartridges(3, "call GUIEquippableCartridge[0].OnItemClicked", "click equipButton",
                "call GUIEquippableCartridge[2].OnItemClicked", "click favouriteButton", "click sellButton", "call GUIEquippableCartridge[5].OnItemClicked",
                "click sellButton", "call GUIEquippableCartridge[3].OnItemClicked", "click upgradeButton", "call GUIScreenGear.UpdateOverlay", "text",
                "call GUIScreenGear.SellAll", "call GUIScreenGear.UpdateOverlay", "frames 5", "text"));
            // Six cartridges: one equipped, one favourite, one sold, one upgrading. That leaves 6
            // - 4 = 2 for sell all.
            Assert.Contains("about to sell <color=green>2</color> cartridges", log);
            // One single sale plus the two from sell all. The favourite's refused sale adds none.
            Assert.Equal(3, Regex.Matches(log, "\"transactionType\":\"SALE\"").Count);
            Assert.Contains("No available cartridges to sell", log);
        }

        // J27: a partner's link opens; coming back to the app gives its coins and gems, once.
        [Fact]
        public void FreeStuffOncePerLink()
        {
            // Pause and resume stand for leaving the app for the link and coming back.
            string[] claim = { "click GUI_FREE_STUFF_SOCIAL_MEDIA(Clone)/button 0", "pause", "frames 5", "resume", "frames 5", "text" };
            string log = Player().Play(Concat("frames 60", "call GUIWindowPocket.OpenGUI 6", "frames 5", claim, claim));
            Assert.Equal(2, Regex.Matches(log, "OpenURL: http://www.facebook.com/BluefieldGames").Count);
            // The same total after both claims shows that the second claim gave nothing.
            Assert.Equal(2, Regex.Matches(log, "freeCurrency: <mspace=0.6em>530<").Count);
            Assert.Equal(2, Regex.Matches(log, "premiumCurrency: <mspace=0.6em>10<").Count);
        }

        // J22: three quests, one active (with progress); a skip is refused without 500 coins, then (10000 coins saved) costs 500;
        // in a run the active quest progresses and completes (Debugging fakeQuestProgress, completeQuest): a chest and a new quest.
        // Each row shows its own quest's progress, also a row the pool hands on from the completed quest.
        [Fact]
        public void QuestsSkipAndComplete()
        {
            HostRun player = Player();
            string log = player.Play("frames 60", "call GUIWindowPocket.OpenGUI 4", "frames 5", "text", "call GUI_QUEST_OVERVIEW.SkipQuest QuestMetaComponent", "text");
            player.Save("FreeCurrency", 10000);
            log += player.Play(Concat("frames 60", "call GUIWindowPocket.OpenGUI 4", "frames 5", "call GUI_QUEST_OVERVIEW.SkipQuest QuestMetaComponent", "text",
                "call GUIWindowPocketNavigation.ButtonClicked 4", "call GUIWindowPocket.OnPlay", "seconds 1", Key("Alpha9", 1, 1), "text",
                Key("Alpha4", 1, 5), "call GUIWindowPlay.OpenGUI 4", "frames 5", "text"));
            // Each text dump starts at the top menu's coins, so texts[1] to texts[5] are the five
            // dumps in order.
            string[] texts = log.Split(new[] { "GUITopMenu/freeCurrency" }, System.StringSplitOptions.None);
            Assert.Equal(3, Regex.Matches(texts[1], "questContainer/GUI_QUEST_ITEM\\(Clone\\)/description").Count);
            Assert.Equal(3, Regex.Matches(texts[1], "questContainer/GUI_QUEST_ITEM\\(Clone\\)/progressText: 0[.0]* / ").Count);
            Assert.Contains("Need 500\nmore coins!", texts[2]);
            // 10000 - 500 for the skip.
            Assert.Contains("<mspace=0.6em>9500<", texts[3]);
            Assert.Contains("Quest skipped", texts[3]);
            // The active quest now shows progress above zero.
            Assert.Matches("progressText: [0-9.]*[1-9][0-9.]* / ", texts[4]);
            Assert.Contains("\"rewardName\":\"Quest Reward\",\"rewardProducts\":{\"items\":[{\"item\":{\"itemName\":\"Worn\",\"itemType\":\"Chest\"", texts[4]);
            Assert.Equal(3, Regex.Matches(texts[5], "questContainer/GUI_QUEST_ITEM\\(Clone\\)/description").Count);
            // No row may show progress equal to its goal. A row handed on from the completed quest
            // showing the old progress would match.
            Assert.DoesNotMatch("progressText: ([0-9.]+) / \\1\n", texts[5]);
        }

        // J23: with game services on, a run's pixel clouds reach Coinivore's first stage (reported); saved (the free chest's save),
        // the next start's Dusty has +10 % score multiplier and the achievements window lists it.
        [Fact]
        public void AchievementsRaiseTheMultiplier()
        {
            HostRun run = Player();
            // The held touch keeps Dusty collecting for 25 seconds. The free chest's claim
            // afterwards is what saves the progress.
            string log = run.Play(Concat("frames 60", "call CloudSaveButton.OnClick", "frames 30", "call GUIWindowPocket.OnPlay", "seconds 1", Shields,
                "touch down 540 960", "seconds 25", "touch up 540 960", "frames 5", "call GUIFreeRewardButton.Clicked", "frames 5"));
            Assert.Contains("[GameServices] achievement progress coinivore_1: 100%", log);
            log = run.Play("frames 60", "call GUIWindowPocket.OnPlay", "seconds 1", "call GUIWindowPlay.OpenGUI 12", "frames 5", "text");
            // 100% base plus Coinivore's 10%.
            Assert.Contains("GUI_MULTIPLIER_TEXT/txt: 110%", log);
            Assert.Contains("GUI_ACHIEVEMENT(Clone)/titleText: Coinivore", log);
            Assert.Contains("totalBonusText: +10%", log);
        }

        // J23 rule: an achievement that passes a stage while active takes back, when deactivated, the bonus it gave.
        [Fact]
        public void AchievementTakesBackTheBonusItGave()
        {
            var dusty = new Entity("Dusty");
            dusty.AddComponent(new DustyComponent());
            var multiplier = new DustyScoreMultiplierComponent();
            dusty.AddComponent(multiplier);
            var jumps = new RRCOMAchievements.JumpAchievement();
            jumps.Activate();
            // Passes a stage while active, so the achievement grants its bonus now.
            jumps.Progress = 10;
            jumps.Deactivate();
            // 1 means the granted bonus was taken back in full.
            Assert.Equal(1f, multiplier.scoreMultiplier, 4);
            dusty.Destroy();
        }

        // J25: a run with a completed quest (Debugging completeQuest) ends: the end screen adds the day's 500 coins; not a second
        // time today; with the last claim set to yesterday (Debugging lastRewardToYesterday) the streak's second day gives 1000.
        [Fact]
        public void DailyRewardOnTheEndScreen()
        {
            // mark ends a part, so that each run's end screen is checked on its own.
            string[] run = Concat("call GUIWindowPocket.OnPlay", "seconds 1", Key("Alpha4", 1, 0), "seconds 8", "text", "mark");
            string[] next = { "call GUIWindowEndScreen.ContinuePressed", "frames 200", "call GUIWindowReward.RewardClaimed", "frames 10",
                "call GUIWindowEndScreen.ContinuePressed", "frames 200" };
            // F2 (lastRewardToYesterday) comes before the third run only, so only that run
            // continues the streak.
            string[] parts = Marked(Player().Play(Concat("frames 200", run, next, run, next, Key("F2", 1, 2), run)));
            // The first run gets the day's reward, the second the same day gets nothing, and the
            // third gets the streak's second day.
            int[] bonus = { 500, 0, 1000 };
            for (int i = 0; i < 3; i++)
            {
                // The coins the run banked are read from the log, so the expected total is that
                // figure plus the day's bonus.
                int banked = (int)Number(parts[i], "coinsTotal");
                Assert.Contains("freeCurrency: <mspace=0.6em>" + (banked + bonus[i]) + "<", parts[i]);
            }
            Assert.Contains("Next quest bonus unlocks in", parts[1]);
        }

        // J28: three equipped cartridges' unlocked effects are on in the run (the run's analytics count them); see the rule below.
        [Fact]
        public void EquippedEffectsGoIntoTheRun()
        {
            string log = Player().Play(Cartridges(2, "call GUIEquippableCartridge[0].OnItemClicked", "click equipButton", "call GUIEquippableCartridge[2].OnItemClicked",
                "click equipButton", "call GUIEquippableCartridge[4].OnItemClicked", "click equipButton", "call GUIWindowPocketNavigation.ButtonClicked 8", "frames 5",
                "call GUIWindowPocket.OnPlay", "seconds 8"));
            // One count per equipped cartridge's unlocked effect, with three cartridges equipped.
            Assert.Contains("\"itemEffectCount\":3,", log);
        }

        // J25 rule: the daily streak goes on after yesterday's claim and restarts after a missed day.
        [Fact]
        public void DailyStreakResetsAfterAMissedDay()
        {
            // UtcNow.Date puts the last claim at midnight UTC one day back, which keeps the streak
            // at 3.
            var data = new PlayerDataComponent { DailyRewardCount = 3, LastDailyRewardDateTime = System.DateTime.UtcNow.Date.AddDays(-1) };
            Assert.Equal(3, data.DailyRewardCount);
            // Two days back means a day was missed, so the same getter now gives 0.
            data.LastDailyRewardDateTime = System.DateTime.UtcNow.Date.AddDays(-2);
            Assert.Equal(0, data.DailyRewardCount);
        }

        // J28 rule: an enabled effect fires on its trigger: ID8 gives Dusty coins on every jump; the passive ID1 (+1 max shield) at the start;
        // once Dusty is on a line, ID78 gives 5 coins for a shield lost and ID18 raises the coin value by 0.05 for a shield gained.
        [Fact]
        public void EffectsFireOnTriggerAndAtStart()
        {
            var dusty = new Entity("Dusty");
            dusty.AddComponent(new DustyComponent());
            // The coin value starts at 0, so the 0.05 read at the end comes from ID18 alone.
            dusty.AddComponent(new CurrencyComponent { Multiplier = IXVELIX.Stats.Modifiable<float>.Create(0f) });
            var shield = new ShieldComponent();
            dusty.AddComponent(shield);
            dusty.AddComponent(new FloatComponent());
            dusty.Activate(); // as the game's Character.Create does: triggers set up before Dusty hook it now
            float coins = 0;
            IXVELIX.Messages.MSGer.AddListener<MSGS.PLAYER_FREE_CURRENCY_DELTA>(msg => coins += msg.deltaFree);
            // The trigger table is static and outlives a test, so it is set up only once per
            // process.
            if (EventTriggerSystem.eventTriggers == null) // what the Initializer runs at the start
                typeof(EventTriggerSystem).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            ItemEffectSystem.AttemptToInitialise();
            var jump = new ItemEffectInfo("ID8", 1f);
            jump.SetState(true);
            IXVELIX.Messages.MSGer.Post<MSGS.INPUT_JUMPED>(msg => { });
            IXVELIX.Messages.MSGer.Post<MSGS.INPUT_JUMPED>(msg => { });
            // Two jumps at 5 coins each.
            Assert.Equal(10f, coins);
            var passive = new ItemEffectInfo("ID1", 1f);
            passive.SetState(true);
            IXVELIX.Messages.MSGer.Post<MSGS.GAME_STARTED>(msg => { });
            // Up from 0 to 1 when the game starts, from the passive effect.
            Assert.Equal(1, shield.MaxCharges);
            var lost = new ItemEffectInfo("ID78", 1f);
            var gained = new ItemEffectInfo("ID18", 1f);
            lost.SetState(true);
            gained.SetState(true);
            // Dusty counts as on a line only after this message. Before it, ID78 and ID18 do not
            // fire.
            dusty.Messager.PostMessage<MSGS.ENTITY_ATTACHED>(msg => { });
            shield.Charges -= 1;
            shield.Charges += 1;
            // 10 from the jumps plus 5 for the lost shield.
            Assert.Equal(15f, coins);
            Assert.Equal(0.05f, dusty.GetComponent<CurrencyComponent>().Multiplier.BaseValue, 4);
            // All four are turned off because the message bus is static: left on, they would fire
            // in later tests.
            jump.SetState(false);
            passive.SetState(false);
            lost.SetState(false);
            gained.SetState(false);
            dusty.Destroy();
        }

        // J28 rule: an effect's number grows with its tier and power (ID3, 32-bit: +2 to +3 max shields; the coin value per shield
        // gained: ID18, 8-bit, up to ID17, 16-bit, up to ID56, 32-bit); it keeps its tier (which sets the least power a cartridge gives it);
        // a cartridge draws no two alike (jump coins at each tier; one trigger firing two effects).
        [Fact]
        public void EffectTiersAndLikeEffects()
        {
            if (EventTriggerSystem.eventTriggers == null)
                typeof(EventTriggerSystem).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            ItemEffectSystem.AttemptToInitialise();
            System.Func<string, float, float> number = (id, power) =>
                float.Parse(Regex.Match(ItemEffectSystem.itemEffects[id].GetDescription(power, true), ">([0-9.]+)<").Groups[1].Value);
            // Power 0 and power 1 give both ends of ID3's range.
            Assert.Equal(new[] { 2f, 3f }, new[] { number("ID3", 0f), number("ID3", 1f) });
            Assert.True(number("ID18", 1f) <= number("ID17", 0f) && number("ID17", 0f) < number("ID17", 1f) && number("ID17", 1f) <= number("ID56", 0f));
            Assert.All(ItemEffectSystem.itemEffectsTiered, tier => Assert.All(tier.Value, effect => Assert.Equal(tier.Key, effect.Tier)));
            var comparer = new ItemEffectComparer();
            // Jump-coin effects of three tiers count as alike, so Distinct keeps one.
            Assert.Single(new[] { "ID8", "ID10", "ID47" }.Select(id => ItemEffectSystem.itemEffects[id]).Distinct(comparer));
            // Tier 99 keeps these test effects apart from the game's own tiers.
            var twice = new[] { "twice1", "twice2" }.Select(id => new ItemEffect(id, (ItemEffectTier)99).AddEventTrigger<EventTriggers.ETJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin(power => 1)).AddTriggeredEffect(new ItemEffects.EEGainShield(power => 1))).ToArray();
            Assert.True(comparer.Equals(twice[0], twice[1]));
            // The test effects are removed from the static tables so that later tests see only the
            // game's effects.
            ItemEffectSystem.itemEffects.Remove("twice1");
            ItemEffectSystem.itemEffects.Remove("twice2");
            ItemEffectSystem.itemEffectsTiered.Remove((ItemEffectTier)99);
        }
    }
}
