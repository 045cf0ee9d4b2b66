/// <summary>
/// The player's league on the leaderboard.
/// </summary>
public enum LeagueType
{
	None,
}
