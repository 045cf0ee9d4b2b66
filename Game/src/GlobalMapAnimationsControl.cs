/*
 * On each timer tick, restarts the timer and plays one random visible sprite animation, passing
 * the previous pick's index to Helper.RandomValue.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalMapAnimationsControl : CachedMonoBehaviour
{
	[SerializeField]
	private List<SpriteAnimationControl> animations;
	[SerializeField]
	private float intervalAnimations = 1f;

	private float timeBuffer;

	private Timer timer;
	private Timer Timer
	{
		get{
			return timer ?? (timer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(this.gameObject, false));
		}
	}

	private void StartTimer()
	{
		// With the default of 1 s, the delay falls between 1 and 1.05 s.
		Timer.StartTimer(intervalAnimations*(1f+Random.Range(0f, 0.05f)));
	}

	void Start ()
	{
		StartTimer();
		Timer.OnTimeOutTick += ActivateAnimation;
	}

	private SpriteAnimationControl lastAnimation;

	private void ActivateAnimation(Timer t)
	{
		StartTimer();
		List<SpriteAnimationControl> availableAnimationsList = animations.FindAll(item => item.IsVisible);
		if(availableAnimationsList.Count > 0)
		{
			// Gives -1 when nothing has played yet or the last animation is no longer visible.
			var indexOldItem = availableAnimationsList.IndexOf(lastAnimation);
			lastAnimation = availableAnimationsList[Helper.RandomValue(0, availableAnimationsList.Count, indexOldItem)];
			lastAnimation.StartAnimation(false);
		}
	}

	void OnDestroy()
	{
		Timer.OnTimeOutTick -= ActivateAnimation;
	}
}
