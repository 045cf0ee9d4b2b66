/*
 * Drives one item button in the UI: an icon, an amount label, a counter object and a progress
 * display. Clicks are forwarded through OnClickButton only while the button is not locked.
 * LockButton starts a timer that sends the rounded remaining time to the progress display on each
 * tick and calls UnlockButton on timeout, which unsubscribes, stops the timer and hides the
 * progress. Show and Hide fade the icon and toggle the counter, and SwitchBlink pulses the icon's
 * alpha.
 */
using System;
using UnityEngine;

public class ThingButton : CachedMonoBehaviour
{
	public event Action OnClickButton;

	[SerializeField] private UIButton button;

	public UIButton Button
	{
		get {
			return button;
		}
	}

	[SerializeField] private UISprite iconSpr;
	public UISprite Icon
	{
		get
		{
			return iconSpr;
		}
	}

	[SerializeField] private UILabel amountLbl;
	public UILabel Amount
	{
		get
		{
			return amountLbl;
		}
	}

	[SerializeField] UnityEngine.GameObject counterObj;
	[SerializeField] ProgressControl progress;

	ProgressControl Progress
	{
		get
		{
			return progress;
		}
	}

	private Timer timer;
	private Timer Timer
	{
		get
		{
			// Fetched from TimerManager for this game object on first use and reused afterwards.
			return timer ?? (timer = TimerManager.Instance.GetTimer(gameObject, false));
		}
	}

	private bool isLocked;

	public bool IsLocked
	{
		get
		{
			return isLocked;
		}
	}

	#region Unity events

	void Start()
	{
		button.onClick.Add(new EventDelegate(() =>
		                                    {
			if (OnClickButton != null && !isLocked)
				OnClickButton();
		}));
	}

	#endregion

	#region Control

	public void Show()
	{
		SwitchBlink(false);
		TweenAlpha.Begin(iconSpr.gameObject, 0.1f, 1);

		counterObj.SetActive(true);

		// While the button is locked, the progress display is left as it is, so the running lock
		// countdown stays visible.
		if (!isLocked)
		{
			progress.HideProgress();
			progress.HideTimer();
		}
	}

	public void Hide()
	{
		TweenAlpha.Begin(iconSpr.gameObject, 0.1f, 0);
		counterObj.SetActive(false);

		if (!isLocked)
		{
			progress.HideProgress();
			progress.HideTimer();
		}
	}

	public void LockButton(float time)
	{
		isLocked = true;

		Timer.StartTimer(time);

		Timer.OnTimeOutTick += UnlockButton;
		Timer.OnTimeOutTickRemainingTime += UpdateRemainingTime;

		progress.ShowProgress(0);
	}

	public void UnlockButton(Timer t)
	{
		isLocked = false;

		if (timer != null)
		{
			timer.OnTimeOutTick -= UnlockButton;
			timer.OnTimeOutTickRemainingTime -= UpdateRemainingTime;
			timer.StopTimer();
		}

		progress.HideProgress();
		progress.HideTimer();
	}

	#endregion

	#region Blinking

	TweenAlpha tweener;

	public TweenAlpha Tweener
	{
		get	{
			return tweener ?? (tweener = Icon.GetOrAddComponent<TweenAlpha>());
		}
	}

	public void SwitchBlink(bool isOn)
	{
		if (isOn)
		{
			// Fades the icon from 1 to 0 over one second; the PingPong style makes it fade back
			// and repeat.
			tweener = TweenAlpha.Begin(Icon.gameObject, 1f, 0.0f);
			tweener.from = 1.0f;
			tweener.to = 0.0f;
			tweener.style = UITweener.Style.PingPong;

			Tweener.gameObject.SetActive(true);
		}
		else
		{
			Tweener.gameObject.SetActive(true);
			Tweener.enabled = false;
			Icon.alpha = 1f;
		}
	}

	#endregion

	void UpdateRemainingTime(float value)
	{
		// Adding .5 before the truncating cast rounds to the nearest whole number: 2.6 gives 3,
		// 2.4 gives 2.
		progress.UpdateTimer((int)(value + .5f));
	}
}
