/// <summary>
/// Type of a daily quest; the daily quests picked at once are of different types.
/// </summary>
public enum QuestType
{
	Other,
}
