// Stand-in for NGUI (UIButtonColor): a button's state (normal, hover, pressed, disabled) and the colour it gives its widget.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	/// <summary>
	/// The object whose widget takes the state's colour (this object when not set).
	/// </summary>
	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.88f, 0.88f, 1f);
	public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
	public Color disabledColor = Color.gray;
	public float duration = 0.2f;

	protected State mState = State.Normal;
	protected Color mDefaultColor = Color.white;
	protected UIWidget mWidget;
	protected bool mInitDone = false;

	/// <summary>
	/// The widget colour of the Normal state.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			if (!mInitDone)
			{
				OnInit();
			}
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone)
			{
				OnInit();
			}
			mDefaultColor = value;
			if (mState == State.Normal)
			{
				ApplyColor(State.Normal);
			}
		}
	}

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null)
		{
			mDefaultColor = mWidget.color;
		}
	}

	/// <summary>
	/// Press and release (NGUI sends OnPress(true) then OnPress(false) before OnClick).
	/// </summary>
	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled)
		{
			return;
		}
		if (!mInitDone)
		{
			OnInit();
		}
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!isEnabled || mState == State.Pressed)
		{
			return;
		}
		SetState(isOver ? State.Hover : State.Normal, false);
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone)
		{
			OnInit();
		}
		if (mState != state)
		{
			mState = state;
			ApplyColor(state);
		}
	}

	private void ApplyColor(State s)
	{
		if (mWidget == null)
		{
			return;
		}
		Color c;
		switch (s)
		{
			case State.Hover:
				c = hover;
				break;
			case State.Pressed:
				c = pressed;
				break;
			case State.Disabled:
				c = disabledColor;
				break;
			default:
				c = mDefaultColor;
				break;
		}
		// The widget keeps its own alpha; only the tint changes.
		c.a = mWidget.color.a;
		mWidget.color = c;
	}
}
