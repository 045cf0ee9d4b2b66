// Stand-in for the Unity engine (Input, Screen, SystemInfo): a headless device with no keys pressed and a 1280x720 screen.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static float dpi
		{
			get { return 160f; }
		}
	}

	public static class SystemInfo
	{
		static string s_DeviceId;

		// Stable per machine: a hash of the machine and user name.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_DeviceId == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					StringBuilder sb = new StringBuilder();
					foreach (byte b in hash) sb.Append(b.ToString("x2"));
					s_DeviceId = sb.ToString();
				}
				return s_DeviceId;
			}
		}
	}
}
