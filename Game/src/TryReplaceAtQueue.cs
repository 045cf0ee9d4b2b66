/// <summary>
/// Called by a daily quest that asks to be replaced; returns the id of the quest put in its place.
/// </summary>
public delegate string TryReplaceAtQueue(DailyQuest quest);
