// Stand-in for Unity's engine: Debug (log lines go to the console and to Host.Log; nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		internal static void Write(string line)
		{
			Console.WriteLine(line);
			Host.Log.Add(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + (message == null ? "Null" : message.ToString())); }
		public static void LogError(object message) { Write("Error: " + (message == null ? "Null" : message.ToString())); }
		public static void LogException(Exception exception) { Write("Exception: " + exception); }
	}
}
