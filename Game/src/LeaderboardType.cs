/// <summary>
/// Tab of the leaderboard.
/// </summary>
public enum LeaderboardType
{
	League,
	Local,
	Friends,
}
