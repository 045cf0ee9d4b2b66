// Stand-in for the Unity engine (the player loop): stand-in-only entry point that runs frames and loads scenes for the Host and tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class StandInPlayer
	{
		static string s_PersistentDataPath;
		static float s_FrameStep = 1f / 30f;
		internal static string s_SceneName = string.Empty;
		internal static int s_SceneIndex;
		internal static string s_PendingScene;
		static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
		static bool s_InFrame;

		// Folder that Resources.Load reads text assets from (<folder>/<path>.csv|.txt|.bytes).
		public static string ResourcesFolder { get; set; }

		// What Application.persistentDataPath returns; the folder is created when set.
		public static string PersistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null) PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
				return s_PersistentDataPath;
			}
			set
			{
				string full = Path.GetFullPath(value);
				Directory.CreateDirectory(full);
				s_PersistentDataPath = full;
			}
		}

		// Unscaled seconds one frame lasts (default 1/30 s).
		public static float FrameStep
		{
			get { return s_FrameStep; }
			set
			{
				if (value <= 0f) throw new ArgumentOutOfRangeException("value");
				s_FrameStep = value;
			}
		}

		// Builds the named scene's root objects; returns false when the scene is unknown.
		public static Func<string, bool> SceneBuilder { get; set; }

		// Gives the prefab for a Resources path (or null for "not known": a blank placeholder is used).
		public static Func<string, GameObject> PrefabProvider { get; set; }

		// Scene names in build order: Application.loadedLevel and OnLevelWasLoaded(index) use the position here.
		public static IList<string> SceneNames { get; set; } = new List<string>();

		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

		public static bool QuitRequested { get; private set; }

		public static string SceneName
		{
			get { return s_SceneName; }
		}

		// Live scene objects (prefab assets excluded).
		public static IEnumerable<GameObject> AllObjects
		{
			get { return Lifecycle.LiveObjects(); }
		}

		// A prefab asset outside the scene: its components get no messages and Find does not see it; Instantiate makes live copies.
		public static GameObject CreatePrefab(string name)
		{
			return new GameObject(name, true);
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		// One frame: pending scene load, Start, FixedUpdate, trigger messages, Update, coroutines and Invokes, LateUpdate, end-of-frame coroutines, destroys.
		public static void Frame()
		{
			if (s_InFrame) throw new InvalidOperationException("StandInPlayer.Frame called from inside a frame.");
			s_InFrame = true;
			try
			{
				Time.Advance();
				if (s_PendingScene != null)
				{
					string scene = s_PendingScene;
					s_PendingScene = null;
					LoadScene(scene);
				}
				RunStarts();
				RunPhase(PhaseFixedUpdate);
				Triggers.Step();
				RunPhase(PhaseUpdate);
				Invokes.RunDue();
				Coroutines.Resume(Coroutine.Wait.NextFrame);
				Animator.TickAll();
				RunPhase(PhaseLateUpdate);
				Coroutines.Resume(Coroutine.Wait.EndOfFrame);
				Lifecycle.ProcessDestroyQueue();
				Lifecycle.Compact();
			}
			finally
			{
				s_InFrame = false;
			}
		}

		const int PhaseFixedUpdate = 0;
		const int PhaseUpdate = 1;
		const int PhaseLateUpdate = 2;

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Lifecycle.BehavioursSnapshot())
			{
				if (mb.m_Destroyed || !mb.m_Live || mb.m_Started || !mb.m_Awoken || !mb.m_EnabledState) continue;
				mb.m_Started = true;
				MessageTable table = MessageTable.For(mb.GetType());
				if (table.Start == null) continue;
				object r = Messages.Invoke(mb, table.Start, null);
				System.Collections.IEnumerator e = r as System.Collections.IEnumerator;
				if (e != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Coroutines.Start(mb, e, "Start");
			}
		}

		static void RunPhase(int phase)
		{
			foreach (MonoBehaviour mb in Lifecycle.BehavioursSnapshot())
			{
				if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState) continue;
				MessageTable table = MessageTable.For(mb.GetType());
				System.Reflection.MethodInfo m = phase == PhaseUpdate ? table.Update : phase == PhaseLateUpdate ? table.LateUpdate : table.FixedUpdate;
				if (m != null) Messages.Invoke(mb, m, null);
			}
		}

		internal static void QueueScene(string name, AsyncOperation op)
		{
			s_PendingScene = name;
			if (op != null) s_PendingOps.Add(op);
		}

		internal static string SceneNameOf(int index)
		{
			if (SceneNames != null && index >= 0 && index < SceneNames.Count) return SceneNames[index];
			Debug.LogError("Scene index " + index + " is not in StandInPlayer.SceneNames.");
			return "Scene" + index;
		}

		// Replaces the scene now: old scene objects (not DontDestroyOnLoad) are destroyed, the builder makes the new ones, then OnLevelWasLoaded.
		public static void LoadScene(string name)
		{
			Lifecycle.DestroySceneObjects();
			// As in Unity, the first scene the player opens gets no OnLevelWasLoaded.
			bool first = string.IsNullOrEmpty(s_SceneName);
			int index = SceneNames != null ? SceneNames.IndexOf(name) : -1;
			s_SceneName = name;
			s_SceneIndex = index < 0 ? 0 : index;
			Time.s_LevelLoadTime = Time.s_Time;
			bool built = false;
			if (SceneBuilder != null)
			{
				try
				{
					built = SceneBuilder(name);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			if (!built) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			foreach (MonoBehaviour mb in first ? new MonoBehaviour[0] : Lifecycle.BehavioursSnapshot())
			{
				if (mb.m_Destroyed || !mb.m_Live || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) continue;
				MessageTable table = MessageTable.For(mb.GetType());
				if (table.OnLevelWasLoaded != null) Messages.Invoke(mb, table.OnLevelWasLoaded, new object[] { s_SceneIndex });
			}
			foreach (AsyncOperation op in s_PendingOps.ToArray()) op.Complete();
			s_PendingOps.Clear();
		}

		// OnApplicationPause(paused) to every live script.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Lifecycle.BehavioursSnapshot())
			{
				if (mb.m_Destroyed || !mb.m_Live || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) continue;
				MessageTable table = MessageTable.For(mb.GetType());
				if (table.OnApplicationPause != null) Messages.Invoke(mb, table.OnApplicationPause, new object[] { paused });
			}
		}

		// OnApplicationQuit to every live script, PlayerPrefs saved, QuitRequested set.
		public static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			foreach (MonoBehaviour mb in Lifecycle.BehavioursSnapshot())
			{
				if (mb.m_Destroyed || !mb.m_Live || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) continue;
				MessageTable table = MessageTable.For(mb.GetType());
				if (table.OnApplicationQuit != null) Messages.Invoke(mb, table.OnApplicationQuit, null);
			}
			PlayerPrefs.Save();
		}

		// For tests: destroys everything now, clears DontDestroyOnLoad, resets Time, re-reads PlayerPrefs later, forgets the scene.
		public static void Reset()
		{
			Lifecycle.ResetAll();
			Coroutines.Clear();
			Invokes.Clear();
			Triggers.Reset();
			Time.ResetAll();
			PlayerPrefs.DropCache();
			Resources.ClearCache();
			s_SceneName = string.Empty;
			s_SceneIndex = 0;
			s_PendingScene = null;
			s_PendingOps.Clear();
			QuitRequested = false;
		}
	}
}
