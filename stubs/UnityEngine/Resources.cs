// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset, ScriptableObject): text assets from StandInPlayer.ResourcesFolder, prefabs from StandInPlayer.PrefabProvider or blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".csv", ".txt", ".bytes", ".json", ".xml", ".html", ".htm", ".yaml", "" };
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			path = path.Replace('\\', '/').TrimStart('/');
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + "|" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
			Object result = LoadUncached(path, type);
			if (result) s_Cache[key] = result;
			return result;
		}

		static Object LoadUncached(string path, Type type)
		{
			if (type == typeof(TextAsset)) return LoadText(path);
			if (type == typeof(GameObject)) return LoadPrefab(path, null);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = LoadPrefab(path, type);
				return prefab != null ? prefab.GetComponent(type) : null;
			}
			if (type == typeof(Object))
			{
				GameObject provided = Provided(path);
				if (provided != null) return provided;
				TextAsset text = LoadText(path);
				if (text != null) return text;
				return LoadPrefab(path, null);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				so.name = LastPart(path);
				return so;
			}
			if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
			{
				// Textures, materials, audio clips and the like: a blank asset named after the path.
				Object asset = (Object)Activator.CreateInstance(type);
				asset.name = LastPart(path);
				return asset;
			}
			return null;
		}

		static GameObject Provided(string path)
		{
			if (StandInPlayer.PrefabProvider == null) return null;
			try
			{
				return StandInPlayer.PrefabProvider(path);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		/// <summary>
		/// Where Unity's Resources.Load gives null for a path with no asset, this falls back to one
		/// cached blank placeholder prefab per path, adding the asked-for component when it is
		/// missing.
		/// </summary>
		static GameObject LoadPrefab(string path, Type component)
		{
			GameObject provided = Provided(path);
			if (provided != null) return provided;
			string key = "placeholder|" + path;
			Object cached;
			GameObject placeholder;
			if (s_Cache.TryGetValue(key, out cached) && cached) placeholder = (GameObject)cached;
			else
			{
				placeholder = StandInPlayer.CreatePrefab(LastPart(path));
				s_Cache[key] = placeholder;
			}
			if (component != null && !component.IsAbstract && !component.IsInterface && placeholder.GetComponent(component) == null) placeholder.AddComponent(component);
			return placeholder;
		}

		static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		static TextAsset LoadText(string path)
		{
			string folder = StandInPlayer.ResourcesFolder;
			if (string.IsNullOrEmpty(folder)) return null;
			foreach (string ext in s_TextExtensions)
			{
				string file = Path.Combine(folder, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = LastPart(path);
					return asset;
				}
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Gives at most the one asset Load finds at path, while Unity returns every asset of
			// type T in that folder or file.
			T one = Load<T>(path);
			return one != null ? new T[] { one } : new T[0];
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if (ReferenceEquals(assetToUnload, null)) return;
			List<string> keys = new List<string>();
			foreach (KeyValuePair<string, Object> pair in s_Cache)
			{
				if (ReferenceEquals(pair.Value, assetToUnload)) keys.Add(pair.Key);
			}
			foreach (string k in keys) s_Cache.Remove(k);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Completes at once, where Unity unloads on an asynchronous operation that finishes
			// later.
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		internal static void ClearCache()
		{
			s_Cache.Clear();
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset()
			: this(new byte[0])
		{
		}

		public TextAsset(string text)
			: this(Encoding.UTF8.GetBytes(text ?? string.Empty))
		{
		}

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes ?? new byte[0];
		}

		public byte[] bytes
		{
			get { return (byte[])m_Bytes.Clone(); }
		}

		public string text
		{
			get
			{
				int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.SendMessageIfAny("Awake");
			so.SendMessageIfAny("OnEnable");
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		void SendMessageIfAny(string name)
		{
			System.Reflection.MethodInfo m = Messages.FindMethod(GetType(), name, 0);
			if (m != null) Messages.Invoke(this, m, null);
		}

		internal void SendDestroyMessages()
		{
			SendMessageIfAny("OnDisable");
			SendMessageIfAny("OnDestroy");
		}
	}
}
