using UnityEngine;

/// <summary>
/// Moves a transform from From to To: Position moves all axes, X and Y only that axis. Local
/// position unless worldSpace is set.
/// </summary>
public class PositionTweening : TweeningParameter
{
	[SerializeField]
	private Transform target;
	[SerializeField]
	private bool worldSpace = false;
	[SerializeField]
	private Vector3 from;
	[SerializeField]
	private Vector3 to;

	public override Type SupportTypes
	{
		get { return Type.Position | Type.X | Type.Y; }
	}

	/// <summary>
	/// The transform moved; this object's transform unless set.
	/// </summary>
	public Transform Target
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

	public Vector3 From
	{
		get { return from; }
		set { from = value; }
	}

	public Vector3 To
	{
		get { return to; }
		set { to = value; }
	}

	public override float Sample(float absolutFactor, bool isDone)
	{
		absolutFactor = tweenCurves[0].Evaluate(absolutFactor);

		Transform t = Target;
		Vector3 value = Vector3.LerpUnclamped(from, to, absolutFactor);
		Vector3 position = worldSpace ? t.position : t.localPosition;

		if ((ParameterType & Type.Position) != 0)
		{
			position = value;
		}
		else
		{
			if ((ParameterType & Type.X) != 0)
			{
				position.x = value.x;
			}

			if ((ParameterType & Type.Y) != 0)
			{
				position.y = value.y;
			}
		}

		if (worldSpace)
		{
			t.position = position;
		}
		else
		{
			t.localPosition = position;
		}

		return absolutFactor;
	}
}
