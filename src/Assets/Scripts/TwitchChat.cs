/*
 * Joins Twitch chat over plain IRC on a TCP socket. Two background threads share the connection:
 * one reads lines, answers PING and joins the channel after the 001 welcome, and the other writes
 * queued commands, waiting more than 1750 ms between writes. Chat lines collected by the reader
 * are handed to a main-thread coroutine, which raises OnMessageReceived with a parsed TwitchMsg
 * every MessageUpdateDelay seconds. Connect needs oauth, nickName and channelName set first, and
 * Disconnect ends both loops through stopThreads. The command queue and received list are shared
 * across threads under locks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Threading;
using System.Net.Sockets;
using System.IO;
using IXVELIX.Debugging;

namespace IXVELIX.Twitch
{
	[InitializeClass]
	public static class TwitchChat
	{
		/// <summary>
		/// Seconds between drains of received messages; Update reads it on every pass, so a change
		/// applies at the next wait.
		/// </summary>
		public static float MessageUpdateDelay = 0.1f; 

		/// <summary>
		/// Connect refuses to start while any of these three equals string.Empty.
		/// </summary>
		public static string oauth = string.Empty;
		public static string nickName = string.Empty;
		public static string channelName = string.Empty; 

		public static string server = "irc.twitch.tv";
		public static int port = 6667;

		static string buffer = string.Empty;
		/// <summary>
		/// Both worker loops poll this flag and exit once it is true; SendCommand and SendMsg
		/// refuse to queue while it is true.
		/// </summary>
		static bool stopThreads = false;

		/// <summary>
		/// Outgoing lines; callers enqueue them and the output thread writes them, with both sides
		/// locking the queue.
		/// </summary>
		static Queue<string> commandQueue = new Queue<string>();

		/// <summary>
		/// Raw PRIVMSG lines added by the input thread and drained by Update on the main thread.
		/// </summary>
		static List<string> recievedMsgs = new List<string>();

		static Thread inProc = null;
		static Thread outProc = null;

		/// <summary>
		/// Built once from Update(); Connect starts it and Disconnect stops it.
		/// </summary>
		static IXVELIX.Coroutines.CoroutineWrapper msger = new Coroutines.CoroutineWrapper(Update());

		/// <summary>
		/// Backing delegate behind the explicit event accessors, so Update can invoke it directly.
		/// </summary>
		private static Action<TwitchMsg> _onMessageReceived = null;
		public static event Action<TwitchMsg> OnMessageReceived
		{
			add{
				_onMessageReceived += value;
			}
			remove{
				_onMessageReceived -= value;
			}
		}

		/// <summary>
		/// Registers the "tw" console command. For example, "tw msg hello there" joins x[1] onward
		/// with spaces, calls SendMsg("hello there") and returns "Sent: hello there".
		/// </summary>
		[InitializeMethod]
		public static void RegisterConsoleCommands()
		{
			DeveloperConsole.Instance.RegisterCommand("tw", new ConsoleCommand((x) =>{
				if(x.Length == 0){
					return "You must use either [start] [end] or [msg] as parameters.";
				}


				if(x[0] == "start"){
					Connect();
					return "Connected";
				}
				else if(x[0] == "end"){
					Disconnect();
					return "Disconnected";
				}
				else if(x[0] == "msg"){
					if(x.Length < 2){
						return "You must write text when sending a message.";
					}

					string msg = x[1];
					for(int i=2; i<x.Length; i++){
						msg += " " + x[i];
					}

					SendMsg(msg);
					return "Sent: " + msg; 
				}
				else{

					return "Unknown parameter: " + x[0];
				}
			},
				"Twitch interface, use [start] [end] or [msg]."));
		}

		public static void Connect(){
			if(oauth == string.Empty){
				Debug.LogError("Tried to connect twitch chat without oath");
				return;
			}	

			if(nickName == string.Empty){
				Debug.LogError("Tried to connect twitch chat without nickName");
				return;
			}	

			if(channelName == string.Empty){
				Debug.LogError("Tried to connect twitch chat without channelName");
				return;
			}	

			// Must be reset before StartIRC, or the new threads' loops would exit at once after an
			// earlier Disconnect.
			stopThreads = false;

			StartIRC();
			msger.Start();
		}

		public static void Disconnect(){
			stopThreads = true;
			msger.Stop();
		}

		/// <summary>
		/// Connects synchronously, so the caller blocks until the connection attempt ends. PASS and
		/// NICK are written directly and bypass the queue and its delay, and NICK is lowercased.
		/// </summary>
		static void StartIRC(){
			TcpClient client = new TcpClient();

			Debug.Log("trying to connect");
			client.Connect(server, port);

			if(!client.Connected){
				Debug.Log("Failed to connect!");
				return;
			}

			Debug.Log("Success");

			NetworkStream stream = client.GetStream();

			StreamReader input = new StreamReader(stream);
			StreamWriter output = new StreamWriter(stream);

			output.WriteLine("PASS " + oauth);
			output.WriteLine("NICK " + nickName.ToLower());
			output.Flush();

			outProc = new Thread(new ThreadStart(()=>{
				IRCOutputProcedure(output);
			}));
			outProc.Start();

			inProc = new Thread(new ThreadStart(()=>{
				IRCInputProcedure(input, stream);
			}));
			inProc.Start();
		}

		/// <summary>
		/// Busy-polls DataAvailable and reads whole lines. The three checks are independent, and
		/// the 001 check reads the second space-separated token. Example: "PING :x" sends "PONG
		/// :x".
		/// </summary>
		static void IRCInputProcedure(TextReader input, NetworkStream stream){
			while(!stopThreads){
				if(stream.DataAvailable){

					buffer = input.ReadLine();
					if(buffer.Contains("PRIVMSG #")){
						lock(recievedMsgs){
							recievedMsgs.Add(buffer);
						}
					}

					if(buffer.StartsWith("PING ")){
						SendCommand(buffer.Replace("PING", "PONG"));
					}

					if(buffer.Split(' ')[1] == "001"){
						SendCommand("JOIN #"+channelName);
					}
				}
			}
		}

		/// <summary>
		/// Peeks, writes and flushes, then dequeues, so a command leaves the queue only after it
		/// has been written. The stopwatch restarts after each write, so the next write waits more
		/// than another 1750 ms.
		/// </summary>
		static void IRCOutputProcedure(TextWriter output){
			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
			stopWatch.Start();

			while(!stopThreads){
				lock(commandQueue){
					if(commandQueue.Count > 0){
						if(stopWatch.ElapsedMilliseconds > 1750){
							output.WriteLine(commandQueue.Peek());
							output.Flush();

							commandQueue.Dequeue();

							stopWatch.Reset();
							stopWatch.Start();
						}

					}
				}
			}
		}

		public static void SendCommand(string cmd){
			if(!stopThreads){
				lock(commandQueue)
				commandQueue.Enqueue(cmd);
			}
			else{
				Debug.LogError("Tried to send twitch cmd without connecting first: " + cmd);
			}
		}

		/// <summary>
		/// CR and LF become spaces, so one message cannot split into several IRC lines.
		/// </summary>
		public static void SendMsg(string msg){
			if(!stopThreads){
				if(msg != null){
					msg = msg.Replace("\r", " ").Replace("\n", " ");
				}

				lock(commandQueue)
				commandQueue.Enqueue("PRIVMSG #" + channelName +" :" + msg);
			}
			else{
				Debug.LogError("Tried to send twitch msg without connecting first: " + msg);
			}
		}

		/// <summary>
		/// Runs forever as a coroutine. The lock is held while handlers run, so the input thread
		/// waits to add lines until dispatch and Clear finish.
		/// </summary>
		static System.Collections.IEnumerable Update(){
			while(true){
				lock(recievedMsgs){
					if(recievedMsgs.Count > 0){
						for(int i=0; i<recievedMsgs.Count; i++){
							if(_onMessageReceived != null){
								_onMessageReceived(new TwitchMsg(recievedMsgs[i]));
							}
						}

						recievedMsgs.Clear();
					}
				}

				yield return new WaitForSeconds(MessageUpdateDelay);
			}
		}
	}
}
