/*
 * Fires a list of meteors one after another at a fixed interval, then returns the whole object to
 * ObjectPoolController. The return is timed from the sum of all meteor durations plus one interval
 * per meteor.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeteorRainGamePlayEffect : CachedMonoBehaviour
{
	[SerializeField]
	private List<MeteorGamePlayEffect> meteors;

	private bool isStart;

	[SerializeField]
	private float interval = 0.2f;

	private float currentTime;

	private int index;

	private void Start()
	{
		currentTime = 0f;
		index = 0;
	}

	public void ActivateEffect()
	{
		isStart = true;
		float lifetime = 0f;
		foreach (MeteorGamePlayEffect meteor in meteors)
		{
			lifetime += meteor.Duration;
		}
		// Three meteors of duration 1 with interval 0.2 give 3 + 0.6 = 3.6 seconds before
		// DestroySelf.
		lifetime += (float)meteors.Count * interval;
		Invoke("DestroySelf", lifetime);
	}

	private void Update()
	{
		if (!isStart)
		{
			return;
		}
		// A meteor fires once the accumulated time passes the interval. Subtracting the interval
		// instead of zeroing keeps the leftover time, so the spacing holds even when frame times
		// vary.
		if (currentTime > interval)
		{
			meteors[index].ActivateMeteor();
			currentTime -= interval;
			index++;
			if (index >= meteors.Count)
			{
				isStart = false;
			}
		}
		currentTime += Time.deltaTime;
	}

	private void DestroySelf()
	{
		ObjectPoolController.Destroy(base.gameObject);
	}
}
