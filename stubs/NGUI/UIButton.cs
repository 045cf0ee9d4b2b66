// Stand-in for NGUI (UIButton): a clickable button; on the OnClick message it runs its onClick list, and swaps sprites by state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>
	/// The button whose onClick list is running (null otherwise).
	/// </summary>
	public static UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField]
	private string mNormalSprite;
	private UISprite mSprite;

	/// <summary>
	/// Enabled and, when there is a collider, the collider enabled too.
	/// </summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			if (col != null && !col.enabled)
			{
				return false;
			}
			return true;
		}
		set
		{
			if (isEnabled == value)
			{
				return;
			}
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			else
			{
				enabled = value;
			}
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get
		{
			if (!mInitDone)
			{
				OnInit();
			}
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone)
			{
				OnInit();
			}
			mNormalSprite = value;
			if (mState == State.Normal)
			{
				SetSprite(value);
			}
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite))
		{
			mNormalSprite = mSprite.spriteName;
		}
	}

	/// <summary>
	/// The OnClick message: runs onClick when enabled and no other button's handlers are running.
	/// </summary>
	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		switch (mState)
		{
			case State.Normal:
				SetSprite(mNormalSprite);
				break;
			case State.Hover:
				SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite);
				break;
			case State.Pressed:
				SetSprite(string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite);
				break;
			case State.Disabled:
				SetSprite(string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite);
				break;
		}
	}

	private void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp)
		{
			mSprite.spriteName = sp;
		}
	}
}
