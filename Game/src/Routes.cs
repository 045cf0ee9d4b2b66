/// <summary>
/// Route an enemy set follows.
/// </summary>
public enum Routes
{
	First,
}
