/*
 * Holds the game mode in a scene singleton behind a static property and raises
 * OnCurrentGameModeChange only when the value actually changes.
 */
using UnityEngine;
using System;
using UnityDebugging;

public class GameModeManager : SingletonMonoBehaviour<GameModeManager>
{
	[SerializeField]
	private GameModeEnum currentMode = GameModeEnum.Multiplayer;

	public static GameModeEnum CurrentMode
	{
		get
		{
			return SingletonMonoBehaviour<GameModeManager>.Instance.currentMode;
		}
		set
		{
			if (SingletonMonoBehaviour<GameModeManager>.Instance.currentMode != value)
			{
				SingletonMonoBehaviour<GameModeManager>.Instance.currentMode = value;
				if (OnCurrentGameModeChange != null)
				{
					OnCurrentGameModeChange();
				}
			}
		}
	}

	public static event Action OnCurrentGameModeChange;

	protected override void OnDestroy()
	{
		// The static event would outlive this instance, so its subscribers are dropped here.
		OnCurrentGameModeChange = null;

		base.OnDestroy();
	}
}
