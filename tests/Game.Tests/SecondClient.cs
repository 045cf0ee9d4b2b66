using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

/// <summary>
/// A second player's game for tests that need two clients (the game's state is static, one engine a process): the
/// built Host in a process of its own, with its own data folder, Facebook user (FB_USER_ID) and settings address
/// (GAME_SETTINGS_URL), played through the Host's typed commands. A pump keeps its frames running in wall time
/// ("frames 2" about every 20 ms) so its sockets are served while the test waits; Send puts a player's command
/// between those frames. What it prints is kept line by line. Dispose quits it, or kills it when it doesn't stop.
/// </summary>
public sealed class SecondClient : IDisposable
{
	const int PumpMilliseconds = 20;

	readonly Process process;
	readonly List<string> lines = new List<string>();
	readonly object gate = new object();
	readonly Thread pump;
	volatile bool running = true;

	public string User { get; private set; }

	public string DataFolder { get; private set; }

	public SecondClient(string settingsUrl, string user)
	{
		User = user;
		DataFolder = GameRun.NewDataFolder();
		var start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = Host.Program.RepositoryRoot()
		};
		start.ArgumentList.Add(typeof(Host.Program).Assembly.Location);
		start.ArgumentList.Add("--data");
		start.ArgumentList.Add(DataFolder);
		start.Environment["GAME_SETTINGS_URL"] = settingsUrl;
		start.Environment["FB_USER_ID"] = user;
		process = Process.Start(start);
		process.OutputDataReceived += (sender, e) => Keep(e.Data);
		process.ErrorDataReceived += (sender, e) => Keep(e.Data == null ? null : "stderr: " + e.Data);
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
		pump = new Thread(Pump) { IsBackground = true };
		pump.Start();
	}

	/// <summary>
	/// The lines printed so far.
	/// </summary>
	public string[] Lines
	{
		get
		{
			lock (gate)
			{
				return lines.ToArray();
			}
		}
	}

	/// <summary>
	/// True when a printed line contains the text.
	/// </summary>
	public bool Printed(string text)
	{
		return Lines.Any(l => l.Contains(text));
	}

	/// <summary>
	/// Waits (frames running) until a line containing the text is printed; false after the given seconds.
	/// </summary>
	public bool WaitFor(string text, int seconds = 20)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		while (DateTime.UtcNow < end)
		{
			if (Printed(text))
				return true;
			if (process.HasExited)
				break;
			Thread.Sleep(20);
		}
		return Printed(text);
	}

	/// <summary>
	/// Types a command (click NAME, drag FROM TO, objects...), run between two pumped frames.
	/// </summary>
	public void Send(string command)
	{
		Write(command);
	}

	/// <summary>
	/// Types a click and waits until the Host says it was delivered; false when no such object was active.
	/// </summary>
	public bool Click(string name, int seconds = 10)
	{
		int before = Lines.Length;
		Write("click " + name);
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		while (DateTime.UtcNow < end && !process.HasExited)
		{
			string[] now = Lines;
			for (int i = before; i < now.Length; i++)
			{
				if (now[i] == "clicked " + name)
					return true;
				if (now[i] == "no active object named " + name)
					return false;
			}
			Thread.Sleep(10);
		}
		return false;
	}

	/// <summary>
	/// Signs in from the first start's panel, as a new player does: the server makes the profile, the first stage
	/// (the tutorial) starts, the player gives it up (pause, give up) and is back on the map, signed in.
	/// </summary>
	public void SignInAndReturnToMap()
	{
		Require(WaitFor("Connected to"), "connects to the server");
		Require(Click("loginToFbBtn"), "has the sign-in button");
		Require(WaitFor("Login result Success"), "signs in");
		Require(WaitFor("Start location"), "plays the first stage");
		Require(Click("pauseBtn") && Click("giveUpBtn"), "gives the stage up");
		Require(WaitFor("StartLoading( Menu ) Level loaded"), "is back on the map");
	}

	/// <summary>
	/// The last lines printed, for a failing test's message.
	/// </summary>
	public string Tail
	{
		get { return "The second client's (" + User + ") last lines:\n" + string.Join("\n", Lines.Reverse().Take(60).Reverse()); }
	}

	void Require(bool condition, string what)
	{
		if (!condition)
			throw new InvalidOperationException("The second client never " + what + ". " + Tail);
	}

	public void Dispose()
	{
		running = false;
		pump.Join(1000);
		try
		{
			if (!process.HasExited)
			{
				Write("quit");
				if (!process.WaitForExit(5000))
					process.Kill(true);
			}
			process.WaitForExit(5000);
		}
		catch (InvalidOperationException)
		{
		}
		process.Dispose();
	}

	void Pump()
	{
		while (running && !process.HasExited)
		{
			Write("frames 2");
			Thread.Sleep(PumpMilliseconds);
		}
	}

	void Write(string command)
	{
		lock (process)
		{
			try
			{
				process.StandardInput.WriteLine(command);
				process.StandardInput.Flush();
			}
			catch (IOException)
			{
			}
			catch (InvalidOperationException)
			{
			}
		}
	}

	void Keep(string line)
	{
		if (line == null)
			return;
		lock (gate)
		{
			lines.Add(line);
		}
	}
}

/// <summary>
/// The game against the game server stand-in: a server on a free port, the settings address pointed at it and a
/// Facebook user of this player's own, frames followed by real time (the server answers in real time); all put back
/// when done.
/// </summary>
public abstract class ServerRun : IDisposable
{
	protected const string SettingsUrl = "GAME_SETTINGS_URL";

	protected readonly GameServer.Server server;

	protected readonly string settings;

	protected readonly string user;

	readonly string oldSettingsUrl = Environment.GetEnvironmentVariable(SettingsUrl);

	readonly string oldUser = Environment.GetEnvironmentVariable(Facebook.FB.UserIdSetting);

	protected ServerRun(string userPrefix)
	{
		user = userPrefix + Guid.NewGuid().ToString("N").Substring(0, 8);
		server = new GameServer.Server(GameRun.FreePort(), Path.Combine(Host.Program.RepositoryRoot(), "Game", "Resources"));
		server.Start();
		settings = server.Url + "/get-settings?time={0}&filename=release/{1}/{2}";
		Environment.SetEnvironmentVariable(SettingsUrl, settings);
		Environment.SetEnvironmentVariable(Facebook.FB.UserIdSetting, user);
		GameRun.Pause = 10;
	}

	/// <summary>
	/// The program's quit closes the socket client, whose threads would otherwise outlive the test.
	/// </summary>
	public virtual void Dispose()
	{
		UnityEngine.StandInPlayer.Quit();
		Environment.SetEnvironmentVariable(SettingsUrl, oldSettingsUrl);
		Environment.SetEnvironmentVariable(Facebook.FB.UserIdSetting, oldUser);
		GameRun.Pause = 0;
		server.Dispose();
	}
}

/// <summary>
/// A match between this test's game and a second client, ended when done.
/// </summary>
public abstract class TwoPlayers : ServerRun
{
	protected TwoPlayers(string userPrefix) : base(userPrefix)
	{
	}

	protected abstract SecondClient Other { get; }

	/// <summary>
	/// Whether the server stand-in has handled that event from that user.
	/// </summary>
	protected bool Handled(string eventName, string who)
	{
		return server.Sockets.Handled().Contains(eventName + " " + who);
	}

	public override void Dispose()
	{
		if (Other != null)
			Other.Dispose();
		base.Dispose();
	}
}
