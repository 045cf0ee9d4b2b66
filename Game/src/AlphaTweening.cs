using UnityEngine;

/// <summary>
/// Fades a widget's alpha from 0 to 1 (unless set otherwise). Without a Target it does nothing.
/// </summary>
public class AlphaTweening : TweeningParameter
{
	[SerializeField]
	private UIWidget target;
	[SerializeField]
	private float from = 0f;
	[SerializeField]
	private float to = 1f;

	public override Type SupportTypes
	{
		get { return Type.Alpha; }
	}

	public UIWidget Target
	{
		get { return target; }
		set { target = value; }
	}

	public override float Sample(float absolutFactor, bool isDone)
	{
		absolutFactor = tweenCurves[0].Evaluate(absolutFactor);

		if (target != null && (ParameterType & Type.Alpha) != 0)
		{
			target.alpha = Mathf.LerpUnclamped(from, to, absolutFactor);
		}

		return absolutFactor;
	}
}
