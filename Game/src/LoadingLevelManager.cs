/*
 * Drives scene changes through an intermediate Loading scene. LoadLevel records the target,
 * prepares and shows the chosen loading screen, and loads the Loading scene. In that scene Awake
 * shows the screen again and loads the target, while Update feeds the async progress to the bar.
 * State is static so it survives each scene load. loadingProcess blocks a second LoadLevel until a
 * listed destination scene clears it in Awake.
 */
using System;
using UnityEngine;

public class LoadingLevelManager : SingletonMonoBehaviour<LoadingLevelManager>
{
	private static Boolean loadingProcess = false;
	private static Scenes lastScene = Scenes.Menu;
	private static Scenes targetScene = Scenes.None;
	private static LoadingScreenType currentScreenType;

	public static Scenes LastScene
	{
		get
		{
			return lastScene;
		}
	}

	public new static Scenes CurrentScene
	{
		get
		{
			return LevelLoader.GetSceneByName(String.Empty);
		}
	}

	[SerializeField]
	private LoadingScreen[] loadingScreens;

	protected override void Awake()
	{
		base.Awake();

		// Demostration clears the flag and returns before any screen is touched.
		if(LoadingLevelManager.CurrentScene == Scenes.Demostration)
		{
			loadingProcess = false;
			return;
		}

		this.CurrentLoadingScreen.SetProgress(LoadingLevelManager.CurrentScene == Scenes.Loading ? 0f : 1f);
		
		foreach(LoadingScreen loadingScreen in loadingScreens)
			loadingScreen.Hide();

		switch(LoadingLevelManager.CurrentScene)
		{
			case Scenes.Menu:
			case Scenes.AdventureLevel1_summer:
			case Scenes.AdventureLevel2_summer:
			case Scenes.AdventureLevel3_summer:
			case Scenes.AdventureLevel4_summer:
			case Scenes.AdventureLevel5_summer:
			case Scenes.AdventureLevel6_summer:
			case Scenes.AdventureLevel7_summer:
			case Scenes.AdventureLevel8_summer:
			case Scenes.AdventureLevel9_summer:
			case Scenes.AdventureLevel10_summer:
			case Scenes.AdventureLevel11_summer:
			case Scenes.AdventureLevel1_winter:
			case Scenes.AdventureLevel2_winter:
			case Scenes.AdventureLevel3_winter:
			case Scenes.AdventureLevel4_winter:
			case Scenes.AdventureLevel5_winter:
			case Scenes.AdventureLevel6_winter:
			case Scenes.AdventureLevel7_winter:
			case Scenes.AdventureLevel8_winter:
			case Scenes.AdventureLevel9_winter:
			case Scenes.AdventureLevel10_winter:
			case Scenes.AdventureLevel11_winter:
			case Scenes.Multiplayer:
			case Scenes.Cooperative:
			case Scenes.Test:
				loadingProcess = false;
				GC.Collect();
				break;
			case Scenes.Loading:
				this.CurrentLoadingScreen.Show();
				// targetScene was stored by the LoadLevel call that led here, so this second hop
				// goes to the real destination.
				this.RunLoadingLevel(targetScene);
				break;
		}
	}

	/// <summary>
	/// The first screen whose Type matches the requested type, or null when none does.
	/// </summary>
	private LoadingScreen CurrentLoadingScreen
	{
		get
		{
			foreach(LoadingScreen loadingScreen in loadingScreens)
				if(loadingScreen.Type == currentScreenType)
					return loadingScreen;

			return null;
		}
	}

	private void RunLoadingLevel(Scenes scene)
	{
		// Only the hop into the Loading scene resets the bar; the hop to the target keeps the
		// bar's current value.
		if(scene == Scenes.Loading)
			this.CurrentLoadingScreen.SetProgress(0f);

		this.CurrentLoadingScreen.PostInit();
		GameObject loader = new GameObject("LevelLoader( " + scene + " )");
		loader.AddComponent<LevelLoader>().LoadLevel(scene);
	}

	// Update is called once per frame
	private void Update()
	{
		if(LevelLoader.asyncLoading != null && LoadingLevelManager.CurrentScene == Scenes.Loading)
			this.CurrentLoadingScreen.SetProgress(LevelLoader.asyncLoading.progress);
	}

	private void OnLevelWasLoaded(Int32 level)
	{
		this.CurrentLoadingScreen.SceneWasLoaded();
	}

	public Boolean LoadLevel(Scenes scene, LoadingScreenType useLoadingScreen = LoadingScreenType.Default)
	{
		if(loadingProcess)
			return false;

		loadingProcess = true;
		currentScreenType = useLoadingScreen;

		// Loading itself is never stored as a target, so LoadLevel(Loading) reuses the previous
		// targetScene and lastScene.
		if(scene != Scenes.Loading)
		{
			lastScene = LoadingLevelManager.CurrentScene;
			targetScene = scene;
		}

		// PreInit picks the screen's content first; then every screen is hidden and only the
		// chosen one is shown.
		this.CurrentLoadingScreen.PreInit();

		foreach(LoadingScreen loadingScreen in loadingScreens)
			loadingScreen.Hide();

		this.CurrentLoadingScreen.Show();
		RunLoadingLevel(Scenes.Loading);

		return true;
	}
}
