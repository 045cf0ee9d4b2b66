/// <summary>
/// Animation control of a game person.
/// </summary>
public interface IAnimation
{
}
