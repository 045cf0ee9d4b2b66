/*
 * Achievement for opponents defeated over all time, checked whenever the manager reports a new
 * count while the achievement is unearned.
 */
using UnityEngine;

public class AchievementWinOpponents : AchievementTargetValue
{
	public override int CurrentValue => Mathf.Min(targetValue, AchievementsManager.AmountDefeatedOpponents);

	protected override void Start()
	{
		if (!SingletonMonoBehaviour<PlayersManager>.Instance.GetAchievementFlag(id))
		{
			AchievementsManager.OnOpponentWasDefeated += ValueChanged;
		}
	}

	protected override void ValueChanged(int value)
	{
		// Login is required; a qualifying value seen while logged out sends nothing until a later
		// event arrives.
		if (RequestManager.IsLoggedIn && !SingletonMonoBehaviour<PlayersManager>.Instance.GetAchievementFlag(id) && value >= targetValue)
		{
			RequestToComfirmeAchievement();
		}
	}

	private void OnDestroy()
	{
		AchievementsManager.OnOpponentWasDefeated -= ValueChanged;
	}
}
