using UnityEngine;

/// <summary>
/// Animates a widget's colour from From to To: Color moves r, g and b, Alpha moves a.
/// </summary>
public class ColorTweening : TweeningParameter
{
	[SerializeField]
	private UIWidget target;
	[SerializeField]
	private Color from = Color.white;
	[SerializeField]
	private Color to = Color.white;

	public override Type SupportTypes
	{
		get { return Type.Color | Type.Alpha; }
	}

	/// <summary>
	/// The widget tinted; the UIWidget on this object unless set.
	/// </summary>
	public UIWidget Target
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

	public Color From
	{
		get { return from; }
		set { from = value; }
	}

	public Color To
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
			Color value = Color.Lerp(from, to, absolutFactor);
			Color color = widget.color;

			if ((ParameterType & Type.Color) != 0)
			{
				color.r = value.r;
				color.g = value.g;
				color.b = value.b;
			}

			if ((ParameterType & Type.Alpha) != 0)
			{
				color.a = value.a;
			}

			widget.color = color;
		}

		return absolutFactor;
	}
}
