/*
 * Raises OnClick on the first frame the button's state goes from Pressed to Normal while a
 * listener is attached. The onClicked flag is never cleared, so the event fires only that once.
 */
using System;
using UnityEngine;

public class ButtonEventsListener : CachedMonoBehaviour
{
	[SerializeField]
	private UIButton			button;
	
	private UIButton Button
	{
		get
		{
			return button ?? (button = GetComponent<UIButton>());
		}
	}
	
	public event Action OnClick;
	
	private bool onClicked;
	private UIButtonColor.State lastState;
	
	private void Update()
	{
		if (lastState == UIButtonColor.State.Pressed && Button.state == UIButtonColor.State.Normal && !onClicked && OnClick != null)
		{
			onClicked = true;
			
			OnClick();
		}
		
		lastState = Button.state;
	}
}
