/*
 * Multiplayer loading screen showing a random tip plus the name, hero avatar, hero level, wins and
 * rank of the local player and the opponent. Local values come from PlayersManager and the
 * selected hero; opponent values come from RequestManager.MultiplayerSettings. Player info is
 * written in both PreInit and PostInit, so values that change between the two calls are shown.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MultiplayerLoadingScreen : LoadingScreen
{
	/// <summary>
	/// Serializable so each label and texture can be assigned in the inspector for both players.
	/// </summary>
	[Serializable]
	public class PlayerView
	{
		public UILabel name;
		public UITexture heroAvatar;
		public UILabel heroLevel;
		public UILabel gameWinned;
		public UILabel rank;
	}

	/// <summary>
	/// Static and separate from the default screen's field, so tip repetition is avoided only
	/// within this screen type.
	/// </summary>
	private static String lastTipId;
	[SerializeField]
	private PlayerView my;

	[SerializeField]
	private PlayerView opponent;

	public override LoadingScreenType Type
	{
		get
		{
			return LoadingScreenType.Multiplayer;
		}
	}

	public override void PreInit()
	{
		this.SetNextTip();
		UpdateInfoOpponents();
	}

	public override void PostInit()
	{
		tip.text = lastTipId.Localized();
		UpdateInfoOpponents();
	}

	public override void SceneWasLoaded()
	{
		if(tipIds.Length > 0)
			tip.text = lastTipId.Localized();
	}

	private void UpdateInfoOpponents()
	{
		my.name.text = PlayersManager.UserName;
		my.heroLevel.text = PlayersManager.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType).ToString();
		my.heroAvatar.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetHeroIcon(SelectHeroManager.SelectedHeroType);
		my.gameWinned.text = PlayersManager.Instance.MultiplayerModeGamesWinned.ToString();
		my.rank.text = PlayersManager.MultiplayerRank.ToString();

		opponent.name.text = RequestManager.MultiplayerSettings.OpponentName;
		opponent.heroLevel.text = RequestManager.MultiplayerSettings.OpponentHeroLevel.ToString();
		opponent.heroAvatar.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetHeroIcon(RequestManager.MultiplayerSettings.OpponentHeroType);
		opponent.gameWinned.text = RequestManager.MultiplayerSettings.OpponentWinnedGameCount.ToString();
		opponent.rank.text = RequestManager.MultiplayerSettings.OpponentRank.ToString();
	}

	private void SetNextTip()
	{
		if(tipIds.Length > 0)
		{
			List<String> allTipIds = new List<String>(tipIds);
			allTipIds.Remove(lastTipId);

			if(allTipIds.Count > 0)
				lastTipId = allTipIds[UnityEngine.Random.Range(0, allTipIds.Count)];
		}
	}
}
