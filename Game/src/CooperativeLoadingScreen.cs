/*
 * Chooses a background texture for the cooperative loading screen in PreInit and shows it through
 * AtlasesManager in PostInit. The pick lives in a static field shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CooperativeLoadingScreen : LoadingScreen
{
	[SerializeField]
	private UITexture screen;

	private static string lastTipId;
	private static UITextures loadScreenKey;
	[SerializeField]
	private UITextures[] screens;

	public override LoadingScreenType Type
	{
		get
		{
			return LoadingScreenType.Cooperative;
		}
	}

	public override void PreInit()
	{
		SetRandomScreen();
	}

	public override void PostInit()
	{
		screen.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(loadScreenKey);
	}

	public override void SceneWasLoaded() { }

	private void SetNextTip()
	{
	}

	private void SetRandomScreen()
	{
		if(screens.Length > 0)
		{
			List<UITextures> allScreens = new List<UITextures>(screens);
			// Removing the previous key avoids showing it twice in a row. With one screen the list
			// empties and the key stays as it was.
			allScreens.Remove(loadScreenKey);

			if(allScreens.Count > 0)
				loadScreenKey = allScreens[UnityEngine.Random.Range(0, allScreens.Count)];
		}
	}
}
