using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Game.Tests
{
    // Plays a file of host commands in a fresh player process (one scene per process, as on a device)
    // and returns what the game printed; with the helpers the tests share (`using static`).
    public sealed class HostRun
    {
        /// <summary>
        /// The game's prefix for the runEnded event. Ended reads from its first occurrence, so in a
        /// log with two deaths it returns the first run's fields.
        /// </summary>
        public const string Death = "[DDNA] runEnded ";
        // Past the tutorial: developer keys F1 (fill the quests) and 5 (skip the tutorial).
        public static readonly string[] PastTutorial = Concat("frames 60", Key("F1"), Key("Alpha5"));
        // In a run: five more shields, all full (developer key F7 fills them), so that Dusty lasts among enemies.
        public static readonly string[] Shields = Repeat(5, Key("F7"));
        /// <summary>
        /// Each instance has its own temp folder, so runs never share a save unless a test copies
        /// the path.
        /// </summary>
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "surfatron-" + Guid.NewGuid().ToString("N"));
        public string CloudPath;
        public readonly System.Collections.Generic.Dictionary<string, string> Environment = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// CloudPath is set here because a field initializer cannot read DataPath. An object
        /// initializer such as `{ CloudPath = ... }` runs after this and overrides it, so two
        /// players can share one cloud.
        /// </summary>
        public HostRun()
        {
            CloudPath = DataPath + "-cloud";
        }

        public string Play(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Surfatron.Host.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            // These are set before the test's own variables, so an entry in Environment overrides
            // them.
            start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
            start.Environment["CLOUD_DATA_PATH"] = CloudPath;
            foreach (var variable in Environment)
                start.Environment[variable.Key] = variable.Value;
            using (var process = Process.Start(start))
            {
                // Both streams are drained asynchronously before any input is written, so a full
                // pipe cannot stall the player while the test waits.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                // "quit" ends the player once the commands run out. Closing input gives it end of
                // file as well.
                process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
                process.StandardInput.Close();
                // 120000 ms is two minutes. A player still running then is killed and the test
                // fails.
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("the player did not end");
                }
                // Standard output comes first, then standard error, not interleaved. Carriage
                // returns are dropped so assertions can use "\n".
                return (output.Result + error.Result).Replace("\r", "");
            }
        }

        // A file of the player's data folder.
        public string Read(string file)
        {
            return File.ReadAllText(Path.Combine(DataPath, file));
        }

        // Sets a number in the player's save, for the next start.
        public void Save(string field, int value)
        {
            string file = Path.Combine(DataPath, "playerdata.json");
            // Rewrites every `"field":number` in the file. The file must already exist, so a run
            // must have saved. A field that is absent leaves the file as it was.
            File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "\"" + field + "\":[-0-9.]+", "\"" + field + "\":" + value));
        }

        // A player saved past the tutorial, for the next start.
        public static HostRun Player()
        {
            var run = new HostRun();
            run.Play(PastTutorial);
            return run;
        }

        // Commands and arrays of commands, in one array.
        public static string[] Concat(params object[] parts)
        {
            // Each part must be a string or a string[]; any other type throws
            // InvalidCastException.
            return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
        }

        // The commands `count` times over.
        public static string[] Repeat(int count, params object[] parts)
        {
            // Repeat(2, "a", Key("X")) gives "a" plus the four key commands, twice: ten commands.
            return Enumerable.Repeat(Concat(parts), count).SelectMany(c => c).ToArray();
        }

        // A key held for `hold` frames, then `after` frames before the next command (0: in the same frame).
        public static string[] Key(string name, int hold = 2, int after = 2)
        {
            // With hold 1 and after 0, the next command follows in the key-up frame.
            return new[] { "key down " + name, "frames " + hold, "key up " + name, "frames " + after };
        }

        // What the game printed between two `mark` commands (the host answers each with an unknown-command line).
        public static string[] Marked(string log)
        {
            // n marks give n + 1 parts: parts[0] is everything before the first mark.
            return log.Split(new[] { "! unknown command: mark" }, StringSplitOptions.None);
        }

        // A field of the runEnded analytics event that the game records at each death.
        public static string Ended(string log, string field)
        {
            // With no death in the log, IndexOf is -1 and Substring throws. A missing field gives
            // "". The value runs up to the next comma, quote or brace, so string fields come
            // without quotes.
            return Regex.Match(log.Substring(log.IndexOf(Death)), "\"" + field + "\":\"?([^,\"}]*)").Groups[1].Value;
        }

        public static float Number(string log, string field)
        {
            // Invariant culture, so "4.25" parses on any machine. A missing field ("") throws
            // FormatException.
            return float.Parse(Ended(log, field), CultureInfo.InvariantCulture);
        }
    }
}
