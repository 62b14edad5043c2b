// Stand-in for the Twitch chat server (irc.twitch.tv): a tiny IRC server on 127.0.0.1 (PASS, NICK, JOIN, PING/PONG, PRIVMSG relayed to the channel).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class TwitchServer
{
    class Client
    {
        public TcpClient Tcp;
        public StreamWriter Out;
        public string Pass, Nick;
        public readonly HashSet<string> Channels = new HashSet<string>();
    }

    readonly TcpListener listener;
    readonly List<Client> clients = new List<Client>();
    readonly List<Thread> threads = new List<Thread>();
    bool stopped;

    // port 0: any free port; Port tells the one bound after Start().
    public TwitchServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    public int Port { get; private set; }

    public void Start()
    {
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Run(Accept);
    }

    public void Stop()
    {
        lock (clients)
        {
            stopped = true;
            foreach (var c in clients) c.Tcp.Close();
        }
        listener.Stop();
        while (true)
        {
            Thread t;
            lock (threads)
            {
                if (threads.Count == 0) return;
                t = threads[0];
                threads.RemoveAt(0);
            }
            t.Join();
        }
    }

    void Run(ThreadStart work)
    {
        var t = new Thread(work) { IsBackground = true };
        lock (threads)
        {
            threads.Add(t);
            t.Start();
        }
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                var c = new Client { Tcp = listener.AcceptTcpClient() };
                c.Out = new StreamWriter(c.Tcp.GetStream(), new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                lock (clients)
                {
                    if (stopped)
                    {
                        c.Tcp.Close();
                        return;
                    }
                    clients.Add(c);
                }
                Run(() => Serve(c));
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    void Serve(Client c)
    {
        try
        {
            var input = new StreamReader(c.Tcp.GetStream());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] p = line.Split(new[] { ' ' }, 2);
                string arg = p.Length > 1 ? p[1] : "";
                switch (p[0].ToUpperInvariant())
                {
                    case "PASS": c.Pass = arg; break;
                    case "NICK":
                        // Any PASS that begins with oauth: is accepted here. Real Twitch checks
                        // the token itself and answers a wrong one with this same notice.
                        if (c.Pass == null || !c.Pass.StartsWith("oauth:"))
                        {
                            Send(c, ":tmi.twitch.tv NOTICE * :Login authentication failed");
                            return;
                        }
                        c.Nick = arg.ToLowerInvariant();
                        Send(c, ":tmi.twitch.tv 001 " + c.Nick + " :Welcome, GLHF!");
                        break;
                    case "PING": Send(c, ":tmi.twitch.tv PONG tmi.twitch.tv " + arg); break;
                    case "JOIN":
                        if (c.Nick == null) break;
                        foreach (string ch in arg.Split(',').Where(x => x.StartsWith("#")))
                        {
                            lock (clients) c.Channels.Add(ch);
                            // Only the JOIN echo comes back here. Real Twitch also sends the names
                            // list (353 and 366) for the channel.
                            Send(c, Prefix(c) + " JOIN " + ch);
                        }
                        break;
                    case "PRIVMSG":
                        int i = arg.IndexOf(" :");
                        string channel = i < 0 ? null : arg.Substring(0, i);
                        Client[] others;
                        lock (clients) others = c.Nick == null || channel == null || !c.Channels.Contains(channel) ? new Client[0]
                            : clients.Where(o => o != c && o.Channels.Contains(channel)).ToArray();
                        foreach (var o in others) Send(o, Prefix(c) + " PRIVMSG " + arg);
                        break;
                }
            }
        }
        catch (Exception) { }
        finally
        {
            lock (clients) clients.Remove(c);
            c.Tcp.Close();
        }
    }

    static string Prefix(Client c)
    {
        return ":" + c.Nick + "!" + c.Nick + "@" + c.Nick + ".tmi.twitch.tv";
    }

    static void Send(Client c, string line)
    {
        try { lock (c.Out) c.Out.WriteLine(line); }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }
}
