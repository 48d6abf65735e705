// Stand-in of UnityEngine.Debug and Gizmos: log lines go to the host; drawing calls draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Host.WriteLog(LogType.Log, message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Host.WriteLog(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Host.WriteLog(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			Host.WriteLog(LogType.Exception, exception);
		}

		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the line in the Scene view for duration
		/// seconds.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
		{
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

	}
}
