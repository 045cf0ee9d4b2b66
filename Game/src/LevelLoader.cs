/*
 * Switches scenes through a loader object that survives the scene change. LoadLevel starts a
 * coroutine that first lets OnNeedPrepareToRelease subscribers react and waits. It then tears down
 * static caches and the Apex pathfinding services, loads the target scene asynchronously, unloads
 * unused assets and destroys the loader. GetNameScene and GetSceneByName map between the Scenes
 * enum and scene names. asyncLoading exposes the running load to other code, except when the
 * Loading scene itself is being loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Apex.LoadBalancing;
using UnityDebugging;
using UnityEngine;
using Apex.WorldGeometry;
using Apex.Services;

public class LevelLoader : MonoBehaviour
{
	/// <summary>
	/// Non-null only while a load of any scene other than Loading is running; it is reset to null
	/// after unused assets are unloaded.
	/// </summary>
	public static AsyncOperation asyncLoading;

	/// <summary>
	/// Raised once per load before memory is released; when it has subscribers, the loader waits an
	/// extra second.
	/// </summary>
	public static event Action OnNeedPrepareToRelease;

	public void LoadLevel(Scenes targetScene)
	{
		// Keeps this object, and with it the coroutine, alive when the old scene is unloaded. A
		// LevelLoader serves one load only, because it destroys itself at the end.
		DontDestroyOnLoad(this.gameObject);
		this.StartCoroutine(this.StartLoading(targetScene));
	}
	
	/// <summary>
	/// Disposes localization, AI assets, object pools, hero statics, the Apex height map, grid,
	/// load balancer and game services, then forces a garbage collection. All of this runs before
	/// the new scene starts loading.
	/// </summary>
	private void ReleaseMemory()
	{
		AIAsset.Release();
		LocalizationManager.DisposeStatic();
		ObjectPoolController.ClearAllPools();
		AltarHero.DisposeStatic();
		
		HeightMapManager.instance.Dispose();
		GridManager.instance.Dispose();
		LoadBalancer.Dispose();
		
		GameServices.Dispose();
		
		GC.Collect();
	}

	private IEnumerator StartLoading(Scenes targetScene)
	{
		if (OnNeedPrepareToRelease != null)
		{
			OnNeedPrepareToRelease();
			// Gives subscribers a second to finish before anything is disposed.
			yield return new WaitForSeconds(1f);
		}
		
		yield return new WaitForSeconds(0.3f);
		// Waits for the end of the frame so the current frame completes before teardown begins.
		yield return new WaitForEndOfFrame();
		
		this.ReleaseMemory();
		
		yield return new WaitForEndOfFrame();
		Debugging.DebugLog(new[] { "LevelLoader", string.Format("StartLoading( {0} )", targetScene), "Release memory" });

		if (targetScene != Scenes.Loading)
		{
			// Stored statically so other code can read the progress. The Loading-scene branch
			// below yields its operation without storing it.
			asyncLoading = Application.LoadLevelAsync(this.GetNameScene(targetScene));
			yield return asyncLoading;
		}
		else
		{
			yield return Application.LoadLevelAsync(this.GetNameScene(targetScene));
		}
		
		// Frees assets that the old scene left unreferenced, once the new scene is in place.
		yield return Resources.UnloadUnusedAssets();
		yield return new WaitForEndOfFrame();
		asyncLoading = null;
		Destroy(this.gameObject);
		Debugging.DebugLog(new[] { "LevelLoader", string.Format("StartLoading( {0} )", targetScene), "Level loaded" });
	}
	
	/// <summary>
	/// Any enum value not listed, including Demostration, falls back to "MenuScene".
	/// </summary>
	private string GetNameScene(Scenes scene)
	{
		switch (scene)
		{
			case Scenes.Loading:
				return "LoadScene";
				
			case Scenes.Menu:
				return "MenuScene";
				
			case Scenes.AdventureLevel1_summer:
				return "Level_001";
				
			case Scenes.AdventureLevel3_summer:
				return "Level_003";
				
			case Scenes.AdventureLevel4_summer:
				return "Level_004";
				
			case Scenes.AdventureLevel6_summer:
				return "Level_006";
				
			case Scenes.AdventureLevel7_summer:
				return "Level_007";
				
			case Scenes.AdventureLevel8_summer:
				return "Level_008";
				
			case Scenes.AdventureLevel9_summer:
				return "Level_009";
				
			case Scenes.AdventureLevel10_summer:
				return "Level_010";
				
			case Scenes.AdventureLevel11_summer:
				return "Level_011";
				
				
			case Scenes.AdventureLevel1_winter:
				return "Level_001_winter";
				
			case Scenes.AdventureLevel3_winter:
				return "Level_003_winter";
				
			case Scenes.AdventureLevel4_winter:
				return "Level_004_winter";
				
			case Scenes.AdventureLevel6_winter:
				return "Level_006_winter";
				
			case Scenes.AdventureLevel7_winter:
				return "Level_007_winter";
				
			case Scenes.AdventureLevel8_winter:
				return "Level_008_winter";
				
			case Scenes.AdventureLevel9_winter:
				return "Level_009_winter";
				
			case Scenes.AdventureLevel10_winter:
				return "Level_010_winter";
				
			case Scenes.AdventureLevel11_winter:
				return "Level_011_winter";
				
			case Scenes.Test:
				return "Level_test";

			case Scenes.Multiplayer:
				return "MultiplayerScene";
				
			case Scenes.Cooperative:
				return "CooperativeScene";

			default:
				return "MenuScene";
		}
	}
	
	/// <summary>
	/// With no argument, it uses the name of the currently loaded scene. Unknown names map to Menu,
	/// so "Level_002" returns Scenes.Menu. Unlike GetNameScene, this method also recognizes
	/// "DemonstrationScene".
	/// </summary>
	public static Scenes GetSceneByName(string sceneName = "")
	{
		if (string.IsNullOrEmpty(sceneName))
		{
			sceneName = Application.loadedLevelName;
		}
		
		Scenes scene;

		switch (sceneName)
		{
			case "LoadScene":
				scene = Scenes.Loading;
				break;
				
			case "MenuScene":
				scene = Scenes.Menu;
				break;
				
			case "Level_001":
				scene = Scenes.AdventureLevel1_summer;
				break;
			
			case "Level_003":
				scene = Scenes.AdventureLevel3_summer;
				break;
			
			case "Level_004":
				scene = Scenes.AdventureLevel4_summer;
				break;
				
			case "Level_006":
				scene = Scenes.AdventureLevel6_summer;
				break;
				
			case "Level_007":
				scene = Scenes.AdventureLevel7_summer;
				break;
				
			case "Level_008":
				scene = Scenes.AdventureLevel8_summer;
				break;
				
			case "Level_009":
				scene = Scenes.AdventureLevel9_summer;
				break;
				
			case "Level_010":
				scene = Scenes.AdventureLevel10_summer;
				break;
				
			case "Level_011":
				scene = Scenes.AdventureLevel11_summer;
				break;
				
				
			case "Level_001_winter":
				scene = Scenes.AdventureLevel1_winter;
				break;
			
			case "Level_003_winter":
				scene = Scenes.AdventureLevel3_winter;
				break;
			
			case "Level_004_winter":
				scene = Scenes.AdventureLevel4_winter;
				break;
				
			case "Level_006_winter":
				scene = Scenes.AdventureLevel6_winter;
				break;
				
			case "Level_007_winter":
				scene = Scenes.AdventureLevel7_winter;
				break;
				
			case "Level_008_winter":
				scene = Scenes.AdventureLevel8_winter;
				break;
				
			case "Level_009_winter":
				scene = Scenes.AdventureLevel9_winter;
				break;
				
			case "Level_010_winter":
				scene = Scenes.AdventureLevel10_winter;
				break;
				
			case "Level_011_winter":
				scene = Scenes.AdventureLevel11_winter;
				break;
				
				
			case "Level_test":
				scene = Scenes.Test;
				break;
				
			case "MultiplayerScene":
				scene = Scenes.Multiplayer;
				break;
			
			case "CooperativeScene":
				scene = Scenes.Cooperative;
				break;
				
			case "DemonstrationScene":
				scene = Scenes.Demostration;
				break;
				
			default:
				scene = Scenes.Menu;
				break;
		}
		
		return scene;
	}
}
