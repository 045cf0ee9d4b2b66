/*
 * Drives a spinning progress indicator plus an optional countdown label. Show and Hide fade these
 * in and out over 0.1 seconds. While on, Update rotates the sprite by a fixed angle each frame.
 */
using UnityEngine;

public class ProgressControl : CachedMonoBehaviour
{
	[SerializeField]
	private Transform	progressSprite;
	
	[SerializeField]
	private UILabel		timerLbl;
	
	private bool		isOn;
	
	[SerializeField]
	private float		anglePerFrame = 1f;

	public bool IsOn
	{
		get	{ return isOn; }
	}
	
	public void ShowProgress(float anglePerSecond = 0)
	{
		// The per-second speed is turned into a per-frame step using this frame's deltaTime only,
		// e.g. 90 degrees per second at 0.02 s gives 1.8 degrees per frame from then on. Zero
		// keeps the current step.
		if (anglePerSecond > 0)
			anglePerFrame = anglePerSecond * Time.deltaTime;

		ShowProgressSprite();

		isOn = true;
	}
	
	public void HideProgress()
	{
		HideTimer();
		HideProgressSprite();

		isOn = false;
	}

	public void UpdateTimer(int value)
	{
		// The first update after a hide fades the label back in.
		if (timerLbl.alpha == 0)
			ShowTimer();
		
		// Zero or negative values blank the label rather than showing 0.
		if (value <= 0)
			timerLbl.text = string.Empty;
		else
			timerLbl.text = value.ToString();
	}
	
	public void ShowTimer()
	{
		if (timerLbl == null)
			return;
		
		TweenAlpha.Begin(timerLbl.gameObject, 0.1f, 1);
	}
	
	public void HideTimer()
	{
		if (timerLbl == null)
			return;
		
		TweenAlpha.Begin(timerLbl.gameObject, 0.1f, 0);
	}

	private void Update()
	{
		if (isOn)
		{
			progressSprite.Rotate(Vector3.back, anglePerFrame);
		}
	}

	private void ShowProgressSprite()
	{
		TweenAlpha.Begin(progressSprite.gameObject, 0.1f, 1);
	}

	private void HideProgressSprite()
	{
		TweenAlpha.Begin(progressSprite.gameObject, 0.1f, 0);
	}
}
