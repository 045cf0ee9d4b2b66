/*
 * Achievement for gold earned over all time, re-checked whenever the manager reports a new
 * lifetime total.
 */
using UnityEngine;

public class AchievementEarningGold : AchievementTargetValue
{
	/// <summary>
	/// Capped at targetValue so progress never shows more than the goal; e.g. 250 earned with a
	/// target of 200 reads as 200.
	/// </summary>
	public override int CurrentValue => Mathf.Min(targetValue, AchievementsManager.GoldForAllTime);

	protected override void Start()
	{
		if (!SingletonMonoBehaviour<PlayersManager>.Instance.GetAchievementFlag(id))
		{
			AchievementsManager.OnGoldValueChanged += ValueChanged;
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
		AchievementsManager.OnGoldValueChanged -= ValueChanged;
	}
}
