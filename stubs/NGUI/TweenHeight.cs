// Stand-in for NGUI (TweenHeight): tweens a widget's height.
using UnityEngine;

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	private UIWidget mWidget;

	public int value
	{
		get
		{
			UIWidget w = cachedWidget;
			return w != null ? w.height : 0;
		}
		set
		{
			UIWidget w = cachedWidget;
			if (w != null)
			{
				w.height = value;
			}
		}
	}

	private UIWidget cachedWidget
	{
		get
		{
			if (mWidget == null)
			{
				mWidget = GetComponent<UIWidget>();
			}
			return mWidget;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}

	/// <summary>
	/// Tweens the widget's height from its current value to `height`; a zero duration sets it now.
	/// </summary>
	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight comp = UITweener.Begin<TweenHeight>(widget.gameObject, duration);
		comp.mWidget = widget;
		comp.from = widget.height;
		comp.to = height;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
