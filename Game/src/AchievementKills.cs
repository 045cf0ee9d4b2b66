/*
 * Achievement counting enemies killed over all time, capped at the target for display and checked
 * on every kill the manager reports.
 */
using UnityEngine;

public class AchievementKills : AchievementTargetValue
{
	public override int CurrentValue => Mathf.Min(targetValue, AchievementsManager.EnemiesKilled);

	protected override void Start()
	{
		if (!SingletonMonoBehaviour<PlayersManager>.Instance.GetAchievementFlag(id))
		{
			// Removing before adding keeps at most one subscription of this handler.
			AchievementsManager.OnEnemyWasKilled -= ValueChanged;
			AchievementsManager.OnEnemyWasKilled += ValueChanged;
		}
	}

	protected override void ValueChanged(int value)
	{
		if (RequestManager.IsLoggedIn && !SingletonMonoBehaviour<PlayersManager>.Instance.GetAchievementFlag(id) && value >= targetValue)
		{
			RequestToComfirmeAchievement();
		}
	}

	private void OnDestroy()
	{
		AchievementsManager.OnEnemyWasKilled -= ValueChanged;
	}
}
