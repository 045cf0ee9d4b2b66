using System;
using System.Text;

namespace UnityDebugging
{
	/// <summary>
	/// Logging helpers: the parts are joined with spaces (null as "null") and sent to the Unity
	/// console. A LogEnum part is printed as a tag, e.g. DebugLog(LogEnum.Debug, "a", 1) logs
	/// "[Debug] a 1".
	/// </summary>
	public static class Debugging
	{
		public static void DebugLog(params object[] parts)
		{
			UnityEngine.Debug.Log(Join(parts));
		}

		public static void DebugLogError(params object[] parts)
		{
			UnityEngine.Debug.LogError(Join(parts));
		}

		public static void DebugLogWarning(params object[] parts)
		{
			UnityEngine.Debug.LogWarning(Join(parts));
		}

		private static string Join(object[] parts)
		{
			if (parts == null)
			{
				return "null";
			}

			StringBuilder builder = new StringBuilder();

			for (int i = 0; i < parts.Length; i++)
			{
				if (i > 0)
				{
					builder.Append(' ');
				}

				object part = parts[i];

				if (part == null)
				{
					builder.Append("null");
				}
				else if (part is LogEnum)
				{
					builder.Append('[').Append(part.ToString()).Append(']');
				}
				else
				{
					builder.Append(Convert.ToString(part));
				}
			}

			return builder.ToString();
		}
	}
}
