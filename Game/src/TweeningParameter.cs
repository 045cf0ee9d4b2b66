using System;
using UnityEngine;

/// <summary>
/// One animated value of a TweensPlayer (a component beside it). The player samples every
/// parameter with the same factor, 0 at the start and 1 at the end; each parameter runs the
/// factor through its first curve and writes the value it animates.
/// </summary>
public class TweeningParameter : MonoBehaviour
{
	/// <summary>
	/// What a parameter animates; combined as a mask.
	/// </summary>
	[Flags]
	public enum Type
	{
		Position = 1,
		Alpha = 2,
		Color = 4,
		X = 8,
		Y = 16,
		Rotation = 32,
		Scale = 64,
		Width = 128,
		Height = 256,
		Active = 512
	}

	/// <summary>
	/// The types chosen for this parameter; only those in SupportTypes take effect. All by
	/// default.
	/// </summary>
	[SerializeField]
	private Type parameterType = (Type)~0;

	/// <summary>
	/// Maps the player's factor to the value factor; linear unless set.
	/// </summary>
	[SerializeField]
	protected AnimationCurve[] tweenCurves = new AnimationCurve[] { AnimationCurve.Linear(0f, 0f, 1f, 1f) };

	/// <summary>
	/// The types this parameter can animate.
	/// </summary>
	public virtual Type SupportTypes
	{
		get { return (Type)0; }
	}

	/// <summary>
	/// The types this parameter animates: the chosen ones that it supports. TweensPlayer's
	/// indexer matches against them.
	/// </summary>
	protected internal Type ParameterType
	{
		get { return parameterType & SupportTypes; }
	}

	/// <summary>
	/// Writes the value for absolutFactor (0..1, isDone on the last sample of a play) and returns
	/// the factor after the curve. The base only evaluates the curve.
	/// </summary>
	public virtual float Sample(float absolutFactor, bool isDone)
	{
		return tweenCurves[0].Evaluate(absolutFactor);
	}
}
