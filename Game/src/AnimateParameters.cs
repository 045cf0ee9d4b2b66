/*
 * Holds one tween channel and advances it frame by frame: position, rotation or scale, either
 * absolute or as an offset from a start value. A constructor copies range, duration, curve and
 * style from a position, rotation or scale tween component. InitDuration may replace the duration
 * with a random value. ApplySample then advances a 0 to 1 factor by deltaTime, shapes it through
 * the curve, and writes the result to the given transform.
 */
using UnityEngine;

[System.Serializable]
public class AnimateParameters
{
	[SerializeField]
	private Parameter parameter;
	
	[SerializeField]
	private Vector3 from;
	
	[SerializeField]
	private Vector3 to;
	
	[SerializeField]
	private float duration;
	
	[SerializeField]
	private AnimationCurve changeCurve;
	
	[SerializeField]
	private AnimateStyle animateStyle;
	
	/// <summary>
	/// When not zero, x and y are the lower and upper bounds of the random duration that
	/// InitDuration picks.
	/// </summary>
	[SerializeField]
	private Vector2 spreadOfTime;
	
	// the current factor
	private float factor;
	
	// previous value
	private float applyDuration;
	
	/// <summary>
	/// Signed change of the factor per second. Its sign is the play direction and flips at each
	/// ping-pong turn.
	/// </summary>
	private float amountPerTime;

	public AnimateParameters(TweenPosition tween)
	{
		this.parameter = Parameter.Position;
		this.from = tween.from;
		this.to = tween.to;
		this.duration = tween.duration;
		this.changeCurve = tween.animationCurve;
		
		// Only Loop and PingPong are mapped; any other tween style leaves animateStyle at its
		// default enum value.
		switch (tween.style)
		{
			case UITweener.Style.Loop:
				this.animateStyle = AnimateStyle.Loop;
				break;
				
			case UITweener.Style.PingPong:
				this.animateStyle = AnimateStyle.PingPong;
				break;
		}
	}
	
	public AnimateParameters(TweenRotation tween)
	{
		this.parameter = Parameter.Rotation;
		this.from = tween.from;
		this.to = tween.to;
		this.duration = tween.duration;
		this.changeCurve = tween.animationCurve;
		
		switch (tween.style)
		{
			case UITweener.Style.Loop:
				this.animateStyle = AnimateStyle.Loop;
				break;
				
			case UITweener.Style.PingPong:
				this.animateStyle = AnimateStyle.PingPong;
				break;
		}
	}
	
	public AnimateParameters(TweenScale tween)
	{
		this.parameter = Parameter.Scale;
		this.from = tween.from;
		this.to = tween.to;
		this.duration = tween.duration;
		this.changeCurve = tween.animationCurve;
		
		switch (tween.style)
		{
			case UITweener.Style.Loop:
				this.animateStyle = AnimateStyle.Loop;
				break;
				
			case UITweener.Style.PingPong:
				this.animateStyle = AnimateStyle.PingPong;
				break;
		}
	}
	
	/// <summary>
	/// Get how much the value should change over time.
	/// </summary>
	private float AmountPerDelta
	{
		get
		{
			// Recomputed only when duration has changed since the last read. The magnitude is
			// 1/duration, so a duration of 2 gives 0.5 per second, and a duration of 0 or less
			// gives 1000. Mathf.Sign of the old value keeps the current direction, and because
			// Mathf.Sign(0) is 1, the first computation runs forward.
			if (this.applyDuration != this.duration)
			{
				this.applyDuration = this.duration;
				this.amountPerTime = Mathf.Abs(this.duration > 0f ? 1f / this.duration : 1000f) *
					                 Mathf.Sign(this.amountPerTime);
			}

			return this.amountPerTime;
		}
	}
	
	public Parameter Parameter
	{
		get { return this.parameter; }
	}

	public void ApplySample(Transform target, float deltaTime, Vector3 startValue)
	{
		// The factor is advanced first, then mapped through changeCurve, then written to the
		// target.
		this.Sample(target, this.changeCurve.Evaluate(this.UpdateFactor(deltaTime)), startValue);
	}
	
	public void InitDuration()
	{
		if (!this.spreadOfTime.Equals(Vector2.zero))
		{
			// Float Random.Range includes both ends; a spread of (1, 3) gives a duration between 1
			// and 3 seconds.
			this.duration = Random.Range(spreadOfTime.x, spreadOfTime.y);
		}
	}
	
	private float UpdateFactor(float deltaTime)
	{
		// Advance the sampling factor
		this.factor += this.AmountPerDelta * deltaTime;

		if (this.animateStyle == AnimateStyle.Loop)
		{
			// Loop style simply resets the play factor after it exceeds 1.
			if (this.factor > 1f)
			{
				// Keeps only the fractional part, so 1.25 becomes 0.25.
				this.factor -= Mathf.Floor(this.factor);
			}
		}
		else if (this.animateStyle == AnimateStyle.PingPong)
		{
			// Ping-pong style reverses the direction
			if (this.factor > 1f)
			{
				// Reflects the overshoot back below 1, so 1.2 becomes 0.8, and the direction flips
				// so the next frames count down.
				this.factor = 1f - (this.factor - Mathf.Floor(this.factor));
				this.amountPerTime = -this.amountPerTime;
			}
			else if (this.factor < 0f)
			{
				// Mirrors an undershoot, so -0.1 becomes 0.1, before the direction turns forward
				// again.
				this.factor = -this.factor;
				this.factor -= Mathf.Floor(this.factor);
				this.amountPerTime = -this.amountPerTime;
			}
		}
		
		return factor;
	}
	
	/// <summary>
	/// Absolute modes overwrite the transform with a linear blend from from to to. Delta modes add
	/// that blend to startValue, so from and to act as offsets. Rotation blends Euler angles, not
	/// quaternions.
	/// </summary>
	private void Sample(Transform target, float factor, Vector3 startValue)
	{
		switch (parameter)
		{
			case Parameter.Position:
				target.localPosition = this.from * (1f - factor) + this.to * factor;
				break;
				
			case Parameter.Rotation:
				target.localRotation = Quaternion.Euler(Vector3.Lerp(this.from, this.to, factor));
				break;
				
			case Parameter.Scale:
				target.localScale = this.from * (1f - factor) + this.to * factor;
				break;
				
			case Parameter.DeltaPosition:
				target.localPosition = startValue + (this.from * (1f - factor) + this.to * factor);
				break;
				
			case Parameter.DeltaRotation:
				target.localRotation = Quaternion.Euler(startValue + Vector3.Lerp(this.from, this.to, factor));
				break;
				
			case Parameter.DeltaScale:
				target.localScale = startValue + (this.from * (1f - factor) + this.to * factor);
				break;
		}
	}
}
