/// <summary>
/// Kind of an adventure stage. Saved as an int in the "selectedStage" preference (default 0).
/// </summary>
public enum StageType
{
	Normal = 0,
	Bonus = 1,
}
