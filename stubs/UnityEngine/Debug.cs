// Stand-in for UnityEngine.Debug (the Unity engine can't be had here): log calls go to the console
// (errors and exceptions to stderr) and to Application.logMessageReceived; drawing and DebugBreak do nothing.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		[ThreadStatic] static bool sInCallback;

		static string WithContext(object message, Object context)
		{
			// Unlike Unity, which leaves the message text as is and uses the context only to point
			// at an object, this stub appends the context's name in parentheses. The console and
			// listeners therefore see, for example, "Saved (Player)".
			return Object.IsAlive(context) ? message + " (" + context.name + ")" : Convert.ToString(message);
		}

		static void Write(string text, LogType type, string stackTrace)
		{
			if (type == LogType.Log || type == LogType.Warning) Console.WriteLine(text);
			else Console.Error.WriteLine(text);
			if (sInCallback || !Application.HasLogListeners) return;
			sInCallback = true;
			try
			{
				Application.DeliverLog(text, stackTrace ?? new StackTrace(2, true).ToString(), type);
			}
			finally
			{
				sInCallback = false;
			}
		}

		public static void Log(object message) { Write(Convert.ToString(message), LogType.Log, null); }
		public static void Log(object message, Object context) { Write(WithContext(message, context), LogType.Log, null); }
		public static void LogWarning(object message) { Write(Convert.ToString(message), LogType.Warning, null); }
		public static void LogWarning(object message, Object context) { Write(WithContext(message, context), LogType.Warning, null); }
		public static void LogError(object message) { Write(Convert.ToString(message), LogType.Error, null); }
		public static void LogError(object message, Object context) { Write(WithContext(message, context), LogType.Error, null); }

		public static void LogException(Exception exception) { LogException(exception, null); }

		public static void LogException(Exception exception, Object context)
		{
			string text = exception.GetType().Name + ": " + exception.Message;
			Console.Error.WriteLine(WithContext(exception, context));
			if (sInCallback || !Application.HasLogListeners) return;
			sInCallback = true;
			try
			{
				Application.DeliverLog(text, exception.StackTrace ?? string.Empty, LogType.Exception);
			}
			finally
			{
				sInCallback = false;
			}
		}

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DebugBreak() { }
	}
}
