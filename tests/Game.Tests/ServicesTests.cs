using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    public class ServicesTests
    {
        const string Settings = "Main/GUI/GUIWindowSettings/", Social = "Main/GUI/GUIEarnFreeStuff/ScrollField/GUI_FREE_STUFF_COMPANY(Clone)/GUI_FREE_STUFF_SOCIAL_MEDIA(Clone)/button";
        static readonly string[] SkipTutorial = Concat("frames 60", Key("Alpha5"));

        static string Save(HostRun run)
        {
            // The timestamps are removed, so two saves compare by their content.
            return Regex.Replace(run.Read("playerdata.json"), "\"(FreeRewardTimestamp|SaveTimestapLocal)\":\"[^\"]*\"", "");
        }

        // J34: a new profile plays the in-run tutorial step by step to the end, which is saved.
        [Fact]
        public void InRunTutorialTeachesThenPlays()
        {
            var run = new HostRun();
            // 3 s holding, then five upward swipes 1.5 s apart for "Jumps (5/5)". The texts
            // afterwards catch the later steps.
            string log = run.Play(Concat("frames 60", "call GUIWindowPocket.OnPlay", "frames 200", "text",
                "touch down 540 900", "seconds 3", "touch up 540 900", "seconds 2",
                Repeat(5, "touch down 540 900", "frames 2", "touch move 540 500", "frames 2", "touch up 540 500", "seconds 1.5"),
                "text", "seconds 3", "text", "seconds 6", "text", "seconds 16", "text"));
            foreach (string step in new[] { "Tap and hold to accelerate", "Jumps (5/5)", "Enemies are dangerous", "Shields (", "You are now ready to play!" })
                Assert.Contains(step, log);
            // -1 is what the save holds after the tutorial's end.
            Assert.Contains("\"tutorialStage\":-1", run.Read("playerdata.json"));
        }

        // J35: after the in-run tutorial (skipped by key) the menu tutorial spotlights the free chest, the gear tab, a cartridge,
        // its effects and the upgrade (paid with the 400 coins it gives), then equips it; each tap on the spotlight goes on.
        // J42: the upgrade's notification is cancelled when its setting is turned off.
        [Fact]
        public void MenuTutorialLeadsFromFreeChestToEquip()
        {
            var run = new HostRun();
            // Each tap waits 5 frames, prints the spotlight's text and clicks its button.
            var tap = new[] { "frames 5", "text", "click GUIHighlight/fakeButton" };
            // One tap before the reward is claimed and six after: seven taps for the seven steps
            // below.
            string log = run.Play(Concat("frames 60", Key("Alpha6"), "call GUIWindowPocket.OpenGUI 2", tap, "call GUIWindowReward.RewardClaimed",
                tap, tap, tap, tap, tap, tap, "frames 5", "call GUIWindowPocketNavigation.OpenGUI 7", "frames 5", "click GUIWindowSettings/noteUpgradeFinished"));
            string[] steps = { "Every 4 hours there is a free chest", "Items can be equipped, upgraded or sold", "Click on the item to see the effects",
                "This is an unlocked item effect", "This item effect is not unlocked", "I had just enough coins for an upgrade", "tap the Equip button" };
            int[] at = steps.Select(step => log.IndexOf(step)).ToArray();
            // Sorted ascending, at[0] is the smallest, so if it is found, every step is. The log
            // is the failure message.
            Assert.True(at[0] >= 0 && at.SequenceEqual(at.OrderBy(i => i)), log);
            Assert.Contains("\"transactionName\":\"Start Upgrade\"", log);
            Assert.Contains("[Audio] play CartridgeEquipAudio", log);
            int scheduled = log.IndexOf("(item_upgraded) ITEM UPGRADE COMPLETE!");
            // The upgrade's notification is scheduled before it is cancelled when
            // noteUpgradeFinished is turned off.
            Assert.True(scheduled >= 0 && scheduled < log.IndexOf("[Notification 0] cancelled"));
            Assert.Contains("\"tutorialGUI\":-1", run.Read("playerdata.json"));
        }

        // J36 + J42: the settings buttons change the settings, the daily notification follows the push toggles,
        // and the next start reads settings.json back.
        [Fact]
        public void SettingsAreChangedSavedAndReadBack()
        {
            var run = new HostRun();
            string log = run.Play(Concat(SkipTutorial, "call GUIWindowPocket.OpenGUI 7", "frames 10", "text",
                new[] { "musicButton", "soundButton", "voiceButton", "controlsSettingsButton", "privacyPolicyButton", "noteDailyQuest" }.Select(b => "click " + Settings + b).ToArray(),
                "call Slider.set_value 0.25", "frames 2", "click " + Settings + "noteFreeChest"));
            Assert.Contains("Version [1.0.0]", log);
            Assert.Contains("OpenURL: http://games.example/surfatron-privacy-policy/", log);
            Assert.Contains("(chest_ready) Surfatron!: There's a free chest waiting for ya.", log);
            // The last notification line is the free chest's cancel, after noteFreeChest is turned
            // off.
            Assert.EndsWith("[Notification 2] cancelled", log.Split('\n').Last(l => l.StartsWith("[Notification")));
            string settings = run.Read("settings.json");
            // settings.json must hold these fields in this order.
            Assert.Contains("\"MusicVolume\":0.0,\"SFXVolume\":0.0,\"VoiceVolume\":0.0,\"PushItemUpgrade\":true,\"PushChestReady\":false,\"PushDailyQuest\":false,\"SwipeControls\":false,\"LaunchSensitivity\":0.75", settings);
            // The next start reads settings.json: no free-chest notification is scheduled and,
            // with music at zero, no menu music plays.
            log = run.Play("frames 60", "call GUIWindowPocket.OpenGUI 7", "frames 10", "click " + Settings + "resetTutorialButton", "frames 30");
            Assert.DoesNotContain("[Notification 2]", log);
            Assert.DoesNotContain("[Audio] play MenuMusicConfig", log);
            Assert.Contains("\"tutorialStage\":0", run.Read("playerdata.json"));
        }

        // J37: coins and gems of a social reward, quests, an RR item and two chests' cartridges are saved; the next start
        // with the same folder has them back; a broken save starts a fresh profile and is kept as failedSave.json.
        [Fact]
        public void ProfileIsBackOnTheNextStartAndABrokenSaveIsKept()
        {
            var run = new HostRun();
            run.Play(Concat(SkipTutorial, Key("F1"), Key("T"), Key("Alpha7"), "call GUIWindowReward.RewardClaimed", "call GUIWindowPocket.OpenGUI 6", "frames 10", "click " + Social, "pause", "resume", "frames 10"));
            string saved = Save(run);
            // The social reward, quests, item and chests leave 530 coins and 10 gems.
            Assert.Contains("\"FreeCurrency\":530,\"PremiumCurrency\":10", saved);
            // A second start with the same folder shows the 530 and writes the same save again.
            Assert.Contains("freeCurrency: <mspace=0.6em>530<", run.Play(Concat("frames 60", Key("Alpha8"), "text")));
            Assert.Equal(saved, Save(run));
            // A truncated JSON save.
            File.WriteAllText(Path.Combine(run.DataPath, "playerdata.json"), "{\"FreeCurrency\": 53");
            // The broken save gives a fresh profile with 0 coins and is kept word for word as
            // failedSave.json.
            Assert.Contains("freeCurrency: <mspace=0.6em>0<", run.Play("frames 60", "text"));
            Assert.Equal("{\"FreeCurrency\": 53", run.Read("failedSave.json"));
        }

        // J38: a device saves to the cloud; another device sharing the cloud meets the conflicting-saves dialog
        // on enabling the cloud and keeps its local save or takes the cloud one. At their next starts each device
        // meets the other's newer save: the first keeps its own, which its next save puts in the cloud; the other takes that.
        [Fact]
        public void ConflictingSavesLetThePlayerChoose()
        {
            var first = new HostRun();
            // The first device enables the cloud and earns the social reward, so its save reaches
            // the cloud.
            first.Play(Concat(SkipTutorial, "call CloudSaveButton.OnClick", "frames 10", "call GUIWindowPocket.OpenGUI 6", "frames 10", "click " + Social, "pause", "resume", "frames 10"));
            string[] choose = Concat(SkipTutorial, "call CloudSaveButton.OnClick", "frames 10", "text");
            // Same cloud folder, its own data folder.
            var second = new HostRun { CloudPath = first.CloudPath };
            // Local then No backs out of the choice; Cloud then Yes takes the cloud save.
            string log = second.Play(Concat(choose, "call GUIChooseSave.OnLocalClicked", "call GUIChooseSave.OnNoClicked",
                "call GUIChooseSave.OnCloudClicked", "text", "call GUIChooseSave.OnYesClicked", "frames 10", "text",
                "call GUIWindowPocket.OpenGUI 6", "frames 10", "click " + Social + " 1", "pause", "resume", "frames 10"));
            Assert.Contains("GUIChooseSave/cloudText: <color=FF9900FF>Cloud</color>", log);
            Assert.Contains("<sprite=23>530\n<sprite=19>10", log);
            Assert.Contains("GUIChooseSave/ConfirmText: Keep CLOUD SAVE?", log);
            Assert.Contains("Replacing local with cloud", log);
            Assert.Contains("freeCurrency: <mspace=0.6em>530<", log);
            log = first.Play("frames 60", "text", "call GUIChooseSave.OnLocalClicked", "call GUIChooseSave.OnYesClicked",
                "call GUIWindowPocket.OpenGUI 6", "frames 10", "click " + Social + " 2", "pause", "resume", "frames 10", "text");
            // At its next start the first device sees its local 530/10 against the second device's
            // newer 930/18. It keeps local and reaches 795.
            Assert.Matches("localText: .*Local.*\nTimestamp: .*\n<sprite=23>530\n<sprite=19>10\n.*cloudText: .*Cloud.*\nTimestamp: .*\n<sprite=23>930\n<sprite=19>18\n", log);
            Assert.DoesNotContain("Replacing local with cloud", log);
            Assert.Contains("freeCurrency: <mspace=0.6em>795<", log);
            log = second.Play("frames 60", "text", "call GUIChooseSave.OnCloudClicked", "call GUIChooseSave.OnYesClicked", "frames 10", "text");
            // The second device now sees its local 930/18 against the first device's 795 in the
            // cloud, and takes the cloud.
            Assert.Matches("<sprite=23>930\n<sprite=19>18\n.*cloudText: .*Cloud.*\nTimestamp: .*\n<sprite=23>795\n", log);
            Assert.Contains("Replacing local with cloud", log);
            Assert.Contains("freeCurrency: <mspace=0.6em>795<", log);
            // A third device with a new profile keeps its local save, so the cloud's coins never
            // reach it.
            log = new HostRun { CloudPath = first.CloudPath }.Play(Concat(choose, "call GUIChooseSave.OnLocalClicked", "call GUIChooseSave.OnYesClicked", "frames 10", "text"));
            Assert.Contains("GUIChooseSave/localText: <color=FF9900FF>Local</color>", log);
            Assert.DoesNotContain("Replacing local with cloud", log);
            Assert.DoesNotContain("freeCurrency: <mspace=0.6em>530<", log);
        }

        // J39: the cloud save button signs in to the game services, enables the cloud and hides itself;
        // the next start signs in by itself.
        [Fact]
        public void GameServicesLoginEnablesTheCloud()
        {
            var run = new HostRun();
            // The second click finds the button already hidden.
            string log = run.Play("frames 60", "call CloudSaveButton.OnClick", "frames 10", "call CloudSaveButton.OnClick");
            Assert.Contains("game service authentication successful", log);
            Assert.Contains("Initialise cloud service", log);
            Assert.Contains("no active CloudSaveButton", log);
            // A start with nothing but frames still signs in.
            Assert.Contains("Authenticating User\ngame service authentication successful", run.Play("frames 10"));
        }

        // J40: Facebook login from the settings gives the one-time reward; the run's end uploads the highscore and ranks
        // the player among the friends, the rival score shows; logout deletes the tokens, a new login gives no second reward;
        // the next start is still connected, with no second reward.
        [Fact]
        public void FacebookLoginRewardRankingUploadAndLogout()
        {
            string facebook = "click " + Settings + "facebookButton";
            var run = new HostRun();
            string log = run.Play(Concat(PastTutorial, "call GUIWindowPocket.OpenGUI 7", "frames 10", facebook, "seconds 2", "text",
                "call GUIWindowReward.RewardClaimed", "call GUIWindowSettings.OpenGUI 2", "frames 10", "call GUIWindowPocket.OnPlay", "seconds 3", Key("Alpha3"), "seconds 4", "text",
                "call GUIWindowEndScreen.OpenGUI 7", "frames 10", facebook, "frames 10", "text", facebook, "seconds 2", "text"));
            Assert.Contains("facebookStatusText: Facebook (Connected)", log);
            Assert.Contains("freeCurrency: <mspace=0.6em>5000<", log);
            Assert.Contains("premiumCurrency: <mspace=0.6em>135<", log);
            // Ranks are populated once, although logout and a new login follow.
            Assert.Single(Regex.Matches(log, "POPULATE RANKS"));
            Assert.Matches("{\"score\":\"\\d+\",\"PartitionKey\":\"scores\",\"RowKey\":\"\\d+\"}", log);
            Assert.Contains("topRunner1/PlayerRank: #<mspace=0.6em>1<", log);
            Assert.Contains("GUIRivalScore/rivalScore: 0", log.Substring(log.IndexOf("topRunner1/PlayerRank")));
            Assert.Contains("Deleted facebook token.", log);
            Assert.Contains("facebookStatusText: Facebook (not Connected)", log);
            // 10000 would mean the login reward was given a second time.
            Assert.DoesNotContain("freeCurrency: <mspace=0.6em>10000<", log);
            log = run.Play("frames 60", "call GUIWindowPocket.OpenGUI 7", "frames 10", "text");
            Assert.Contains("facebookStatusText: Facebook (Connected)", log);
            Assert.DoesNotContain("POPULATE RANKS", log);
            Assert.DoesNotContain("Exception", log);
            Assert.DoesNotContain("no active GUIWindowPocket", log);
        }

        // J40: a saved Facebook login that the backend no longer accepts gives no REST token and no reward.
        [Fact]
        public void RefusedFacebookLoginGivesNoTokenAndNoReward()
        {
            var run = Player();
            // A stored login whose expiry is far ahead, so only the backend's refusal can reject
            // it.
            File.WriteAllText(Path.Combine(run.DataPath, "FacebookToken.json"), "{\"expirationTime\":\"2099-01-01T00:00:00Z\",\"lastRefresh\":\"2026-01-01T00:00:00Z\"," +
                "\"permissions\":[\"public_profile\",\"user_friends\"],\"tokenString\":\"fb-revoked\",\"userId\":\"315007856615886\",\"longLived\":true,\"$version\":\"1\"}");
            string log = run.Play("frames 60", "text");
            Assert.Contains("invalid_grant", log);
            Assert.DoesNotContain("POPULATE RANKS", log);
            Assert.Contains("freeCurrency: <mspace=0.6em>0<", log);
            // No REST token file is written for a refused login.
            Assert.False(File.Exists(Path.Combine(run.DataPath, "Token.json")));
        }

        // J41: the 30 s report (it runs from the start, the menu's 30 s keep a reward pocket out of the run), a completed quest and the end of a run reach the analytics with their parameters.
        [Fact]
        public void AnalyticsEventsAreRecorded()
        {
            // F1 fills the quests and 30 s pass in the menu for the scheduled report. After Play,
            // key 4 completes a quest and key 3 ends the run.
            string log = new HostRun().Play(Concat(SkipTutorial, Key("F1"), "seconds 30", "call GUIWindowPocket.OnPlay", "seconds 1", Key("Alpha4"), Key("Alpha3"), "seconds 2"));
            Assert.Contains("[DDNA] missionCompleted {\"isTutorial\":false,\"missionName\":", log);
            Assert.Matches("\\[DDNA\\] scheduledDataReport {\"buildVersion\":\"1.0.0\",\"coinsThisAppSession\":\\d+,\"coinsTotal\":\\d+,\"questsCompletedThisSession\":\\d+,", log);
            Assert.Matches("\\[DDNA\\] runEnded {.*\"questsCompletedThisRun\":1,\"reasonForRunEnd\":\"\\w+\",\"runDuration\":", log);
        }

        // J43: the companion game opens a connection (key L; the backend's first id is 323801); a short id is refused,
        // the right one connects and an owned RR item is sent: it fills its uploaded slot and leaves the inventory.
        [Fact]
        public void RRItemIsTransferred()
        {
            var run = new HostRun();
            // Key T gives an RR item and key L opens the connection. "32380" has five digits and
            // is refused; "323801" connects.
            string log = run.Play(Concat(SkipTutorial, Key("T"), Key("L"), "frames 10", "call GUIWindowPocket.OpenGUI 5", "frames 10", "text",
                "call TMP_InputField.set_text 32380", "click Transfer/connectButton", "call TMP_InputField.set_text 323801", "click Transfer/connectButton", "frames 10",
                "click GUI_RRITEM(Clone)/button", "frames 10", "text", Key("Alpha8")));
            Assert.Contains("Item fetch Succese: {\"id\":\"323801\"", log);
            Assert.Contains("Textfield requires 6 numbers", log);
            Assert.Contains("Transfer/responseMessage: Connected to: 323801", log);
            // The log is split at the first "Connected to" line; each part's RR item quantities
            // are summed.
            int[] owned = log.Split(new[] { "Transfer/responseMessage: Connected to" }, 2, System.StringSplitOptions.None)
                .Select(part => Regex.Matches(part, "/GUI_RRITEM\\(Clone\\)/quantity: (\\d+)").Cast<Match>().Sum(m => int.Parse(m.Groups[1].Value))).ToArray();
            // Sending the item takes one from the inventory.
            Assert.Equal(owned[0] - 1, owned[1]);
            Assert.Matches("Transfer/(Weapon|Life|Pixel)/itemName: ", log);
            Assert.Contains("\"RRid\":\"323801\"", run.Read("playerdata.json"));
        }

        // J44: the console connects the chat to the chat server, sends to the channel and hears another viewer.
        [Fact]
        public async Task TwitchChatSendsAndReceives()
        {
            // The player gets the port this server reports through TWITCH_CHAT_PORT.
            var server = new TwitchServer(0);
            server.Start();
            var viewer = new TcpClient("127.0.0.1", server.Port);
            var chat = new StreamWriter(viewer.GetStream()) { AutoFlush = true };
            chat.Write("PASS oauth:viewer\r\nNICK viewer\r\nJOIN #surfatron\r\n");
            var reader = new StreamReader(viewer.GetStream());
            // The viewer answers only after the player's PRIVMSG arrives, and returns that line.
            Task<string> heard = Task.Run(() =>
            {
                string line;
                while (!(line = reader.ReadLine()).Contains("PRIVMSG")) { }
                chat.Write("PRIVMSG #surfatron :hi dusty\r\n");
                return line;
            });
            var run = new HostRun();
            run.Environment["TWITCH_CHAT_PORT"] = server.Port.ToString();
            string log = run.Play("frames 10", "console tw start", "wait 2.5", "console tw msg hello", "wait 2.5", "frames 10", "console tw end");
            Assert.Contains("Connected", log);
            Assert.Contains("Sent: hello", log);
            Assert.EndsWith("PRIVMSG #surfatron :hello", await heard);
            Assert.Contains("Twitch viewer: hi dusty", log);
            server.Stop();
        }

        // J46: Debugging's keys in the pocket and in a run, and the fixed key D; the cheats panel stays hidden in the settings.
        [Fact]
        public void DebugKeysWorkAndCheatsStayHidden()
        {
            var run = new HostRun();
            string log = run.Play(Concat(SkipTutorial, "frames 2", "text", Key("F10"),
                "call GUIWindowPocket.OnPlay", "seconds 1", Key("F7"), Key("F6"), Key("Alpha1"), "text", Key("Alpha3"), "seconds 1"));
            foreach (string line in new[] { "Deleted save!", "Max Shield +1", "Shield +1", "Super Fist!", "[DDNA] runEnded" })
                Assert.Contains(line, log);
            Assert.DoesNotContain("Hax", log);
            // A new start after the tutorial: key D alone ends a run.
            Assert.Contains("[DDNA] runEnded", run.Play(Concat(SkipTutorial, Key("D"))));
        }

        // J47: the support button opens a mail with the device information and the errors logged since the start.
        [Fact]
        public void SupportMailCarriesDeviceInfoAndErrors()
        {
            // Starting the chat without credentials logs the one error that the mail counts.
            string log = new HostRun().Play(Concat(SkipTutorial, "console tw start", "call GUIWindowPocket.OpenGUI 7", "frames 10", "click " + Settings + "supportButton"));
            string mail = log.Split('\n').Single(l => l.StartsWith("OpenURL: mailto:support@games.example?subject=Surfatron_Support&body="));
            // The body is URL-encoded: "%20%3D%20" is " = ".
            foreach (string part in new[] { "VERSION%20%3D%201.0.0", "DEVICE%20MODEL%20%3D%20", "GAID%20%3D%20local-user", "Errors%3A%201", "%5BError%5D%20Tried%20to%20connect%20twitch%20chat%20without%20oath" })
                Assert.Contains(part, mail);
        }

        // J48: the music follows the run (menu, gong and run music, death music), sounds play, a tip shows in the pocket
        // and floaty texts over the run.
        [Fact]
        public void MusicAndPresentationFollowTheRun()
        {
            string log = new HostRun().Play(Concat(SkipTutorial, "text", "call GUIWindowPocket.OnPlay", "seconds 2", Key("Alpha1"), "text", Key("Alpha3"), "seconds 1"));
            int menu = log.IndexOf("[Audio] play MenuMusicConfig (loop)"), run = log.IndexOf("[Audio] play MusicConfig (loop)"), death = log.IndexOf("[Audio] play DeathScreenMusicConfig (loop)");
            // Menu music plays before the gong and stops before the run music, which comes before
            // the death music.
            Assert.True(menu >= 0 && menu < log.IndexOf("[Audio] play Gong") && log.IndexOf("[Audio] stop MenuMusicConfig") < run && run < death, log);
            Assert.Contains("[Audio] play DustyDeathAudio", log);
            Assert.Matches("GUIWindowPocket/TipText: .+", log);
            Assert.Contains("FloatyText(Clone): Super Fist!", log);
        }
    }
}
