/// <summary>
/// Something that levels up (an ability or an ability parameter).
/// </summary>
public interface ILevel
{
	int Level { get; }

	int MaxLevel { get; }

	bool IsAvailableToLevelUp { get; }

	void LevelUp();
}
