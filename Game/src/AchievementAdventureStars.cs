/// <summary>
/// Achievement whose progress is the adventure star total; it listens for finished adventures only
/// while its flag is unset, and asks the manager for confirmation once the reported stars reach the
/// target.
/// </summary>
public class AchievementAdventureStars : AchievementTargetValue
{
	public override int CurrentValue => AdventureModeManager.AdventureGameStars;

	protected override void Start()
	{
		if (!SingletonMonoBehaviour<PlayersManager>.Instance.GetAchievementFlag(id))
		{
			AchievementsManager.OnAdventureModWasFinished += ValueChanged;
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
		AchievementsManager.OnAdventureModWasFinished -= ValueChanged;
	}
}
