/// <summary>
/// State and result of a behaviour-tree node. A node that has not run yet is in the zero state,
/// which callers name None, Initial or Inactive.
/// </summary>
public enum NodeActionResult
{
	None = 0,

	/// <summary>
	/// A fresh or reset node (Root starts its main node from here).
	/// </summary>
	Initial = None,

	/// <summary>
	/// A node that is not running and has not finished (WaypointsPatrol's move child).
	/// </summary>
	Inactive = None,

	Running = 1,
	Success = 2,
	Failure = 3,
}
