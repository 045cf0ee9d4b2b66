/*
 * Singleton that attaches Timer components on request, tracks them, forwards game pause and resume
 * to every timer through static events, and cycles Time.timeScale through a fixed list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : SingletonMonoBehaviour<TimerManager>
{
	private const int DEFAULT_TIME_SCALE_INDEX = 0;

	private static float[] arrayTimeScales = new float[4]
	{
		1f,
		1.5f,
		2f,
		2.5f
	};

	/// <summary>
	/// Static, so the chosen speed index survives a manager being replaced; Start resets it.
	/// </summary>
	private static int timeScaleIndex = 0;

	private List<Timer> workedTimers = new List<Timer>();

	private static event System.Action OnPause;

	private static event System.Action OnResume;

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		ResetTimeSpeed();
		GameManager.OnPauseGame += PauseAll;
		GameManager.OnResumeGame += ResumeAll;
	}

	private void PauseAll()
	{
		if (TimerManager.OnPause != null)
		{
			TimerManager.OnPause();
		}
	}

	private void ResumeAll()
	{
		if (TimerManager.OnResume != null)
		{
			TimerManager.OnResume();
		}
	}

	private Timer CreateTimer(GameObject go)
	{
		Timer timer = go.AddComponent<Timer>();
		// Puts the new component into a known state: stopped, zeroed, unpaused, timeout disabled,
		// no listeners.
		timer.StopTimer();
		timer.ResetTimer();
		timer.ResetTickListeners();
		timer.OnDestroyTimer = RemoveFromList;
		TimerManager.OnPause += timer.Pause;
		TimerManager.OnResume += timer.Resume;
		return timer;
	}

	private void RemoveFromList(Timer timer)
	{
		workedTimers.Remove(timer);
		TimerManager.OnPause -= timer.Pause;
		TimerManager.OnResume -= timer.Resume;
	}

	public Timer GetTimer(GameObject go, bool ignoreTimeScale = false)
	{
		Timer timer = CreateTimer(go);
		// Real time is not scaled by Time.timeScale, so such a timer ignores NextTimeSpeed.
		timer.useRealTime = ignoreTimeScale;
		workedTimers.Add(timer);
		return timer;
	}

	public void NextTimeSpeed()
	{
		timeScaleIndex++;
		// Wraps after the last entry; e.g. index 3 steps to 4, equal to the length, and returns to
		// 0 at speed 1.
		if (timeScaleIndex == arrayTimeScales.Length)
		{
			timeScaleIndex = 0;
		}
		Time.timeScale = arrayTimeScales[timeScaleIndex];
	}

	public void ResetTimeSpeed()
	{
		timeScaleIndex = 0;
		Time.timeScale = arrayTimeScales[timeScaleIndex];
	}

	public int TimeState()
	{
		return timeScaleIndex;
	}

	protected override void OnDestroy()
	{
		GameManager.OnPauseGame -= PauseAll;
		GameManager.OnResumeGame -= ResumeAll;
		// Releases one pause level on every timer before the pause events are cleared.
		ResumeAll();
		foreach (Timer workedTimer in workedTimers)
		{
			// Destroy is deferred, so each timer's OnDestroyTimer runs after this loop and the
			// list is not changed during it.
			Object.Destroy(workedTimer);
		}
		workedTimers.Clear();
		TimerManager.OnPause = null;
		TimerManager.OnResume = null;
		base.OnDestroy();
	}
}
