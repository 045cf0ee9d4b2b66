/// <summary>
/// Called by a daily quest that is done, so the manager takes it out of the current quests.
/// </summary>
public delegate void NeedRemoveFromQueue(DailyQuest quest);
