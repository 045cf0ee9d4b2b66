using UnityEngine;

/// <summary>
/// Moves a transform from the From transform to the To transform (world position and rotation,
/// local scale): Position, Rotation and Scale choose what moves. A null From starts from where
/// the target was at the first sample after From was set (or since the start); a null To leaves
/// the values where they start.
/// </summary>
public class TransformTweening : TweeningParameter
{
	[SerializeField]
	private Transform target;
	[SerializeField]
	private Transform from;
	[SerializeField]
	private Transform to;

	private bool startTaken = false;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private Vector3 startScale;

	public override Type SupportTypes
	{
		get { return Type.Position | Type.Rotation | Type.Scale; }
	}

	/// <summary>
	/// The transform moved; this object's transform unless set.
	/// </summary>
	private Transform Target
	{
		get
		{
			if (target == null)
			{
				target = transform;
			}

			return target;
		}
	}

	public Transform From
	{
		get { return from; }
		set
		{
			from = value;
			startTaken = false;
		}
	}

	public Transform To
	{
		get { return to; }
		set { to = value; }
	}

	public override float Sample(float absolutFactor, bool isDone)
	{
		absolutFactor = tweenCurves[0].Evaluate(absolutFactor);

		Transform t = Target;

		if (!startTaken)
		{
			startPosition = t.position;
			startRotation = t.rotation;
			startScale = t.localScale;
			startTaken = true;
		}

		Vector3 fromPosition = from != null ? from.position : startPosition;
		Quaternion fromRotation = from != null ? from.rotation : startRotation;
		Vector3 fromScale = from != null ? from.localScale : startScale;

		Vector3 toPosition = to != null ? to.position : fromPosition;
		Quaternion toRotation = to != null ? to.rotation : fromRotation;
		Vector3 toScale = to != null ? to.localScale : fromScale;

		if ((ParameterType & Type.Position) != 0)
		{
			t.position = Vector3.LerpUnclamped(fromPosition, toPosition, absolutFactor);
		}

		if ((ParameterType & Type.Rotation) != 0)
		{
			t.rotation = Quaternion.Slerp(fromRotation, toRotation, absolutFactor);
		}

		if ((ParameterType & Type.Scale) != 0)
		{
			t.localScale = Vector3.LerpUnclamped(fromScale, toScale, absolutFactor);
		}

		return absolutFactor;
	}
}
