/// <summary>
/// Attacking part of a game person.
/// </summary>
public interface IAttack
{
}
