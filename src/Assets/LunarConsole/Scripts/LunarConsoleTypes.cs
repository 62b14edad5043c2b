/*
 * Declares the console's gesture values and two delegate shapes: one for raw native messages and
 * one for key-value data.
 */
using System.Collections.Generic;

namespace LunarConsolePlugin
{
	public enum Gesture {
		None,
		SwipeDown
	}

	internal delegate void LunarConsoleNativeMessageCallback(string message);

	internal delegate void LunarConsoleNativeMessageHandler(IDictionary<string, string> data);
}
