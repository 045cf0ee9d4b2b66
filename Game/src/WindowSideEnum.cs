/// <summary>
/// Side of the talent tree window a cursor belongs to. No side is named by the code yet.
/// </summary>
public enum WindowSideEnum
{
}
