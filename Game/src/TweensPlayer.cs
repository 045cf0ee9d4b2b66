using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the TweeningParameter components it holds (those on its own object unless a list is
/// set) together: after Delay seconds the factor runs from 0 to 1 (forward) or 1 to 0 (reverse)
/// over Duration seconds of Time.deltaTime, one step in each Update, and every parameter is
/// sampled with it. At the end OnFinished is raised, unless the player loops.
/// </summary>
public class TweensPlayer : CachedMonoBehaviour
{
	public enum PlayDirection
	{
		Forward,
		Reverse
	}

	[SerializeField]
	private List<TweeningParameter> tweens = new List<TweeningParameter>();
	[SerializeField]
	private float delay = 0f;
	[SerializeField]
	private float duration = 1f;
	/// <summary>
	/// Starts again at the end instead of stopping; with pingPong it turns back instead.
	/// </summary>
	[SerializeField]
	private bool loop = false;
	[SerializeField]
	private bool pingPong = false;

	private float factor = 0f;
	private float delayLeft = 0f;
	private bool isPlaying = false;
	private PlayDirection direction = PlayDirection.Forward;

	/// <summary>
	/// Raised once when a play reaches its end, after the last sample.
	/// </summary>
	public event Action<TweensPlayer> OnFinished;

	/// <summary>
	/// Stops the playing where it is until cleared; a Play call clears it.
	/// </summary>
	public bool IsPaused
	{
		get;
		set;
	}

	/// <summary>
	/// Seconds waited at the start of each play.
	/// </summary>
	public float Delay
	{
		get { return delay; }
		set { delay = value; }
	}

	/// <summary>
	/// Seconds from one end to the other; 0 or less jumps to the end on the next Update.
	/// </summary>
	public float Duration
	{
		get { return duration; }
		set { duration = value; }
	}

	/// <summary>
	/// The position between the ends (0..1); setting it samples the parameters there and a play
	/// goes on from it.
	/// </summary>
	public float TweenFactor
	{
		get { return factor; }
		set
		{
			factor = Mathf.Clamp01(value);
			Sample(factor, false);
		}
	}

	/// <summary>
	/// The parameters that animate any of the types in mask, in list order.
	/// </summary>
	public TweeningParameter[] this[TweeningParameter.Type mask]
	{
		get
		{
			List<TweeningParameter> found = new List<TweeningParameter>();

			foreach (TweeningParameter parameter in Tweens)
			{
				if (parameter != null && (parameter.ParameterType & mask) != 0)
				{
					found.Add(parameter);
				}
			}

			return found.ToArray();
		}
	}

	private List<TweeningParameter> Tweens
	{
		get
		{
			if (tweens == null)
			{
				tweens = new List<TweeningParameter>();
			}

			if (tweens.Count == 0)
			{
				tweens.AddRange(GetComponents<TweeningParameter>());
			}

			return tweens;
		}
	}

	public void PlayForward()
	{
		Play(PlayDirection.Forward);
	}

	public void PlayReverse()
	{
		Play(PlayDirection.Reverse);
	}

	/// <summary>
	/// Plays from the current factor towards the end of direction, after Delay. Playing towards
	/// the end it is already at finishes on the next Update.
	/// </summary>
	public void Play(PlayDirection direction)
	{
		this.direction = direction;
		delayLeft = delay;
		IsPaused = false;
		isPlaying = true;
	}

	/// <summary>
	/// Stops playing and puts the parameters at the start of a forward play (factor 0).
	/// </summary>
	public void ResetForForwardPlaying()
	{
		ResetTo(PlayDirection.Forward, 0f);
	}

	/// <summary>
	/// Stops playing and puts the parameters at the start of a reverse play (factor 1).
	/// </summary>
	public void ResetForReversePlaying()
	{
		ResetTo(PlayDirection.Reverse, 1f);
	}

	public void ResetForPlaying(PlayDirection direction)
	{
		if (direction == PlayDirection.Forward)
		{
			ResetForForwardPlaying();
		}
		else
		{
			ResetForReversePlaying();
		}
	}

	/// <summary>
	/// Sets Delay to 0 and drops what is left of the delay of the current play.
	/// </summary>
	public void ResetDelay()
	{
		delay = 0f;
		delayLeft = 0f;
	}

	private void ResetTo(PlayDirection direction, float factor)
	{
		isPlaying = false;
		this.direction = direction;
		delayLeft = delay;
		this.factor = factor;
		Sample(factor, false);
	}

	private void Update()
	{
		if (!isPlaying || IsPaused)
		{
			return;
		}

		float deltaTime = Time.deltaTime;

		if (delayLeft > 0f)
		{
			delayLeft -= deltaTime;

			if (delayLeft > 0f)
			{
				return;
			}

			// The part of the frame after the delay ran out moves the factor.
			deltaTime = -delayLeft;
			delayLeft = 0f;
		}

		float step = duration > 0f ? deltaTime / duration : 1f;
		factor += direction == PlayDirection.Forward ? step : -step;

		if (factor > 0f && factor < 1f)
		{
			Sample(factor, false);
			return;
		}

		if (loop)
		{
			if (pingPong)
			{
				// Turns back at the end it reached.
				factor = factor >= 1f ? 2f - factor : -factor;
				direction = direction == PlayDirection.Forward ? PlayDirection.Reverse : PlayDirection.Forward;
			}
			else
			{
				// Starts again from the other end.
				factor = factor >= 1f ? factor - 1f : factor + 1f;
			}

			factor = Mathf.Clamp01(factor);
			Sample(factor, false);
			return;
		}

		factor = Mathf.Clamp01(factor);
		isPlaying = false;
		Sample(factor, true);

		if (OnFinished != null)
		{
			OnFinished(this);
		}
	}

	private void Sample(float factor, bool isDone)
	{
		foreach (TweeningParameter parameter in Tweens)
		{
			if (parameter != null)
			{
				parameter.Sample(factor, isDone);
			}
		}
	}
}
