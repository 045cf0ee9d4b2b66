namespace UnityDebugging
{
	/// <summary>
	/// Level tag that may lead the parts given to Debugging.DebugLog; it is printed as "[Debug]".
	/// </summary>
	public enum LogEnum
	{
		Debug
	}
}
