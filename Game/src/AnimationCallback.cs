/*
 * Turns named animation callbacks into C# events. It covers three custom calls, begin/end pairs
 * for idle, walk, stun and death, and five attack stages from start to end. The events carry no
 * data, so a handler must read any state it needs from elsewhere. Each private method raises its
 * event only when at least one handler is attached and does nothing otherwise.
 */
using UnityEngine;
using System;

public class AnimationCallback : MonoBehaviour {
	public event Action OnCustomOneCall;
	public event Action OnCustomTwoCall;
	public event Action OnCustomThreeCall;
	
	public event Action OnIdleStarted;
	public event Action OnIdleEnded;
	public event Action OnWalkStarted;
	public event Action OnWalkEnded;
	public event Action OnStunStarted;
	public event Action OnStunEnded;
	public event Action OnDeadStarted;
	public event Action OnDeadEnded;
	
	public event Action OnAttacStarted;
	public event Action OnAttacFxRunned;
	public event Action OnAttacHitted;
	public event Action OnAttacHitRunned;
	public event Action OnAttacEnded;

	/// <summary>
	/// The null check is needed because invoking an event with no subscribers throws a
	/// NullReferenceException. Every method below follows the same pattern.
	/// </summary>
	private void AnimCustomOne() {
		if (OnCustomOneCall != null) {
			OnCustomOneCall();
		}
	}
	
	private void AnimCustomTwo() {
		if (OnCustomTwoCall != null) {
			OnCustomTwoCall();
		}
	}	
	
	private void AnimCustomThree() {
		if (OnCustomThreeCall != null) {
			OnCustomThreeCall();
		}
	}
	
	private void AnimIdleBegin() {
		if (OnIdleStarted != null) {
			OnIdleStarted();
		}
	}
	
	private void AnimIdleEnd() {
		if (OnIdleEnded != null) {
			OnIdleEnded();
		}
	}
	
	private void AnimWalkBegin() {
		if (OnWalkStarted != null) {
			OnWalkStarted();
		}
	}
	
	private void AnimWalkEnd() {
		if (OnWalkEnded != null) {
			OnWalkEnded();
		}
	}
	
	private void AnimStunBegin() {
		if (OnStunStarted != null) {
			OnStunStarted();
		}
	}
	
	private void AnimStunEnd() {
		if (OnStunEnded != null) {
			OnStunEnded();
		}
	}
	
	private void AnimDeadBegin() {
		if (OnDeadStarted != null) {
			OnDeadStarted();
		}
	}
	
	private void AnimDeadEnd() {
		if (OnDeadEnded != null) {
			OnDeadEnded();
		}
	}
	
	private void AnimAttackBegin() {
		if (OnAttacStarted != null) {
			OnAttacStarted();
		}
	}
	
	private void AnimAttackFxRun() {
		if (OnAttacFxRunned != null) {
			OnAttacFxRunned();
		}
	}
	
	private void AnimAttackHit() {
		if (OnAttacHitted != null) {
			OnAttacHitted();
		}
	}
	
	private void AnimAttackRunHit() {
		if (OnAttacHitRunned != null) {
			OnAttacHitRunned();
		}
	}
	
	private void AnimAttackEnd() {
		if (OnAttacEnded != null) {
			OnAttacEnded();
		}
	}
}
