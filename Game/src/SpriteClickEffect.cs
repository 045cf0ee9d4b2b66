/*
 * Swaps a UISprite's sprite to clickSpriteName while the UIButton on it or a parent is pressed,
 * and back to the original sprite name otherwise.
 */
using System;
using UnityEngine;

public class SpriteClickEffect : CachedMonoBehaviour
{
	[SerializeField]
	private string clickSpriteName;

	private string normalSpriteName;

	private UIButton cachedBtn;

	private UISprite cachedSprt;

	private UIButtonColor.State lastState;

	public UIButton CachedBtn
	{
		get
		{
			return cachedBtn ?? (cachedBtn = GetComponentInParent<UIButton>());
		}
	}

	public UISprite CachedSprt
	{
		get
		{
			return cachedSprt ?? (cachedSprt = GetComponent<UISprite>());
		}
	}

	private void Start()
	{
		// If either component is missing, only this script is removed; the GameObject stays.
		if (CachedSprt == null || CachedBtn == null)
		{
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			normalSpriteName = CachedSprt.spriteName;
		}
	}

	private void Update()
	{
		// Writes the sprite only when the button state changes. lastState starts at the enum's
		// default value, so no write happens until the state first differs from it.
		if (lastState != CachedBtn.state)
		{
			CachedSprt.spriteName = ((CachedBtn.state == UIButtonColor.State.Pressed) ? clickSpriteName : normalSpriteName);
			lastState = CachedBtn.state;
		}
	}
}
