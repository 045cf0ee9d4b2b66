/*
 * Adds show-arrow and hide-arrow events to the hero animation. Each is raised by a private
 * callback only when a handler is attached.
 */
using System;
using UnityEngine;

public class CrowAnimation : HeroAnimation {

	public event Action OnShowArrowCall;
	public event Action OnHideArrowCall;

	private void ShowArrow() {
		if (OnShowArrowCall != null) {
			OnShowArrowCall();
		}
	}
	
	private void HideArrow() {
		if (OnHideArrowCall != null) {
			OnHideArrowCall();
		}
	}
}
