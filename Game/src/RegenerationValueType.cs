/// <summary>
/// What a regeneration place restores.
/// </summary>
public enum RegenerationValueType
{
	Health,
	Mana,
}
