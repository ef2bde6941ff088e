using System;

namespace MqUtilsNET
{
	/// <summary>
	/// Writes log entries to standard error, one line each; there is no Windows event log here.
	/// </summary>
	public static class MqEventLog
	{
		public enum EventLogLevel
		{
			Error,
			Warning,
			Information
		}

		/// <summary>
		/// An entry given a level is written only when that level is at or below this one.
		/// </summary>
		public static EventLogLevel LogLevel = EventLogLevel.Error;

		public static Exception LogError(Exception e)
		{
			Write("Error", e.Message);
			return e;
		}
		public static Exception LogError(Exception e, EventLogLevel level)
		{
			if (level <= LogLevel)
			{
				Write("Error", e.Message);
			}
			return e;
		}
		public static void LogError(string message)
		{
			Write("Error", message);
		}
		public static void LogWarning(Exception e)
		{
			Write("Warning", e.Message);
		}
		public static void LogWarning(string message)
		{
			Write("Warning", message);
		}
		public static void LogInformation(string message, EventLogLevel level)
		{
			if (level <= LogLevel)
			{
				Write("Information", message);
			}
		}

		private static void Write(string kind, string message)
		{
			Console.Error.WriteLine(kind + ": " + message);
		}
	}
}
