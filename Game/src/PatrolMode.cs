/// <summary>
/// How WaypointsPatrol goes through a route. AI data stores it as an int ("mode").
/// </summary>
public enum PatrolMode
{
	Loop,
	Once,
	PinPong,
	Random,
}
