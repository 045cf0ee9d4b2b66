/// <summary>
/// How many stars a daily condition needs from a game session.
/// </summary>
public enum StarEnum
{
	One,
	Two,
	Three,
	OneOrMore,
	TwoOrMore,
}
