using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MpDebugTests : IDisposable
{
	readonly ITestOutputHelper output;
	readonly GameServer.Server server;
	public MpDebugTests(ITestOutputHelper output)
	{
		this.output = output;
		var probe = new TcpListener(IPAddress.Loopback, 0); probe.Start(); int port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
		server = new GameServer.Server(port, Path.Combine(Host.Program.RepositoryRoot(), "003_ReadWriteCsv", "Resources"));
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SETTINGS_URL", server.Url + "/get-settings?time={0}&filename=release/{1}/{2}");
	}
	public void Dispose() { StandInPlayer.Quit(); server.Dispose(); }
	static bool Until(Func<bool> c) { for (int i = 0; i < 2000; i++) { if (c()) return true; GameRun.Frames(1); System.Threading.Thread.Sleep(5);} return c(); }

	[Fact]
	public void Debug()
	{
		GameRun.Start();
		Assert.True(Until(() => StandInPlayer.SceneName == "MenuScene" && MenuManager.DoesInstanceExist()));
		Assert.True(Until(() => RequestManager.CanDoRequest && FacebookManager.IsInitialized));
		output.WriteLine("logged " + FacebookManager.IsLoggedIn + " " + RequestManager.IsLoggedIn + " avail " + SocketIONetworkConnection.IsServerAvaliable);
		output.WriteLine("locked " + typeof(UIMenuManager).GetField("lockedButtons", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(UIMenuManager.Instance));
		foreach (var p in UnityEngine.Object.FindObjectsOfType<PanelControl>(true)) { var f = typeof(PanelControl).GetField("OnStateChanged", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance); var d = (Delegate)f.GetValue(p); if (d != null) foreach (var m in d.GetInvocationList()) output.WriteLine("sub " + p.name + " " + p.GetType().Name + " " + p.State + " " + m.Method.Name + " active " + p.gameObject.activeInHierarchy); }
		var ev = typeof(MenuManager).GetField("NeedShowNeedLoginFB", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static).GetValue(null);
		output.WriteLine("ev " + (ev == null ? "null" : ((Delegate)ev).GetInvocationList().Length.ToString()));
		output.WriteLine("click " + GameRun.Click("multiplayerBtn"));
		GameRun.Frames(10);
		foreach (var p in UnityEngine.Object.FindObjectsOfType<PanelControl>().Where(p => p.gameObject.activeInHierarchy))
			output.WriteLine("panel " + p.name + " " + p.GetType().Name + " " + p.State + " " + p.transform.parent?.name);
	}
}
