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
	public const int Second = 30;

	/// <summary>
	/// The real time in milliseconds that follows each frame a test runs, where the game talks to the server stand-in or
	/// a second client, which answer in real time; 0 (the default): frames run as fast as they can.
	/// </summary>
	public static int Pause;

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

	/// <summary>
	/// Starts the game as the Host does and waits for the menu it goes on to.
	/// </summary>
	public static string StartInMenu(string dataFolder = null)
	{
		dataFolder = Start(null, dataFolder);
		Xunit.Assert.True(Until(() => StandInPlayer.SceneName == "MenuScene" && MenuManager.DoesInstanceExist()));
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
		for (int i = 0; i < count; i++)
		{
			StandInPlayer.Frame();
			if (Pause > 0)
				System.Threading.Thread.Sleep(Pause);
		}
	}

	/// <summary>
	/// Runs frames until the condition holds; false when it still doesn't after max frames.
	/// </summary>
	public static bool Until(Func<bool> condition, int max = 2000)
	{
		for (int i = 0; i < max; i++)
		{
			if (condition())
				return true;
			Frames(1);
		}
		return condition();
	}

	/// <summary>
	/// The player's hand: every second, taps the nearest living enemy that it aims at (any, with no aim given; the hero
	/// chases and fights it), until the condition holds or the frames run out.
	/// </summary>
	public static bool Fight(Func<bool> done, int maxFrames, Func<Enemy, bool> aim = null)
	{
		for (int frame = 0; frame < maxFrames; frame += Second)
		{
			if (done())
				return true;
			Hero hero = HeroManager.CurrentHero;
			Enemy target = EnemyManager.Instance.EnemiesInGame.Where(e => !e.IsDeath && (aim == null || aim(e)))
				.OrderBy(e => (e.Position - hero.Position).sqrMagnitude).FirstOrDefault();
			if (target != null && !hero.IsDeath)
				Tap(target.Position);
			Frames(Second - 2);
		}
		return done();
	}

	/// <summary>
	/// With the first stages passed (the tutorial done), the stage is chosen on the map and started from its start
	/// panel; its start dialog is accepted and play begins.
	/// </summary>
	public static void PlayFromMap(string stage)
	{
		for (int i = 1; i <= 4; i++)
			PlayersManager.Instance.SetStarsForStage("1_" + i, new[] { true, false, false });
		Xunit.Assert.True(Click("stagePoint_" + stage));
		Xunit.Assert.True(Until(() => Active("battleBtn") != null));
		Xunit.Assert.True(Click("battleBtn"));
		AcceptStartDialog();
	}

	/// <summary>
	/// Accepts the level's start dialog once it has faded in (its button takes taps from then on).
	/// </summary>
	public static void AcceptStartDialog()
	{
		Xunit.Assert.True(Until(() => StandInPlayer.SceneName.StartsWith("Level_") && Active("okButton") != null && Active("okButton").GetComponent<Collider>().enabled));
		Xunit.Assert.True(Click("okButton"));
		Xunit.Assert.True(Until(() => GameManager.CurrentState == GameStateEnum.Game));
	}

	/// <summary>
	/// Taps the game world at that point as the Host's touch command does.
	/// </summary>
	public static void Tap(Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Host.Program.Touch(screen.x, screen.y);
	}

	public static int FreePort()
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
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
