// Stand-in for NGUI (RealTime): time not scaled by Time.timeScale, read from the engine stand-in's clock.
using UnityEngine;

public class RealTime
{
	public static float time
	{
		get { return Time.realtimeSinceStartup; }
	}

	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
