/*
 * Suppresses the normal click and instead fires onClick on release from Pressed to Normal or
 * Hover, only when the press lasted under 0.4 real seconds, the button is enabled and no other
 * click is in progress.
 */
using UnityEngine;

public class CustomUIButton : UIButton {
	
	private float startPressTime;
	private float pressedTimeForClick = 0.4f;

	protected override void OnClick()
	{
	}
	
	public override void SetState (State state, bool immediate)
	{
		if (mState != state) 
		{
			if(state == State.Pressed)
			{
				startPressTime = Time.realtimeSinceStartup;
			} else 
			if(mState == State.Pressed && (state == State.Normal || state == State.Hover))
			{
				if(UnityEngine.Time.realtimeSinceStartup - startPressTime < pressedTimeForClick 
					&& UIButton.current == null 
					    && isEnabled)
				{
					UIButton.current = this;
					EventDelegate.Execute(onClick);
					UIButton.current = null;
				}
			}
		}
		base.SetState (state, immediate);
	}
}
