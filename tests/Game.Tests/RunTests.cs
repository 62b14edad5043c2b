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

        // J6, J7, issue 11: Play launches Dusty onto the path; held touch keeps her ahead of Bob while new chunks
        // come with clouds; let go, she slows and Bob eats her. The distance score grew.
        [Fact]
        public void LeavePocketAndRunTheEndlessPath()
        {
            string log = Run("touch down 540 900", "seconds 20", "touch up 540 900", "seconds 10");
            Assert.Single(Regex.Matches(log, Regex.Escape(Death)));
            Assert.Equal("EatenByBob", Ended(log, "reasonForRunEnd"));
            Assert.True(Number(log, "runDuration") > 20);
            Assert.True(Number(log, "scoreThisRun") > 500);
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
    }
}
