// Stand-in for the Unity engine (UnityEngine.Debug, Gizmos): logs to the console; drawing calls draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object s_Lock = new object();

		public static void Log(object message)
		{
			Write(Console.Out, null, message, null);
		}

		public static void Log(object message, Object context)
		{
			Write(Console.Out, null, message, context);
		}

		public static void LogWarning(object message)
		{
			Write(Console.Out, "Warning: ", message, null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(Console.Out, "Warning: ", message, context);
		}

		public static void LogError(object message)
		{
			Write(Console.Error, "Error: ", message, null);
		}

		public static void LogError(object message, Object context)
		{
			Write(Console.Error, "Error: ", message, context);
		}

		public static void LogException(Exception exception)
		{
			Write(Console.Error, "Exception: ", exception, null);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(Console.Error, "Exception: ", exception, context);
		}

		/// <summary>
		/// Prints the message to standard output or standard error, with a text prefix and the
		/// context's name appended, unlike Unity, which sends it to its Console and log file and
		/// uses the context only to pick out the object.
		/// </summary>
		static void Write(System.IO.TextWriter writer, string prefix, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			if (!ReferenceEquals(context, null)) text += " [" + context.name + "]";
			lock (s_Lock)
			{
				writer.WriteLine(prefix + text);
			}
		}

		/// <summary>
		/// This and the other DrawLine and DrawRay overloads draw nothing in this stub, unlike
		/// Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}
	}

	// Editor gizmos: the stand-in keeps the colour and draws nothing (OnDrawGizmos is never called).
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
