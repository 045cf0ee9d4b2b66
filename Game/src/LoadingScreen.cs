/*
 * Base class for loading screens. It owns the progress bar, tip label and tip ids, and leaves the
 * screen type and the PreInit, PostInit and SceneWasLoaded hooks to subclasses. Show and Hide
 * toggle the object and set its alpha with a zero-length tween; Hide also zeroes the bar.
 */
using System;
using UnityEngine;

public abstract class LoadingScreen : MonoBehaviour
{
	[SerializeField]
	private UIProgressBar progress;

	[SerializeField]
	protected UILabel tip;

	[SerializeField]
	protected String[] tipIds;

	public abstract LoadingScreenType Type
	{
		get;
	}

	public abstract void PreInit();
	public abstract void PostInit();

	public abstract void SceneWasLoaded();

	public void SetProgress(Single value)
	{
		this.progress.value = value;
	}

	public virtual void Show()
	{
		this.gameObject.SetActive(true);

		TweenAlpha.Begin(this.gameObject, 0f, 1f);
	}

	public virtual void Hide()
	{
		this.gameObject.SetActive(false);

		TweenAlpha.Begin(this.gameObject, 0f, 0f);
		SetProgress(0f);
	}
}
