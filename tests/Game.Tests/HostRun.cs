using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    // Plays a file of host commands in a fresh player process (one scene per process, as on a device)
    // and returns what the game printed.
    public sealed class HostRun
    {
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "surfatron-" + Guid.NewGuid().ToString("N"));
        public string CloudPath;
        public readonly System.Collections.Generic.Dictionary<string, string> Environment = new System.Collections.Generic.Dictionary<string, string>();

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
            start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
            start.Environment["CLOUD_DATA_PATH"] = CloudPath;
            foreach (var variable in Environment)
                start.Environment[variable.Key] = variable.Value;
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
                process.StandardInput.Close();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("the player did not end");
                }
                return output.Result + error.Result;
            }
        }
    }
}
