// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in PlayerPrefs.txt under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// File format: one entry a line, "<type>\t<key>\t<value>" with type i/f/s; \\, \t, \n and \r escaped.
		const string FileName = "PlayerPrefs.txt";

		static readonly object s_Lock = new object();
		static Dictionary<string, object> s_Values;
		static string s_LoadedFrom;

		static string FilePath
		{
			get { return Path.Combine(StandInPlayer.PersistentDataPath, FileName); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (s_Values == null || s_LoadedFrom != path)
				{
					s_Values = Load(path);
					s_LoadedFrom = path;
				}
				return s_Values;
			}
		}

		static Dictionary<string, object> Load(string path)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(path)) return values;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				if (line.Length == 0) continue;
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string raw = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i":
						int i;
						if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
						break;
					case "f":
						float f;
						if (float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
						break;
					case "s":
						values[key] = raw;
						break;
				}
			}
			return values;
		}

		static string Escape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\t': sb.Append("\\t"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					switch (n)
					{
						case 't': sb.Append('\t'); break;
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						default: sb.Append(n); break;
					}
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			lock (s_Lock)
			{
				Values[key] = value;
				// Every change is written to the file at once, where Unity keeps changes in memory
				// and writes them to disk on Save or when the application quits.
				Write();
			}
		}

		static void Write()
		{
			Dictionary<string, object> values = Values;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type;
				string text;
				if (pair.Value is int)
				{
					type = "i";
					text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
				}
				else if (pair.Value is float)
				{
					type = "f";
					text = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
				}
				else
				{
					type = "s";
					text = (string)pair.Value;
				}
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string path = FilePath;
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				string tmp = path + ".tmp";
				File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
				File.Move(tmp, path, true);
			}
			catch (IOException e)
			{
				Debug.LogError("PlayerPrefs: could not write " + path + ": " + e.Message);
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			lock (s_Lock)
			{
				object v;
				if (key != null && Values.TryGetValue(key, out v) && v is int) return (int)v;
				return defaultValue;
			}
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			lock (s_Lock)
			{
				object v;
				if (key != null && Values.TryGetValue(key, out v) && v is float) return (float)v;
				return defaultValue;
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			lock (s_Lock)
			{
				object v;
				if (key != null && Values.TryGetValue(key, out v) && v is string) return (string)v;
				return defaultValue;
			}
		}

		public static bool HasKey(string key)
		{
			lock (s_Lock)
			{
				return key != null && Values.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				// A deleted key leaves the file at once, not only at Save or quit as in Unity.
				if (key != null && Values.Remove(key)) Write();
			}
		}

		public static void DeleteAll()
		{
			lock (s_Lock)
			{
				Values.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (s_Lock)
			{
				Write();
			}
		}

		// Drops the cache so the next access reads the file again (StandInPlayer.Reset).
		internal static void DropCache()
		{
			lock (s_Lock)
			{
				s_Values = null;
				s_LoadedFrom = null;
			}
		}
	}
}
