using System;
using System.IO;
using System.Linq;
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
