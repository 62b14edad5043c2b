/*
 * Keeps named text commands in one lazily created console. A command line is split on whitespace,
 * its first word is looked up without regard to case, and the remaining words are passed to that
 * command. The command's returned string is the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVELIX.Debugging
{
    public class ConsoleCommand
    {
        public readonly Func<string[], string> run;
        public readonly string help;

        public ConsoleCommand(Func<string[], string> run, string help)
        {
            this.run = run;
            this.help = help;
        }
    }

    public class DeveloperConsole
    {
        static DeveloperConsole instance;
        /// <summary>
        /// Names compare without regard to case, so "Help" and "help" share one entry.
        /// </summary>
        readonly Dictionary<string, ConsoleCommand> commands = new Dictionary<string, ConsoleCommand>(StringComparer.OrdinalIgnoreCase);

        public static DeveloperConsole Instance
        {
            get { return instance ?? (instance = new DeveloperConsole()); }
        }

        public void RegisterCommand(string name, ConsoleCommand command)
        {
            // Registering an existing name replaces the earlier command.
            commands[name] = command;
        }

        public string Execute(string line)
        {
            // A null separator array splits on any whitespace, and a null line is treated as
            // empty.
            string[] words = (line ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            ConsoleCommand command;
            // An empty line or "help" lists every registered command with its help text.
            if (words.Length == 0 || words[0].Equals("help", StringComparison.OrdinalIgnoreCase))
                return string.Join("\n", commands.Select(c => c.Key + ": " + c.Value.help));
            if (commands.TryGetValue(words[0], out command))
                return command.run(words.Skip(1).ToArray());
            return "Unknown command: " + words[0];
        }
    }
}
