/// <summary>
/// One outcome for Helper.ThrowDice, with its weight.
/// </summary>
public interface IChance
{
	float Value { get; }
}
