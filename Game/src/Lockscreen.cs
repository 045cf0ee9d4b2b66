/*
 * Fades a blocking overlay widget and tracks its visual state. UpdateAlpha sets alpha directly
 * from a 0..1 progress and derives the state by comparing with the current alpha. Show and Hide
 * tween to targetAlpha or zero and set the final state when the tween ends. HideBag and ShowBag
 * shift the target widget's depth by 30.
 */
using UnityEngine;

public class Lockscreen : CachedMonoBehaviour
{
    [SerializeField]
    private UIWidget target;

    private UIWidget widget;
    private PanelControl.VisualState state;

    [SerializeField]
    private float targetAlpha = 1f;

	/// <summary>
	/// Components
	/// </summary>
	private UIWidget Widget
	{
		get
		{
			return widget ?? (widget = GetComponent< UIWidget >());
		}
	}

	public PanelControl.VisualState State
	{
		get
		{
			return state;
		}
	}

	public void UpdateAlpha(float progress)
    {
        // Progress is clamped to 0..1. With targetAlpha 1 and current alpha 0.2, progress 0.4
        // gives Showing and alpha 0.4, while progress 0.1 gives Hidding.
        progress = Mathf.Min(1f, Mathf.Max(0f, progress));

        if (progress >= 1f)
        {
            state = PanelControl.VisualState.Show;
        }
        else if (progress <= 0f)
        {
            state = PanelControl.VisualState.Hide;
        }
        else if (progress > this.Widget.alpha)
        {
            state = PanelControl.VisualState.Showing;
        }
        else
        {
            state = PanelControl.VisualState.Hidding;
        }

        this.Widget.alpha = targetAlpha * progress;
    }

    public void Show(float duration = 0.1f)
    {
        // Returns early only when fully shown; a call during Showing restarts the tween.
        if (state == PanelControl.VisualState.Show)
        {
            return;
        }

        state = PanelControl.VisualState.Showing;
        TweenAlpha.Begin(gameObject, duration, targetAlpha).SetOnFinished(new EventDelegate(delegate() { state = PanelControl.VisualState.Show; }));
    }
    
    public void Hide(float duration = 0.1f)
    {
        if (state == PanelControl.VisualState.Hide)
        {
            return;
        }

        state = PanelControl.VisualState.Hidding;
        TweenAlpha.Begin(gameObject, duration, 0f).SetOnFinished(new EventDelegate(delegate() { state = PanelControl.VisualState.Hide; }));
    }

    public void HideBag()
    {
        // Depth changes are relative, so each HideBag needs a matching ShowBag to restore the
        // original depth.
        target.depth += 30;
    }

	/// <summary>
	/// This method decrement depth of target
	/// </summary>
    public void ShowBag()
    {
        target.depth -= 30;
    }
}
