/// <summary>
/// Moving part of a game person.
/// </summary>
public interface IMovement
{
}
