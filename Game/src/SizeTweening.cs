using UnityEngine;

/// <summary>
/// Animates a widget's size (x = width, y = height) from From to To; Width and Height choose
/// which side moves.
/// </summary>
public class SizeTweening : TweeningParameter
{
	[SerializeField]
	private UIWidget target;
	[SerializeField]
	private Vector2 from;
	[SerializeField]
	private Vector2 to;

	public override Type SupportTypes
	{
		get { return Type.Width | Type.Height; }
	}

	/// <summary>
	/// The widget resized; the UIWidget on this object unless set.
	/// </summary>
	private UIWidget Target
	{
		get
		{
			if (target == null)
			{
				target = GetComponent<UIWidget>();
			}

			return target;
		}
	}

	public Vector2 From
	{
		get { return from; }
		set { from = value; }
	}

	public Vector2 To
	{
		get { return to; }
		set { to = value; }
	}

	public override float Sample(float absolutFactor, bool isDone)
	{
		absolutFactor = tweenCurves[0].Evaluate(absolutFactor);

		UIWidget widget = Target;

		if (widget != null)
		{
			Vector2 size = Vector2.LerpUnclamped(from, to, absolutFactor);

			if ((ParameterType & Type.Width) != 0)
			{
				widget.width = Mathf.RoundToInt(size.x);
			}

			if ((ParameterType & Type.Height) != 0)
			{
				widget.height = Mathf.RoundToInt(size.y);
			}
		}

		return absolutFactor;
	}
}
