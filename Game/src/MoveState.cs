/// <summary>
/// Movement state of a MovementAgent.
/// </summary>
public enum MoveState
{
	None,
	Started,
	Paused,
	Stoped,
}
