using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The game's state is static (the engine stand-in, the managers' statics): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Host does, in a fresh data folder, and runs its frames.
/// </summary>
public static class GameRun
{
	public static string Start(string scene = null, string dataFolder = null)
	{
		StandInPlayer.Reset();
		Statics.Restore();
		// Each run draws the same random numbers, so a test's outcome doesn't hang on the dice.
		UnityEngine.Random.seed = 1;
		dataFolder = dataFolder ?? NewDataFolder();
		Host.Program.Boot(dataFolder, scene);
		return dataFolder;
	}

	public static string NewDataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static void Frames(int count)
	{
		StandInPlayer.Frames(count);
	}

	/// <summary>
	/// Runs frames until the condition holds; false when it still doesn't after max frames.
	/// </summary>
	public static bool Until(Func<bool> condition, int max = 900)
	{
		for (int i = 0; i < max; i++)
		{
			if (condition())
				return true;
			StandInPlayer.Frame();
		}
		return condition();
	}

	public static GameObject Active(string name)
	{
		return StandInPlayer.AllObjects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
	}

	public static bool Click(string name)
	{
		return Host.Program.Click(name);
	}
}

/// <summary>
/// A new run of the program starts with the game's and the plug-ins' static fields as first initialised: they are
/// recorded before the first boot and put back before each later one (collections get their first contents back).
/// </summary>
static class Statics
{
	static List<KeyValuePair<FieldInfo, object>> initial;
	static readonly Dictionary<object, object[]> contents = new Dictionary<object, object[]>();

	public static void Restore()
	{
		if (initial == null)
		{
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in new[] { typeof(GameManager).Assembly, typeof(UIButton).Assembly }.SelectMany(a => a.GetTypes()))
			{
				if (type.IsGenericTypeDefinition || type.Namespace == "UnityEngine")
					continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsLiteral)
						continue;
					object value = field.GetValue(null);
					initial.Add(new KeyValuePair<FieldInfo, object>(field, value));
					if (value is IDictionary)
						contents[value] = ((IDictionary)value).Keys.Cast<object>().Select(k => (object)new DictionaryEntry(k, ((IDictionary)value)[k])).ToArray();
					else if (value is IList)
						contents[value] = ((IList)value).Cast<object>().ToArray();
				}
			}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> pair in initial)
		{
			if (!pair.Key.IsInitOnly)
				pair.Key.SetValue(null, pair.Value);
			object[] items;
			if (pair.Value != null && contents.TryGetValue(pair.Value, out items))
				Refill(pair.Value, items);
		}
	}

	static void Refill(object collection, object[] items)
	{
		IDictionary dictionary = collection as IDictionary;
		if (dictionary != null)
		{
			dictionary.Clear();
			foreach (DictionaryEntry entry in items)
				dictionary[entry.Key] = entry.Value;
			return;
		}
		IList list = (IList)collection;
		if (list.IsFixedSize)
			return;
		list.Clear();
		foreach (object item in items)
			list.Add(item);
	}
}
