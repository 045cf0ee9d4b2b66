// Stand-in for NGUI (TweenTransform): tweens position, rotation and scale from one transform (or the start pose) to another.
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	private bool mHasStart = false;
	private Vector3 mPos;
	private Quaternion mRot;
	private Vector3 mScale;

	private void CaptureStart()
	{
		mPos = transform.position;
		mRot = transform.rotation;
		mScale = transform.localScale;
		mHasStart = true;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null)
		{
			return;
		}
		Transform t = transform;
		if (from != null)
		{
			t.position = from.position * (1f - factor) + to.position * factor;
			t.localScale = from.localScale * (1f - factor) + to.localScale * factor;
			t.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
		}
		else
		{
			if (!mHasStart)
			{
				CaptureStart();
			}
			t.position = mPos * (1f - factor) + to.position * factor;
			t.localScale = mScale * (1f - factor) + to.localScale * factor;
			t.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
		}
	}

	/// <summary>
	/// Tweens `go` from where it is now to `to`.
	/// </summary>
	public static TweenTransform Begin(GameObject go, float duration, Transform to)
	{
		return Begin(go, duration, null, to);
	}

	/// <summary>
	/// Tweens `go` from `from` (where it is now when null) to `to`; a zero duration moves it now.
	/// </summary>
	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform comp = UITweener.Begin<TweenTransform>(go, duration);
		comp.from = from;
		comp.to = to;
		if (from == null)
		{
			comp.CaptureStart();
		}
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
