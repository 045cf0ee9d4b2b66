using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MpDebugTests : MultiplayerTests
{
	readonly ITestOutputHelper output;
	public MpDebugTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Debug()
	{
		DebugBoot();
		output.WriteLine("logged " + FacebookManager.IsLoggedIn + " " + RequestManager.IsLoggedIn + " avail " + SocketIONetworkConnection.IsServerAvaliable);
		GameObject mb = GameRun.Active("multiplayerBtn");
		output.WriteLine("mb " + (mb == null ? "null" : mb.transform.parent.name));
		GameRun.Click("multiplayerBtn");
		GameRun.Frames(10);
		foreach (GameObject go in StandInPlayer.AllObjects.Where(o => o.activeInHierarchy && (o.name == "battleBtn" || o.name.Contains("ultiplayer") || o.name.Contains("ooperative"))))
			output.WriteLine(go.name + " <- " + (go.transform.parent == null ? "" : go.transform.parent.name));
		foreach (var p in UnityEngine.Object.FindObjectsOfType<PanelControl>().Where(p => p.gameObject.activeInHierarchy))
			output.WriteLine("panel " + p.name + " " + p.GetType().Name + " " + p.State);
	}
}
