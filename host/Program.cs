using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using IXVELIX.Twitch;
using UnityEngine;

namespace Surfatron.Host
{
    // Plays the Unity player's part: builds the scene, runs frames at 60 per second of game time
    // and reads one command a line from standard input (see README).
    public static class Program
    {
        const float FrameTime = 1f / 60f;

        public static void Main(string[] args)
        {
            // The Twitch chat a run talks to: the chat server stand-in (stubs/Twitch) on this machine at the port that
            // TWITCH_CHAT_PORT names (the test starts it), with a local account; what the chat says is printed.
            string twitchPort = Environment.GetEnvironmentVariable("TWITCH_CHAT_PORT");
            if (twitchPort != null)
            {
                TwitchChat.server = "127.0.0.1";
                TwitchChat.port = int.Parse(twitchPort);
                TwitchChat.oauth = "oauth:local";
                TwitchChat.nickName = TwitchChat.channelName = "surfatron";
                TwitchChat.OnMessageReceived += msg => Console.WriteLine("Twitch " + msg);
            }
            SceneBuilder.Build();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line == "quit")
                    break;
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException.ToString() : e.Message));
                }
            }
        }

        public static void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "wait":
                    System.Threading.Thread.Sleep((int)(float.Parse(words[1], CultureInfo.InvariantCulture) * 1000));
                    break;
                case "frames":
                    Frames(int.Parse(words[1]));
                    break;
                case "seconds":
                    Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime));
                    break;
                case "touch":
                    var phase = words[1] == "down" ? TouchPhase.Began : words[1] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
                    Input.SetTouch(0, phase, new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                    break;
                case "key":
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[2], true), words[1] == "down");
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToArray());
                    break;
                case "click":
                    Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
                    break;
                case "text":
                    PrintTexts();
                    break;
                case "console":
                    Console.WriteLine(IXVELIX.Debugging.DeveloperConsole.Instance.Execute(line.Substring("console".Length).Trim()));
                    break;
                case "pause":
                    Engine.ApplicationPause(true);
                    break;
                case "resume":
                    Engine.ApplicationPause(false);
                    break;
                default:
                    Console.WriteLine("! unknown command: " + words[0]);
                    break;
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Engine.RunFrame(FrameTime);
        }

        // What a button wired in the scene does: a public method of the active component of that type.
        public static object Call(string target, params string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            int bracket = typeName.IndexOf('['), n = bracket < 0 ? 0 : int.Parse(typeName.Substring(bracket + 1).TrimEnd(']'));
            typeName = bracket < 0 ? typeName : typeName.Substring(0, bracket);
            Type type = typeof(Main).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
            if (type == null)
                throw new ArgumentException("no type " + typeName);
            Component component = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
                .Where(c => c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)).Skip(n).FirstOrDefault();
            if (component == null)
                throw new ArgumentException("no active " + typeName);
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .OrderBy(m => m.GetParameters().Length != args.Length).First(m => m.Name == methodName && (m.GetParameters().Length == args.Length || m.GetParameters().Length == 1));
            if (method.GetParameters().Length == 1)
                args = new[] { string.Join(" ", args) }; // one argument may hold spaces, e.g. an entity's name
            object[] values = method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
            return method.Invoke(component, values);
        }

        static object Parse(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(Entity)) // by its name, or the first one with a component of that type
            {
                Type component = typeof(Main).Assembly.GetType(text);
                return Entity.FindEntities(e => component != null ? ((Entity)e).HasComponent(component) : ((Entity)e).name == text).First();
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        // A tap on a button that the code wires: the n-th active button whose path ends with the given one.
        static void Click(string path, int n)
        {
            UnityEngine.UI.Button button = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>()
                .Where(b => b.gameObject.activeInHierarchy && ("/" + Path(b.transform)).EndsWith("/" + path)).OrderBy(b => Order(b.transform)).Skip(n).FirstOrDefault();
            if (button == null)
                throw new ArgumentException("no active button " + path);
            button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
        }

        static void PrintTexts()
        {
            foreach (Component text in UnityEngine.Object.FindObjectsOfType<Component>())
            {
                string value = text is TMPro.TMP_Text ? ((TMPro.TMP_Text)text).text : text is UnityEngine.UI.Text ? ((UnityEngine.UI.Text)text).text : null;
                if (!string.IsNullOrEmpty(value) && text.gameObject.activeInHierarchy && ((Behaviour)text).enabled)
                    Console.WriteLine(Path(text.transform) + ": " + value);
            }
        }

        // Where an object is listed in the hierarchy: its sibling indices from its root (the N-th button is the N-th shown).
        static string Order(Transform t)
        {
            return t.parent == null ? "" : Order(t.parent) + t.GetSiblingIndex().ToString("D4") + ".";
        }

        static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }
    }
}
