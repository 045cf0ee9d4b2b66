/*
 * In Awake, instantiates the audio, memory and time-statistics managers from their prefabs when no
 * instance exists yet, then hides the status and navigation bars through ApplicationChrome.
 */
using UnityEngine;

public class Startup : MonoBehaviour 
{
	[SerializeField]
	private GameObject memoryManagerPrefab = null;

	[SerializeField]
	private GameObject audioManagerPrefab = null;

	[SerializeField]
	private GameObject globalTimeStatistic = null;

	void Awake()
	{
		if (!AudioManager.DoesInstanceExist())
		{
			Instantiate(audioManagerPrefab);
		}

		if (!MemoryManager.DoesInstanceExist())
		{
			GameObject temp = Instantiate(memoryManagerPrefab) as GameObject;
			// Takes the prefab's name, which drops Unity's "(Clone)" suffix.
			temp.name = memoryManagerPrefab.name;
		}

		if (!GlobalTimeStatisticManager.DoesInstanceExist())
		{
			Instantiate(globalTimeStatistic);
		}

		if (ApplicationChrome.statusBarState != ApplicationChrome.States.Hidden)
		{
			ApplicationChrome.statusBarState = ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;
		}
	}
}
