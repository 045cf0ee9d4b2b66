/*
 * Tests how the game gets its CSV configs. A local game server serving the Resources folder fills
 * a cache of `.shcsv` files in the data folder; with no server answering, the same rows come from
 * the Resources copies; a plain `.csv` found in the data folder is moved into the cache.
 * `CsvLoader` and `CsvFileReader` are also tested on their own. Each boot goes through
 * `BootWithSettingsAt`, which empties the static download table and sets `GAME_SETTINGS_URL` only
 * for the span of `GameRun.Start`.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ReadWriteCsv;
using UnityEngine;
using Xunit;

public class ConfigTests
{
	/// <summary>
	/// What PreloadCSVConfigsManager and AdventureModeManager download at menu boot.
	/// </summary>
	static readonly string[] Downloaded =
	{
		"LevelPreferences", "EnemiesCosts", "EnemyTypes", "MultiplayerEnemyTypes", "HeroesCoef", "screenplay",
		"waves_presets", "tutorial_waves_presets", "ThingsManager", "ThingsReferences"
	};

	/// <summary>
	/// The folder the server serves and the game falls back on, so every byte comparison below is
	/// made against it.
	/// </summary>
	static string ResourcesFolder
	{
		get { return Path.Combine(Host.Program.RepositoryRoot(), "Game", "Resources"); }
	}

	static byte[] Source(string name)
	{
		return File.ReadAllBytes(Path.Combine(ResourcesFolder, name + ".csv"));
	}

	[Fact]
	public void ConfigsDownloadFromTheServerIntoTheCacheAndReadBackEqualToTheSource()
	{
		// The `using` disposes the server even when an assertion fails, which frees its port for
		// later tests.
		using (var server = new GameServer.Server(GameRun.FreePort(), ResourcesFolder))
		{
			server.Start();
			// A null scene boots to the menu, where the downloads start.
			string data = BootWithSettingsAt(server.Url, null);
			// Waits until each downloaded name has its cache file.
			Assert.True(GameRun.Until(() => Downloaded.All(n => File.Exists(Path.Combine(data, n + ".shcsv")))));

			foreach (string name in Downloaded)
			{
				// Cached DES-wrapped, read back as the source.
				Assert.NotEqual(Source(name), File.ReadAllBytes(Path.Combine(data, name + ".shcsv")));
				// The loader decodes the cache, so the bytes returned equal the source even though
				// the file on disk does not.
				Assert.Equal(Source(name), PreloadCSVConfigsManager.LoadCsvFile(name));
			}

			// A file the server doesn't have (404) calls nothing back and caches nothing.
			bool called = false;
			LoadFromWWWManager.LoadDataRequest("no_such_config", d => called = true);
			// The loader object named after the request disappears once the request ends, so the
			// checks below run only after the failed download is over.
			Assert.True(GameRun.Until(() => GameObject.Find("no_such_config_DataLoader") == null));
			Assert.False(called);
			Assert.False(File.Exists(Path.Combine(data, "no_such_config.shcsv")));
		}
	}

	[Fact]
	public void WithoutAServerTheManagersComeUpWithTheRowsOfTheResourcesCopy()
	{
		// Nothing listens on a fresh free port, so every download fails.
		string data = BootWithSettingsAt("http://127.0.0.1:" + GameRun.FreePort(), "Level_001");
		GameRun.Frames(30);

		Assert.Empty(Directory.GetFiles(data, "*.shcsv"));
		// The three extra names are not downloaded; they are read from the Resources copy like the
		// rest.
		foreach (string name in Downloaded.Concat(new[] { "RespawnPreferences", "PricePreferences", "build_configs" }))
			Assert.Equal(Source(name), PreloadCSVConfigsManager.LoadCsvFile(name));

		AdventureModeManager adventure = AdventureModeManager.Instance;
		Assert.Equal(new[] { "1_1", "1_2", "1_3", "1_4", "1_5", "1_b1", "2_1", "3_1" }, adventure.StageIds);
		StageSettings bonus = adventure.GetStageSettings(1, 1, StageType.Bonus);
		Assert.Equal(100, bonus.FirstStarGold);
		Assert.Equal(ConditionType.Stages, bonus.ConditionType);
		Assert.Equal(ConditionType.Episodes, adventure.GetStageSettings(2, 1, StageType.Normal).ConditionType);
		Assert.Equal(0, TutorialManager.TutorialNumber);

		Assert.Equal(1.35f, DifficultyManager.Instance.GetHeroDifficultCoef(4, HeroType.Fox));
		Assert.Equal(20, EnemyManager.Instance.GetCost("Ogre").GetGold(1));
		Assert.NotNull(WavePresetsManager.Instance.GetPreset("boss-e", 1));
		Assert.NotNull(WavePresetsManager.Instance.GetTutorialPreset("tutorial_2"));
	}

	[Fact]
	public void APlainCopyIsTakenOverIntoTheCacheWhichThenWinsOverResources()
	{
		byte[] plain = Encoding.UTF8.GetBytes("key,value\nuse4game,true\n");
		string data = GameRun.NewDataFolder();
		File.WriteAllBytes(Path.Combine(data, "build_configs.csv"), plain);

		// The data folder with the plain file is passed in, so this boot finds that file.
		BootWithSettingsAt("http://127.0.0.1:" + GameRun.FreePort(), null, data);
		Assert.True(BuildConfigsManager.Use4game);
		Assert.False(File.Exists(Path.Combine(data, "build_configs.csv")));
		Assert.True(File.Exists(Path.Combine(data, "build_configs.shcsv")));
		Assert.Equal(plain, PreloadCSVConfigsManager.LoadCsvFile("build_configs"));

		// A fresh data folder has no cache: the resources copy (use4game false) is read.
		BootWithSettingsAt("http://127.0.0.1:" + GameRun.FreePort(), null);
		// Without a data argument the boot gets a fresh folder.
		Assert.False(BuildConfigsManager.Use4game);
	}

	[Fact]
	public void CsvLoaderSavesAndLoadsBackAndRefusesEmptyData()
	{
		// No boot happens here: the player state is reset and the paths are set by hand, so only
		// `CsvLoader` runs.
		StandInPlayer.Reset();
		StandInPlayer.PersistentDataPath = GameRun.NewDataFolder();
		StandInPlayer.ResourcesFolder = ResourcesFolder;
		byte[] bytes = Encoding.UTF8.GetBytes("id,value\na,1\n");

		Assert.Equal(Source("build_configs"), CsvLoader.LoadCsvFile("build_configs"));
		// A missing file gives an empty array, not null; the `Configs/` prefix is accepted on
		// load.
		Assert.Empty(CsvLoader.LoadCsvFile("Configs/no_such_config"));

		Assert.True(CsvLoader.SaveCsvFile("Configs/build_configs", bytes));
		// The `Configs/` prefix is dropped: the file lands at the data folder's root.
		Assert.True(File.Exists(Path.Combine(StandInPlayer.PersistentDataPath, "build_configs.csv")));
		Assert.Equal(bytes, CsvLoader.LoadCsvFile("build_configs"));

		// An empty or null payload is refused, and the file saved before stays readable.
		Assert.False(CsvLoader.SaveCsvFile("build_configs", new byte[0]));
		Assert.False(CsvLoader.SaveCsvFile("build_configs", null));
		Assert.Equal(bytes, CsvLoader.LoadCsvFile("build_configs"));
	}

	[Fact]
	public void CsvFileReaderReadsQuotedFieldsWithCommasDoubledQuotesAndLineBreaks()
	{
		// Row one is `a`, then the quoted field `b,"c"` with its doubled quotes undone, then an
		// empty field after the trailing comma. A blank line follows, then a quoted field holding
		// a line break, then `x`.
		string text = "a,\"b,\"\"c\"\"\",\n\n\"two\nlines\",x\n";
		using (var reader = new CsvFileReader(new MemoryStream(Encoding.UTF8.GetBytes(text))))
		{
			var row = new CsvRow();
			Assert.True(reader.ReadRow(row));
			Assert.Equal(new[] { "a", "b,\"c\"", "" }, row);
			// `LineText` keeps the raw text of the row without its line break, even when the row
			// spans two lines.
			Assert.Equal("a,\"b,\"\"c\"\"\",", row.LineText);

			// The blank line is skipped rather than read as an empty row.
			Assert.True(reader.ReadRow(row));
			Assert.Equal(new[] { "two\nlines", "x" }, row);
			Assert.Equal("\"two\nlines\",x", row.LineText);

			// At the end of the data the reader returns false and leaves the row's earlier fields
			// in place.
			Assert.False(reader.ReadRow(row));
			Assert.Equal(2, row.Count);
		}
	}

	/// <summary>
	/// Boots like the Host with the settings address at url. Downloads that an earlier run left unfinished stay
	/// registered in LoadFromWWWManager's static table (their loaders are gone with the engine's reset) and would
	/// block the same names, so the table is emptied first, as a new process would have it.
	/// </summary>
	static string BootWithSettingsAt(string url, string scene, string data = null)
	{
		((IDictionary)typeof(LoadFromWWWManager).GetField("wwwDataLoaders", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		// The earlier value is kept so the `finally` block can restore it even if `Start` throws.
		string previous = Environment.GetEnvironmentVariable("GAME_SETTINGS_URL");
		Environment.SetEnvironmentVariable("GAME_SETTINGS_URL", url + "/get-settings?time={0}&filename=release/{1}/{2}");
		try
		{
			data = GameRun.Start(scene, data);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SETTINGS_URL", previous);
		}
		// Waits for the scene asked for, or for the menu when none was given.
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == (scene ?? "MenuScene")));
		GameRun.Frames(2);
		return data;
	}
}
