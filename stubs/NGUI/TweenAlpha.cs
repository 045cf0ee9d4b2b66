// Stand-in for NGUI (TweenAlpha): tweens the alpha of the object's UIRect (or its renderer's material colour).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private bool mCached = false;
	private UIRect mRect;
	private Material mMat;
	private float mAlpha = 1f;

	private void Cache()
	{
		mCached = true;
		mRect = GetComponent<UIRect>();
		if (mRect == null)
		{
			mRect = GetComponentInChildren<UIRect>();
		}
		if (mRect == null)
		{
			Renderer ren = GetComponent<Renderer>();
			if (ren != null)
			{
				mMat = ren.material;
			}
		}
	}

	/// <summary>
	/// The alpha of the UIRect, else of the renderer's material, else a value kept here.
	/// </summary>
	public float value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}
			if (mRect != null)
			{
				return mRect.alpha;
			}
			if (mMat != null)
			{
				return mMat.color.a;
			}
			return mAlpha;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			if (mRect != null)
			{
				mRect.alpha = value;
			}
			else if (mMat != null)
			{
				Color c = mMat.color;
				c.a = value;
				mMat.color = c;
			}
			else
			{
				mAlpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	/// <summary>
	/// Tweens the alpha of `go` from its current value to `alpha`; a zero duration sets it now.
	/// </summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
