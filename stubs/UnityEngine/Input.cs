// Stand-in for the Unity engine (Input, Screen, SystemInfo, Touch): a headless device with no keys pressed and a 1280x720 screen.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool anyKey
		{
			get { return false; }
		}

		public static bool anyKeyDown
		{
			get { return false; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported
		{
			get { return false; }
		}

		public static bool mousePresent
		{
			get { return false; }
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi
		{
			get { return 160f; }
		}

		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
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

		public static string deviceModel
		{
			get { return "StandIn"; }
		}

		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}

		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static int graphicsMemorySize
		{
			get { return 512; }
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}
	}
}
