using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	[Fact]
	public void Dump()
	{
		GameRun.Start();
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene" && MenuManager.DoesInstanceExist()));
		GameRun.Frames(5);
		GameRun.Frames(5);
		GameRun.Click("storeBtn");
		GameRun.Frames(10);
		File.WriteAllLines("/tmp/h-shop/dump.txt", StandInPlayer.AllObjects.Select(o => (o.activeInHierarchy ? "+ " : "- ") + Path(o.transform) + " [" + string.Join(",", o.GetComponents<Component>().Select(c => c.GetType().Name)) + "]"));
	}
}
