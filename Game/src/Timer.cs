/*
 * Per-object clock driven by Update: each working frame it adds scaled or real elapsed time, rolls
 * it into seconds, minutes and hours with a tick event for each, and advances an optional
 * repeating timeout that reports progress and remaining time. Pause and Resume nest, and
 * OnDestroyTimer tells the owner when the component goes away.
 */
using UnityEngine;

public class Timer : CachedMonoBehaviour
{
	public bool useRealTime;

	private float lastRealTime;

	/// <summary>
	/// Real time already elapsed but not yet handed out as delta, below one 1e-5 s step.
	/// </summary>
	private float realTimeErrorAccumulator;

	private float timeOutDelay;

	private float timeOutAccumulator;

	private float accumulator;

	private int secondAccumulator;

	private int minuteAccumulator;

	private int hourAccumulator;

	/// <summary>
	/// A counter, not a flag: two Pause calls need two Resume calls, and Resume never drops it
	/// below 0.
	/// </summary>
	private int isPaused;

	private bool isStarted;

	public System.Action<Timer> OnDestroyTimer;

	public event System.Action OnSecondTick;

	public event System.Action OnMinuteTick;

	public event System.Action OnHourTick;

	public event System.Action<Timer> OnTimeOutTick;

	public event System.Action<float> OnTimeOutTickProgress;

	public event System.Action<float> OnTimeOutTickRemainingTime;

	public bool IsStarted => isStarted;

	public bool IsPaused => isPaused > 0;

	public bool IsWork => IsStarted && !IsPaused;

	public float TimeOutAccumulator => timeOutAccumulator;

	public void SetTimeOut(float timeOut)
	{
		if (timeOut > 0f)
		{
			timeOutDelay = timeOut;
			timeOutAccumulator = 0f;
		}
	}

	public void SetTimeOut(float timeOut, float initialAccumulator)
	{
		// Both values must be positive; an initial accumulator of 0 leaves the timer unchanged, so
		// use the one-argument overload for that.
		if (timeOut > 0f && initialAccumulator > 0f)
		{
			timeOutDelay = timeOut;
			timeOutAccumulator = initialAccumulator;
		}
	}

	public void AddTimeOut(float deltaTimeOut)
	{
		if (isStarted)
		{
			timeOutDelay += Mathf.Max(0f, deltaTimeOut);
		}
	}

	public void StartTimer(float timeOut)
	{
		SetTimeOut(timeOut);
		StartTimer();
	}

	public void StartTimer()
	{
		lastRealTime = Time.realtimeSinceStartup;
		realTimeErrorAccumulator = 0f;
		isStarted = true;
	}

	public void StopTimer()
	{
		isStarted = false;
	}

	public void ResetTimer()
	{
		ResetTimeOut();
		accumulator = 0f;
		secondAccumulator = 0;
		minuteAccumulator = 0;
		hourAccumulator = 0;
		isPaused = 0;
	}

	public void ResetTimeOut()
	{
		timeOutDelay = -1f;
		timeOutAccumulator = 0f;
	}

	public void ResetTickListeners()
	{
		this.OnSecondTick = null;
		this.OnMinuteTick = null;
		this.OnHourTick = null;
		this.OnTimeOutTick = null;
		this.OnTimeOutTickProgress = null;
		this.OnTimeOutTickRemainingTime = null;
	}

	public void Pause()
	{
		isPaused++;
	}

	public void Resume()
	{
		isPaused--;
		isPaused = Mathf.Max(0, isPaused);
	}

	private void Update()
	{
		if (!IsWork)
		{
			// Keeping lastRealTime current while idle stops paused or stopped time from arriving
			// as one large delta on resume.
			lastRealTime = Time.realtimeSinceStartup;
			return;
		}
		float deltaTime = CalculateDelta();
		accumulator += deltaTime;
		CheckSecond();
		CheckMinute();
		CheckHour();
		CheckTimeOut(deltaTime);
	}

	private float CalculateDelta()
	{
		if (useRealTime)
		{
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			float delta = realtimeSinceStartup - lastRealTime;
			realTimeErrorAccumulator += Mathf.Max(0f, delta);
			// Truncates to whole 1e-5 s steps and carries the rest; e.g. 0.0166673 elapsed gives
			// 0.01666 now and 0.0000073 toward the next frame. The 1 s cap applies after the
			// remainder is taken, so any excess is dropped.
			delta = 1E-05f * (float)(int)(realTimeErrorAccumulator * 100000f);
			realTimeErrorAccumulator -= delta;
			if (delta > 1f)
			{
				delta = 1f;
			}
			lastRealTime = realtimeSinceStartup;
			return delta;
		}
		return Time.deltaTime;
	}

	private void CheckSecond()
	{
		if (accumulator >= 1f)
		{
			// Several seconds passed in one frame are all counted, but OnSecondTick fires once;
			// e.g. 2.3 adds 2 and keeps 0.3.
			secondAccumulator += (int)accumulator;
			accumulator %= 1f;
			if (this.OnSecondTick != null)
			{
				this.OnSecondTick();
			}
		}
	}

	private void CheckMinute()
	{
		if (secondAccumulator > 59)
		{
			minuteAccumulator += secondAccumulator / 60;
			secondAccumulator %= 60;
			if (this.OnMinuteTick != null)
			{
				this.OnMinuteTick();
			}
		}
	}

	private void CheckHour()
	{
		if (minuteAccumulator > 59)
		{
			hourAccumulator += minuteAccumulator / 60;
			minuteAccumulator %= 60;
			if (this.OnHourTick != null)
			{
				this.OnHourTick();
			}
		}
	}

	private void CheckTimeOut(float deltaTime)
	{
		if (timeOutDelay > 0f)
		{
			timeOutAccumulator += deltaTime;
			float progress = timeOutAccumulator / timeOutDelay;
			if (this.OnTimeOutTickProgress != null)
			{
				this.OnTimeOutTickProgress(Mathf.Clamp01(progress));
			}
			if (this.OnTimeOutTickRemainingTime != null)
			{
				this.OnTimeOutTickRemainingTime(Mathf.Max(0f, timeOutDelay - timeOutAccumulator));
			}
			// The timeout repeats: with delay 5 and accumulator 5.2 the listeners get progress 1
			// and remaining 0, the accumulator becomes 0.2, and OnTimeOutTick fires.
			if (progress >= 1f)
			{
				timeOutAccumulator %= timeOutDelay;
				if (this.OnTimeOutTick != null)
				{
					this.OnTimeOutTick(this);
				}
			}
		}
	}

	private void OnDestroy()
	{
		// Tick listeners are cleared first; OnDestroyTimer is a plain field and is not cleared by
		// this.
		ResetTickListeners();
		if (this.OnDestroyTimer != null)
		{
			this.OnDestroyTimer(this);
		}
	}
}
