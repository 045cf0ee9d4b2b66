using UnityEngine;

namespace Host
{
	/// <summary>
	/// Values the menu scene file holds for the jobs that follow a change of profile: the global map's clouds
	/// (one object for each locked episode group), which are shown again each time the current player changes.
	/// </summary>
	public static class ProfileScene
	{
		const int Clouds = 3;

		public static void Built(string scene)
		{
			if (scene != "MenuScene")
				return;
			foreach (CloudsPanelControl panel in Object.FindObjectsOfType<CloudsPanelControl>())
			{
				GameObject[] clouds = new GameObject[Clouds];
				for (int i = 0; i < Clouds; i++)
				{
					clouds[i] = new GameObject("cloud" + (i + 1));
					clouds[i].transform.parent = panel.transform;
				}
				SceneParts.Set(panel, "clouds", clouds);
			}
		}
	}
}
