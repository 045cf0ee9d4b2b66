// Stand-in for NGUI (UITweener): base of the tweens; each frame moves a factor from 0 to 1 (or back) over the duration and samples the value.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	/// <summary>
	/// The tween whose onFinished list is running (null otherwise).
	/// </summary>
	public static UITweener current;

	public Style style = Style.Once;
	/// <summary>
	/// Maps the linear factor to the sampled one; null means linear.
	/// </summary>
	public AnimationCurve animationCurve;
	/// <summary>
	/// True: advances by unscaled time (RealTime.deltaTime); false: by Time.deltaTime.
	/// </summary>
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool mStarted = false;
	private float mDelayLeft = 0f;
	private float mAmountPerDelta = 1000f;
	private float mFactor = 0f;

	/// <summary>
	/// Factor change per second; negative while playing in reverse.
	/// </summary>
	public float amountPerDelta
	{
		get
		{
			float abs = duration > 0f ? 1f / duration : 1000f;
			if (System.Math.Abs(mAmountPerDelta) != abs)
			{
				mAmountPerDelta = mAmountPerDelta < 0f ? -abs : abs;
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Each frame: waits out the delay, advances the factor and samples; a Once tween that reaches
	/// its end disables itself and runs onFinished.
	/// </summary>
	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
			{
				return;
			}
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		float step = amountPerDelta;
		mFactor += duration == 0f ? (step < 0f ? -1f : 1f) : step * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
			else if (mFactor < 0f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
			}
			finally
			{
				current = before;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>
	/// Puts the value at `factor` (0..1) through the curve.
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (animationCurve != null)
		{
			val = animationCurve.Evaluate(val);
		}
		OnUpdate(val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>
	/// Plays from the current factor in the given direction; advances one step now.
	/// </summary>
	public void Play(bool forward)
	{
		float abs = System.Math.Abs(amountPerDelta);
		mAmountPerDelta = forward ? abs : -abs;
		enabled = true;
		Update();
	}

	/// <summary>
	/// Back to the start of the current direction (factor 0 forward, 1 reverse); the delay runs again.
	/// </summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void AddOnFinished(EventDelegate del)
	{
		if (del != null && !onFinished.Contains(del))
		{
			onFinished.Add(del);
		}
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		AddOnFinished(new EventDelegate(del));
	}

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		if (del != null)
		{
			onFinished.Add(del);
		}
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		SetOnFinished(new EventDelegate(del));
	}

	/// <summary>
	/// Gets or adds a T on `go` and starts it forward from factor 0 over `duration` (Once, linear);
	/// delay and onFinished are kept.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = System.Math.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.animationCurve = null;
		comp.enabled = true;
		return comp;
	}
}
