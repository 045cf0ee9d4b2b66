// Stand-in for NGUI (UIPanel): groups widgets, holds alpha, depth and the clip region, draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	/// <summary>
	/// Called whenever clipOffset changes (scrolling).
	/// </summary>
	public OnClippingMoved onClipMove;

	public List<UIWidget> widgets = new List<UIWidget>();

	[SerializeField]
	private float mAlpha = 1f;
	[SerializeField]
	private int mDepth = 0;
	[SerializeField]
	private Vector2 mClipOffset = new Vector2(0f, 0f);
	[SerializeField]
	private Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Own alpha times the alpha of the panel above.
	/// </summary>
	public float finalAlpha
	{
		get
		{
			Transform parent = cachedTransform.parent;
			UIPanel above = parent != null ? Find(parent) : null;
			return above != null ? mAlpha * above.finalAlpha : mAlpha;
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x == value.x && mClipOffset.y == value.y)
			{
				return;
			}
			mClipOffset = value;
			if (onClipMove != null)
			{
				onClipMove(this);
			}
		}
	}

	/// <summary>
	/// Clip rectangle in the panel's space: centre (x, y) and size (z, w). A zero size means the
	/// screen.
	/// </summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>
	/// The clip rectangle moved by clipOffset; a panel without a set size covers the screen.
	/// </summary>
	public Vector4 finalClipRegion
	{
		get
		{
			float w = mClipRange.z;
			float h = mClipRange.w;
			if (w <= 0f || h <= 0f)
			{
				w = Screen.width > 0 ? Screen.width : 1280f;
				h = Screen.height > 0 ? Screen.height : 720f;
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, w, h);
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f;
			float y0 = cr.y - cr.w * 0.5f;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			Transform t = cachedTransform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	public void AddWidget(UIWidget w)
	{
		if (w != null && !widgets.Contains(w))
		{
			widgets.Add(w);
		}
	}

	/// <summary>
	/// How far content spanning min..max must move to lie inside the clip rectangle (content
	/// larger than the rectangle is kept covering it).
	/// </summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 areaMin = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
		Vector2 areaMax = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		Vector2 offset = NGUIMath.ConstrainRect(min, max, areaMin, areaMax);
		return new Vector3(offset.x, offset.y, 0f);
	}

	/// <summary>
	/// The nearest panel on `t` or above it.
	/// </summary>
	public static UIPanel Find(Transform t)
	{
		while (t != null)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null)
			{
				return p;
			}
			t = t.parent;
		}
		return null;
	}
}
