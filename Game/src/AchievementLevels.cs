/// <summary>
/// Achievement for reaching a player level; progress reads the current level uncapped, and each
/// level change the manager reports is compared with the target while the achievement is still
/// unearned.
/// </summary>
public class AchievementLevels : AchievementTargetValue
{
	public override int CurrentValue => PlayersManager.UserLevel;

	protected override void Start()
	{
		if (!SingletonMonoBehaviour<PlayersManager>.Instance.GetAchievementFlag(id))
		{
			AchievementsManager.OnLevelUpPlayer += ValueChanged;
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
		AchievementsManager.OnLevelUpPlayer -= ValueChanged;
	}
}
