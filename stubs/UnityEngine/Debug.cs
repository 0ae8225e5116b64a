// Stand-in for the Unity engine: Debug. Everything is printed to the console; errors and
// exceptions are also kept in Host.Errors.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) {
			Console.WriteLine("Error: " + Text(message));
			Host.Errors.Add(Text(message));
		}
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) {
			Console.WriteLine("Exception: " + exception);
			Host.Errors.Add(exception.GetType().Name + ": " + exception.Message);
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
