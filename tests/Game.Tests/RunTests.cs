using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    // The jobs of a run, played through the host on a player who has left the tutorial.
    public class RunTests
    {
        // Starts the saved player, waits in the start pocket, presses Play, then plays the commands.
        static string Run(HostRun player, params string[] commands)
        {
            // The 200 frames give the pocket time to open before Play is pressed.
            return player.Play(Concat("frames 200", "call GUIWindowPocket.OnPlay", commands));
        }

        static string Run(params string[] commands)
        {
            // A new player folder each call, so runs do not see each other's saves.
            return Run(Player(), commands);
        }

        // A number in the player's save file.
        static float Saved(HostRun player, string field)
        {
            // A field missing from the save gives "", and the parse throws.
            return float.Parse(Regex.Match(player.Read("playerdata.json"), "\"" + field + "\":([-0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
        }

        // `text` every half second for the given seconds, so that short-lived floaty texts are seen.
        static string[] Watch(int seconds, params string[] first)
        {
            // Watch(9, ...) adds 18 `text` commands, 30 frames apart.
            return Concat(first, Repeat(seconds * 2, "frames 30", "text"));
        }

        // A jump: a drag from the middle of the screen by dx, dy pixels (swipe controls: Dusty jumps the way the finger goes).
        static string[] Drag(int dx, int dy)
        {
            // 540, 900 is the screen middle. Drag(-400, 400) ends at 140 1300.
            string to = (540 + dx) + " " + (900 + dy);
            return new[] { "touch down 540 900", "frames 1", "touch move " + to, "frames 2", "touch up " + to, "frames 1" };
        }

        // J6, J7, issue 11: Play launches Dusty onto the path; a held touch takes her up to full speed through new chunks
        // (their chaser gets caught: POW!) ahead of Bob, five more shields (developer keys) keep her alive; let go, she slows down and Bob
        // eats her (after Play, should a Super Speed pickup have carried her into the pocket). The distance score grew.
        [Fact]
        public void LeavePocketAndRunTheEndlessPath()
        {
            // The second Play only matters if Super Speed carried her into a pocket. The 10 s
            // after it leave Bob time to reach her.
            string log = Run(Concat(Watch(9, Concat(Shields, "touch down 540 900")), "touch up 540 900", "seconds 10",
                "call GUIWindowPocket.OnPlay", "seconds 10"));
            Assert.Contains("POW!", log);
            // Exactly one run ended, so the second Play never started a run that also ended.
            Assert.Single(Regex.Matches(log, Regex.Escape(Death)));
            Assert.Equal("EatenByBob", Ended(log, "reasonForRunEnd"));
            Assert.True(Number(log, "scoreThisRun") > 300);
        }

        // J2, J21, J20: the end screen shows the run's score and session coins; without a completed quest Continue starts a new
        // run from the pocket, which banks the coins; the better score of the two runs is saved as the highscore. After a run that
        // completed a quest (developer key 4) and made progress on the next (key 9), the rows count up: the completed one to a
        // one-liner and its chest (the open-chest label), the active one to its progress; Continue opens the reward popup over
        // the end screen, and once it is claimed, starts a new run.
        [Fact]
        public void EndScreenThenContinueToANewRun()
        {
            HostRun player = Player();
            // parts[0] is the first run and its end screen. parts[1] is Continue, the second run
            // and its end.
            string[] parts = Marked(Run(player, "seconds 8", "text", "mark", "call GUIWindowEndScreen.ContinuePressed", "frames 200", "text",
                "call GUIWindowPocket.OnPlay", "touch down 540 900", "seconds 3", "touch up 540 900", "seconds 8", "call GUIWindowEndScreen.ContinuePressed", "frames 100"));
            Assert.Contains(Death, parts[0]);
            int shown = int.Parse(Regex.Match(parts[0], "GUIWindowEndScreen/scoreCounterAnimationText: (\\d+)").Groups[1].Value);
            // The counter may show one more than the event's score, so the difference must be 0 or
            // 1.
            Assert.InRange(shown - Number(parts[0], "scoreThisRun"), 0, 1);
            Assert.Contains("GUIWindowEndScreen/pixelCounterAnimationText: " + Number(parts[0], "coinsThisRun"), parts[0]);
            // Before the second death no end-screen line is printed, so Continue closed it.
            Assert.DoesNotContain("GUIWindowEndScreen/", parts[1].Substring(0, parts[1].IndexOf(Death)));
            // Coins are banked: the total after the second run is the first run's total plus the
            // second run's coins, and the save holds that total.
            Assert.Equal(Number(parts[0], "coinsTotal") + Number(parts[1], "coinsThisRun"), Number(parts[1], "coinsTotal"));
            Assert.Equal(Number(parts[1], "coinsTotal"), Saved(player, "FreeCurrency"));
            Assert.True(Number(parts[1], "scoreThisRun") > Number(parts[0], "scoreThisRun"));
            Assert.InRange(Saved(player, "HighScore") - Number(parts[1], "scoreThisRun"), 0, 1);
            // Keys 4 and 9 are pressed in one frame each (hold 1, after 0). Key 3 then ends the
            // run. parts[1] is the reward popup over the end screen; parts[2] follows its claim
            // and Continue.
            parts = Marked(Run(player, Concat("seconds 1", Key("Alpha4", 1, 0), Key("Alpha9", 1, 0), Key("Alpha3"), "seconds 6", "text", "mark",
                "call GUIWindowEndScreen.ContinuePressed", "frames 10", "text", "mark", "call GUIWindowReward.RewardClaimed", "frames 10",
                "call GUIWindowEndScreen.ContinuePressed", "frames 200", "text")));
            // Group 1 is the progress, group 2 the target, group 3 the target's decimals with
            // their dot.
            Match counted = Regex.Match(parts[0], "END_SCREEN\\(Clone\\)/progressText: ([0-9.]+) / ([0-9]+(\\.[0-9]+)?)\n");
            float[] row = counted.Groups.Cast<Group>().Skip(1).Take(2).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();
            // The row counts in the quest's format (whole numbers or tenths): a tenth of 4 reads 0.
            Assert.InRange(row[0], (float)System.Math.Round(row[1] / 10, System.Math.Max(0, counted.Groups[3].Length - 1)), row[1]);
            // A row with no slash: the completed quest's one-liner.
            Assert.Matches("END_SCREEN\\(Clone\\)/progressText: [^/\n]+\n", parts[0]);
            Assert.Contains("GUIWindowEndScreen/openChestLabel: Open chest", parts[0]);
            Assert.Contains("Main/GUI/Reward/", parts[1]);
            Assert.Contains("GUIWindowEndScreen/", parts[1]);
            Assert.DoesNotContain("GUIWindowEndScreen/", parts[2]);
            Assert.Contains("GUIWindowPocket/", parts[2]);
        }

        // J3: the app goes to the background and back mid-run (pause and resume each raise OnApplicationPause): the game
        // pauses and counts down 3, 2, 1, GO, a second each, then play goes on (left alone, Bob eats Dusty after 4.25 s of
        // play; the pause holds him off past that).
        [Fact]
        public void BackgroundPausesAndCountsDown()
        {
            // One second of run, then pause and resume. Each 60-frame part shows one countdown
            // step, and parts[4] comes 2 s after GO. Up to the fifth mark the frames add to 60 +
            // 30 + 4 × 60 and then 2 s: 7.5 s, beyond Bob's 4.25 s.
            string[] parts = Marked(Run("frames 60", "pause", "resume", "frames 30", "text", "mark", "frames 60", "text", "mark", "frames 60", "text", "mark",
                "frames 60", "text", "mark", "seconds 2", "text", "mark", "seconds 8"));
            Assert.Contains("GUIWindowResumeCountdown/text: 3", parts[0]);
            Assert.Contains("GUIWindowResumeCountdown/text: 2", parts[1]);
            Assert.Contains("GUIWindowResumeCountdown/text: 1", parts[2]);
            Assert.Contains("GUIWindowResumeCountdown/text: GO", parts[3]);
            Assert.DoesNotContain("GUIWindowResumeCountdown", parts[4]);
            Assert.DoesNotContain(Death, parts[0] + parts[1] + parts[2] + parts[3] + parts[4]);
            Assert.Contains(Death, parts[5]);
        }

        // J4: the pause window holds the run (eight seconds in it, and Bob has not eaten Dusty; the run lasted the one
        // second before it); its "End run" ends the run with its reason.
        [Fact]
        public void EndRunFromPauseWindow()
        {
            // 60 frames of run (one second) before the pause window. The 8 s inside it must not
            // count towards runDuration, which therefore stays within 1 to 1.1.
            string log = Run("frames 60", "call GUIWindowPlay.OpenGUI 10", "seconds 8", "call GUIWindowPause.EndRun", "frames 200", "text");
            Assert.Equal("EndRunFromPause", Ended(log, "reasonForRunEnd"));
            Assert.InRange(Number(log, "runDuration"), 1, 1.1);
            Assert.Contains("GUIWindowEndScreen/scoreCounterAnimationText", log);
        }

        // J5: pocket windows open from the tabs and the top bar; Escape goes back through them to the pocket.
        [Fact]
        public void WindowsAndBackKey()
        {
            // Each Escape is held one frame and followed by 30 frames, so the window has closed
            // before `text`.
            string[] parts = Marked(Player().Play(Concat("frames 200", "call GUIWindowPocketNavigation.ButtonClicked 3", "frames 30", "text", "mark",
                "call GUIWindowPocketTop.OnAchievementsClicked", "frames 30", "text", "mark", Key("Escape", 1, 30), "text", "mark",
                Key("Escape", 1, 30), "text")));
            Assert.Contains("ShopWindow/", parts[0]);
            Assert.Contains("GUIWindow_ACHIEVEMENTS/", parts[1]);
            Assert.DoesNotContain("ShopWindow/", parts[1]);
            Assert.Contains("ShopWindow/", parts[2]);
            Assert.DoesNotContain("ShopWindow/", parts[3]);
            Assert.Contains("GUIWindowPocketTop/", parts[3]);
        }

        // J8: a drag and release jumps the way of the drag; a drag shorter than the minimum cancels; one air jump,
        // then "No more air jumps".
        [Fact]
        public void AimAndJump()
        {
            // The first 60-frame hold gets her moving. Drag(-400, 400) is the jump and Drag(40,
            // 40) the short drag. Had the short drag jumped, Drag(0, 400) would be a second air
            // jump and parts[1] would say "No more air jumps". Drag(400, 400) is the refused one.
            string[] parts = Marked(Run(Concat("touch down 540 900", "frames 60", "touch up 540 900", "frames 1",
                Drag(-400, 400), Drag(40, 40), "frames 20", "text", "mark", Drag(0, 400), "frames 20", "text", "mark", Drag(400, 400), "frames 10", "text")));
            Assert.DoesNotContain("No more air jumps", parts[0] + parts[1]);
            Assert.Contains("No more air jumps", parts[2]);
        }

        // J9, J18, issue 11: a jump sideways floats Dusty onto the next line, here a secret one beside the start line,
        // and she rides on; a jump into nothing ends in the floaty death after three seconds in the air.
        [Fact]
        public void FloatAttachOrFloatyDeath()
        {
            HostRun player = Player();
            // 90 frames of speed, a leftward jump, two `text` commands to catch the floaty "Secret
            // Found!", then 3 s holding on the new line.
            string attached = Run(player, Concat("touch down 540 900", "frames 90", "touch up 540 900", "frames 1", Watch(1, Drag(-400, 400)),
                "touch down 540 900", "seconds 3"));
            Assert.Contains("Secret Found!", attached);
            Assert.DoesNotContain(Death, attached);
            // Same player, next start. One second of run, the drag, then three seconds in the air:
            // runDuration 4 to 4.2.
            string lost = Run(player, Concat("frames 60", Drag(-400, 400), "seconds 4"));
            Assert.Equal("FloatyDeath", Ended(lost, "reasonForRunEnd"));
            Assert.InRange(Number(lost, "runDuration"), 4, 4.2);
        }

        // J10: the first reward chunk ends its line at a pocket; Dusty floats in and rests, the pocket windows open and
        // the game saves (the run's score as highscore); Play launches her on. In the pocket she is safe: the patroller
        // that crosses it meets her there and only gets punched, she loses no shield (a Super Fist picked up on the way may
        // punch it first, so the punch itself is not asked for).
        [Fact]
        public void ReachAPocket()
        {
            HostRun player = Player();
            // parts[0] is the 11 s to the pocket, parts[1] the 4 s resting in it, parts[2] the 3 s
            // after Play.
            string[] parts = Marked(Run(player, Concat(Shields, "touch down 540 900", "seconds 11", "mark",
                Watch(4), "mark", "call GUIWindowPocket.OnPlay", "seconds 3", "text")));
            Assert.Contains("GUIWindowPocketTop/", parts[1]);
            Assert.DoesNotContain("TakeDamage", parts[1]);
            Assert.True(Saved(player, "HighScore") > 300);
            Assert.DoesNotContain("GUIWindowPocketTop/", parts[2]);
            Assert.DoesNotContain(Death, parts[0] + parts[1] + parts[2]);
        }

        // J11: pixel clouds count by their value: left alone, Dusty takes the start line's four x1 clouds before Bob
        // gets her; running on, she takes its x5 and x10 clouds too.
        [Fact]
        public void CollectPixelClouds()
        {
            HostRun player = Player();
            // Left alone for 6 s, longer than Bob's 4.25 s, she ends with exactly the four x1
            // clouds.
            Assert.Equal(4, Number(Run(player, "seconds 6"), "coinsThisRun"));
            // Same player, next start, now holding the touch.
            string log = Run(player, Watch(4, "touch down 540 900"));
            Assert.Contains("+5 <sprite=23>", log);
            Assert.Contains("+10 <sprite=23>", log);
        }

        // J12: shield pickups; Dusty's shields are kept full (developer key F6 every half second), so each pickup turns into 50 coins.
        [Fact]
        public void CollectShields()
        {
            // Twelve rounds of Play (in case a pocket stopped her), then ten of F6 and `text`, 27
            // frames apart: 3240 frames in all.
            string log = Run(Concat(Shields, "touch down 540 900", Repeat(12, "call GUIWindowPocket.OnPlay", Repeat(10, Key("F6", 1, 26), "text"))));
            Assert.Contains("+1 <sprite=22>", log);
            // With full shields, the pickup's floaty text shows the shield icons and then the
            // 50-coin payout.
            Assert.Contains("<sprite=20><sprite=22></size>\n<color=#FFEB04FF>+<sprite=23>50</color>", log);
        }

        // J14: Super Fist (developer key 1) for ten seconds: the enemies in reach get punched, each POW pays coins.
        [Fact]
        public void SuperFist()
        {
            // Key 1 goes in the same frame as the touch, 30 frames after Play.
            string log = Run(Watch(8, Concat("frames 30", Key("Alpha1", 1, 0), "touch down 540 900")));
            Assert.Contains("Super Fist! 10.0s", log);
            Assert.Contains("POW!\n<color=#FFEB04FF>+<sprite=23>5</color>", log);
        }

        // J15, J8: Super Speed (developer key 2): no jumping, and Dusty goes through the enemies on her line unharmed
        // although she has no shield left (developer key F8).
        [Fact]
        public void SuperSpeed()
        {
            // F8 and key 2 in one frame each. The drag to 140 1300 is a sideways jump attempt that
            // Super Speed refuses.
            string log = Run(Watch(5, Concat("frames 30", Key("F8", 1, 0), Key("Alpha2", 1, 0), "touch down 540 900", "frames 30",
                "touch move 140 1300", "frames 2", "touch up 140 1300", "frames 1", "touch down 540 900")));
            Assert.Contains("Super Speed! 5.0s", log);
            Assert.Contains("Can't jump in Super Speed", log);
            Assert.DoesNotContain(Death, log);
        }

        // J17, J19: on the first action chunk Dusty meets a patroller (a hit), a swinger (a near miss) and a chaser
        // (caught from behind: POW!). The hit costs her shield; without one (developer key F8) it kills her.
        [Fact]
        public void EnemiesNearMissAndHits()
        {
            HostRun player = Player();
            // kept still has her shield. lost drops it after one second with F8.
            string kept = Run(player, Watch(7, "touch down 540 900"));
            Assert.Contains("Near miss! +", kept);
            Assert.Contains("POW!", kept);
            Assert.DoesNotContain(Death, kept);
            string lost = Run(player, Concat("frames 60", Key("F8", 1, 0), "touch down 540 900", "seconds 7"));
            Assert.Equal("EnemyHit", Ended(lost, "reasonForRunEnd"));
        }

        // J7: the lines that a new chunk adds to a path line get lightning bolts along them, one for each 20 units, each on points.
        [Fact]
        public void LightningAlongTheLinesAChunkAdds()
        {
            var path = new PathLine();
            // Only the bolts that exist after this count are taken.
            int before = UnityEngine.Object.FindObjectsOfType<DigitalRuby.ThunderAndLightning.LightningBoltPathScript>().Length;
            // A part of 20 units counts as a bolt: 30 units give two and 15 give one, three in
            // all.
            foreach (float[] ends in new[] { new[] { 0f, 30f }, new[] { 30f, 45f } }) // 30 units, then 15 more
                path.AddLines(new System.Collections.Generic.List<Vectrosity.VectorLine> { new Vectrosity.VectorLine("line",
                    new System.Collections.Generic.List<UnityEngine.Vector3> { new UnityEngine.Vector3(0, ends[0]), new UnityEngine.Vector3(0, ends[1]) }, 1f) }, "chunk");
            var bolts = UnityEngine.Object.FindObjectsOfType<DigitalRuby.ThunderAndLightning.LightningBoltPathScript>().Skip(before).ToArray();
            Assert.Equal(3, bolts.Length);
            Assert.All(bolts, bolt => Assert.NotEmpty(bolt.currentPathObjects));
        }
    }
}
