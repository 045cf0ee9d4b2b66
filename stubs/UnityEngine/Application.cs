// Stand-in for the Unity engine (UnityEngine.Application, AsyncOperation): paths, platform and level loading through StandInPlayer.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get { return StandInPlayer.PersistentDataPath; }
		}

		public static RuntimePlatform platform
		{
			get { return StandInPlayer.Platform; }
		}

		public static NetworkReachability internetReachability
		{
			get { return StandInPlayer.InternetReachability; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return StandInPlayer.SystemLanguage; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static string loadedLevelName
		{
			get { return StandInPlayer.s_SceneName ?? string.Empty; }
		}

		public static int loadedLevel
		{
			get { return StandInPlayer.s_SceneIndex; }
		}

		public static void LoadLevel(string name)
		{
			StandInPlayer.QueueScene(name, null);
		}

		public static void LoadLevel(int index)
		{
			StandInPlayer.QueueScene(StandInPlayer.SceneNameOf(index), null);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			StandInPlayer.QueueScene(levelName, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return LoadLevelAsync(StandInPlayer.SceneNameOf(index));
		}

		public static void Quit()
		{
			StandInPlayer.Quit();
		}

		public static void OpenURL(string url)
		{
			// This only logs the URL. Unity hands it to the platform's browser or URL handler.
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_IsDone ? 1f : m_Progress; }
		}

		internal void Complete()
		{
			m_Progress = 1f;
			m_IsDone = true;
		}
	}
}
