/*
 * Holds a chat sender and text, parsed from a raw IRC PRIVMSG line or given directly.
 */
using System.Linq;

namespace IXVELIX.Twitch
{
	public class TwitchMsg
	{
		public readonly string User;
		public readonly string Message; 

		public TwitchMsg(string User, string Message){
			this.User = User;
			this.Message = Message;
		}

		/// <summary>
		/// Example: ":nick!n@h PRIVMSG #c :hi" gives User "nick", taken after the leading character
		/// up to '!'. Message is "hi", everything after the first ':' past that leading character.
		/// </summary>
		public TwitchMsg(string TwitchIrcMessage){
			User = new string(
				TwitchIrcMessage.Skip(1)
				.TakeWhile(x => (x != '!'))
				.ToArray()
			);

			Message = new string(
				TwitchIrcMessage.Skip(1)
				.SkipWhile(x => (x != ':'))
				.Skip(1)
				.ToArray()
			);
		}
		public override string ToString()
		{
			return User + ": " + Message; 
		}
	}
}
