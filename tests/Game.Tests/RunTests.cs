using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // The jobs of a run, played through the host on a player who has left the tutorial.
    public class RunTests
    {
        const string Death = "[DDNA] runEnded ";

        // A saved player past the tutorial: developer keys F1 (fill the quests) and 5 (skip the tutorial).
        static HostRun Player()
        {
            var run = new HostRun();
            run.Play("frames 10", "key down F1", "frames 1", "key up F1", "frames 1", "key down Alpha5", "frames 1", "key up Alpha5", "frames 5");
            return run;
        }

        // Starts the saved player, waits in the start pocket, presses Play, then plays the commands.
        static string Run(HostRun player, params string[] commands)
        {
            return player.Play(new[] { "frames 200", "call GUIWindowPocket.OnPlay" }.Concat(commands).ToArray()).Replace("\r", "");
        }

        static string Run(params string[] commands)
        {
            return Run(Player(), commands);
        }

        // What the game printed between two `mark` commands (the host answers each with an unknown-command line).
        static string[] Marked(string log)
        {
            return log.Split(new[] { "! unknown command: mark" }, StringSplitOptions.None);
        }

        // A field of the runEnded analytics event that the game records at each death.
        static string Ended(string log, string field)
        {
            return Regex.Match(log.Substring(log.IndexOf(Death)), "\"" + field + "\":\"?([^,\"}]*)").Groups[1].Value;
        }

        static float Number(string log, string field)
        {
            return float.Parse(Ended(log, field), CultureInfo.InvariantCulture);
        }

        // `text` every third of a second for the given seconds, so that short-lived floaty texts are seen.
        static string[] Watch(int seconds, params string[] first)
        {
            return first.Concat(Enumerable.Repeat(new[] { "frames 20", "text" }, seconds * 3).SelectMany(c => c)).ToArray();
        }

        // A jump: a drag from the middle of the screen by dx, dy pixels (swipe controls: Dusty jumps the way the finger goes).
        static string[] Drag(int dx, int dy)
        {
            string to = (540 + dx) + " " + (900 + dy);
            return new[] { "touch down 540 900", "frames 1", "touch move " + to, "frames 2", "touch up " + to, "frames 1" };
        }

        // J6, J7, issue 11: Play launches Dusty onto the path; a held touch takes her up to full speed through new chunks
        // (their chaser gets caught: POW!) ahead of Bob, the shield hack keeps her alive; let go, she slows down and Bob
        // eats her. The distance score grew with the path she travelled.
        [Fact]
        public void LeavePocketAndRunTheEndlessPath()
        {
            string log = Run(Watch(9, "call Cheats.ToggleShields", "touch down 540 900").Concat(new[] { "touch up 540 900", "seconds 10" }).ToArray());
            Assert.Contains("POW!", log);
            Assert.Single(Regex.Matches(log, Regex.Escape(Death)));
            Assert.Equal("EatenByBob", Ended(log, "reasonForRunEnd"));
            Assert.InRange(Number(log, "runDuration"), 9, 13);
            Assert.True(Number(log, "scoreThisRun") > 300);
        }

        // J2, J21: the end screen shows the run's score and session coins; Continue starts a new run from the pocket.
        [Fact]
        public void EndScreenThenContinueToANewRun()
        {
            string[] parts = Marked(Run("seconds 8", "text", "mark", "call GUIWindowEndScreen.ContinuePressed", "frames 200", "text",
                "call GUIWindowPocket.OnPlay", "seconds 8"));
            Assert.Contains(Death, parts[0]);
            int shown = int.Parse(Regex.Match(parts[0], "GUIWindowEndScreen/scoreCounterAnimationText: (\\d+)").Groups[1].Value);
            Assert.InRange(shown - Number(parts[0], "scoreThisRun"), 0, 1);
            Assert.Contains("GUIWindowEndScreen/pixelCounterAnimationText: " + Number(parts[0], "coinsThisRun"), parts[0]);
            Assert.DoesNotContain("GUIWindowEndScreen/", parts[1].Substring(0, parts[1].IndexOf(Death)));
            Assert.Equal(Number(parts[0], "coinsTotal") + Number(parts[1], "coinsThisRun"), Number(parts[1], "coinsTotal"));
        }

        // J3: the app goes to the background and back mid-run: the game pauses and counts down, then play goes on
        // (left alone, Bob eats Dusty after 4.25 s of play; the pause holds him off past that).
        [Fact]
        public void BackgroundPausesAndCountsDown()
        {
            string[] parts = Marked(Run("frames 60", "pause", "resume", "frames 30", "text", "mark", "seconds 3", "text", "mark", "seconds 8"));
            Assert.Contains("GUIWindowResumeCountdown/text: 2", parts[0]);
            Assert.DoesNotContain("GUIWindowResumeCountdown", parts[1]);
            Assert.DoesNotContain(Death, parts[0] + parts[1]);
            Assert.Contains(Death, parts[2]);
        }

        // J4: the pause window's "End run" ends the run with its reason.
        [Fact]
        public void EndRunFromPauseWindow()
        {
            string log = Run("frames 60", "call GUIWindowPlay.OpenGUI 10", "frames 30", "call GUIWindowPause.EndRun", "frames 200", "text");
            Assert.Equal("EndRunFromPause", Ended(log, "reasonForRunEnd"));
            Assert.Contains("GUIWindowEndScreen/scoreCounterAnimationText", log);
        }

        // J5: pocket windows open from the tabs and the top bar; Escape goes back through them to the pocket.
        [Fact]
        public void WindowsAndBackKey()
        {
            string[] parts = Marked(Player().Play("frames 200", "call GUIWindowPocketNavigation.ButtonClicked 3", "frames 30", "text", "mark",
                "call GUIWindowPocketTop.OnAchievementsClicked", "frames 30", "text", "mark", "key down Escape", "frames 1", "key up Escape", "frames 30", "text", "mark",
                "key down Escape", "frames 1", "key up Escape", "frames 30", "text"));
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
            string[] parts = Marked(Run(new[] { "touch down 540 900", "frames 60", "touch up 540 900", "frames 1" }
                .Concat(Drag(-400, 400)).Concat(Drag(40, 40)).Concat(new[] { "frames 20", "text", "mark" })
                .Concat(Drag(0, 400)).Concat(new[] { "frames 20", "text", "mark" })
                .Concat(Drag(400, 400)).Concat(new[] { "frames 10", "text" }).ToArray()));
            Assert.DoesNotContain("No more air jumps", parts[0] + parts[1]);
            Assert.Contains("No more air jumps", parts[2]);
        }

        // J9, J18, issue 11: a jump sideways floats Dusty onto the next line, here a secret one beside the start line,
        // and she rides on; a jump into nothing ends in the floaty death after three seconds in the air.
        [Fact]
        public void FloatAttachOrFloatyDeath()
        {
            HostRun player = Player();
            string attached = Run(player, new[] { "touch down 540 900", "frames 90", "touch up 540 900", "frames 1" }.Concat(Watch(1, Drag(-400, 400)))
                .Concat(new[] { "touch down 540 900", "seconds 3" }).ToArray());
            Assert.Contains("Secret Found!", attached);
            Assert.DoesNotContain(Death, attached);
            string lost = Run(player, new[] { "frames 60" }.Concat(Drag(-400, 400)).Concat(new[] { "seconds 4" }).ToArray());
            Assert.Equal("FloatyDeath", Ended(lost, "reasonForRunEnd"));
            Assert.InRange(Number(lost, "runDuration"), 4, 4.2);
        }
    }
}
