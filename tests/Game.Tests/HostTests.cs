/*
 * Boots the game to the menu through GameRun and checks what boot and the loading manager leave
 * behind: the managers present, the first-run login panel, and the scenes passed on the way to a
 * test level, with which earlier objects outlive that load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void BootReachesTheMenuWithItsManagersAndTheFirstLoginPanel()
	{
		GameRun.StartInMenu();
		GameRun.Frames(5);

		Assert.True(PlayersManager.DoesInstanceExist());
		Assert.True(AudioManager.DoesInstanceExist());
		Assert.True(FirstStartManager.isFirstRun);
		Assert.NotNull(GameRun.Active("FirstLoginFBControl"));
	}

	[Fact]
	public void LoadingLevelManagerPassesTheLoadingSceneAndKeepsOnlyLastingObjects()
	{
		GameRun.StartInMenu();
		GameRun.Frames(2);
		MenuManager menu = MenuManager.Instance;
		AudioManager audio = AudioManager.Instance;

		var scenes = new List<string>();
		Assert.True(LoadingLevelManager.Instance.LoadLevel(Scenes.Test, LoadingScreenType.Default));
		Assert.True(GameRun.Until(() =>
		{
			// Adds a name only when it differs from the last one recorded, so the list holds the
			// sequence of distinct scenes, not one entry per frame.
			if (scenes.Count == 0 || scenes[scenes.Count - 1] != StandInPlayer.SceneName)
				scenes.Add(StandInPlayer.SceneName);
			return StandInPlayer.SceneName == "Level_test";
		}));
		GameRun.Frames(2);

		Assert.Equal(new[] { "MenuScene", "LoadScene", "Level_test" }, scenes);
		// The MenuManager reference is still held, so this passes only because UnityEngine.Object
		// equality makes a destroyed object compare equal to null.
		Assert.True(menu == null);
		Assert.True(audio != null && audio == AudioManager.Instance);
		Assert.True(GameManager.DoesInstanceExist());
	}
}
