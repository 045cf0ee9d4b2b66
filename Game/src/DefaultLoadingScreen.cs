/*
 * Default loading screen. PreInit picks a random tip id and a background texture, each unlike the
 * previous pick when more than one exists. PostInit then writes the localized tip and the texture.
 * SceneWasLoaded writes the tip again once the new scene has loaded, as long as any tip ids are
 * configured.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DefaultLoadingScreen : LoadingScreen
{
	[SerializeField]
	private UITexture screen;

	private static String lastTipId;
	private static UITextures loadScreenKey;
	[SerializeField]
	private UITextures[] screens;

	public override LoadingScreenType Type
	{
		get
		{
			return LoadingScreenType.Default;
		}
	}

	public override void PreInit()
	{
		SetNextTip();
		SetRandomScreen();
	}

	public override void PostInit()
	{
		tip.text = lastTipId.Localized();
		screen.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(loadScreenKey);
	}

	public override void SceneWasLoaded()
	{
		if(tipIds.Length > 0)
			tip.text = lastTipId.Localized();
	}

	private void SetNextTip()
	{
		if(tipIds.Length > 0)
		{
			List<String> allTipIds = new List<String>(tipIds);
			// As with screens, the last tip is removed first: for tipIds {a, b} with last pick a,
			// the new pick is always b.
			allTipIds.Remove(lastTipId);

			if(allTipIds.Count > 0)
				lastTipId = allTipIds[UnityEngine.Random.Range(0, allTipIds.Count)];
		}
	}

	private void SetRandomScreen()
	{
		if(screens.Length > 0)
		{
			List<UITextures> allScreens = new List<UITextures>(screens);
			allScreens.Remove(loadScreenKey);

			if(allScreens.Count > 0)
				loadScreenKey = allScreens[UnityEngine.Random.Range(0, allScreens.Count)];
		}
	}
}
