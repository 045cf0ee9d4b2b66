// Stand-in for NGUI (UIWidget): a rectangle with size, pivot, depth and colour; holds state, draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;
	[SerializeField]
	protected int mDepth = 0;

	public AspectRatioSource mKeepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	private UIPanel mPanel;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			mColor = c;
		}
	}

	/// <summary>
	/// Own alpha times the alpha of the panel above.
	/// </summary>
	public float finalAlpha
	{
		get
		{
			UIPanel p = panel;
			return p != null ? mColor.a * p.finalAlpha : mColor.a;
		}
	}

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = UIPanel.Find(cachedTransform);
			}
			return mPanel;
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value)
			{
				return;
			}
			// The rectangle stays where it is; the transform moves to the new pivot point.
			Vector3[] before = localCornersInParent();
			mPivot = value;
			Vector3[] after = localCornersInParent();
			Vector3 pos = cachedTransform.localPosition;
			pos.x += before[0].x - after[0].x;
			pos.y += before[0].y - after[0].y;
			cachedTransform.localPosition = pos;
		}
	}

	public Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = Mathf.Max(0, value);
			if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth)
			{
				mHeight = Mathf.RoundToInt(mWidth / (aspectRatio > 0f ? aspectRatio : 1f));
			}
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Mathf.Max(0, value);
			if (mKeepAspectRatio == AspectRatioSource.BasedOnHeight)
			{
				mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
			}
		}
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspectRatio; }
		set
		{
			mKeepAspectRatio = value;
			if (value != AspectRatioSource.Free && mHeight > 0)
			{
				aspectRatio = (float)mWidth / mHeight;
			}
		}
	}

	/// <summary>
	/// Enabled, active in the hierarchy and not fully transparent.
	/// </summary>
	public bool isVisible
	{
		get { return enabled && NGUITools.GetActive(gameObject) && finalAlpha > 0.001f; }
	}

	/// <summary>
	/// Corners relative to the widget's own transform: bottom-left, top-left, top-right, bottom-right.
	/// </summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i)
			{
				corners[i] = t.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	private Vector3[] localCornersInParent()
	{
		Vector3[] corners = localCorners;
		Vector3 pos = cachedTransform.localPosition;
		Vector3 scale = cachedTransform.localScale;
		for (int i = 0; i < 4; ++i)
		{
			corners[i] = new Vector3(pos.x + corners[i].x * scale.x, pos.y + corners[i].y * scale.y, pos.z);
		}
		return corners;
	}

	/// <summary>
	/// Rounds the position to whole units and the scale to plus or minus one.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		cachedTransform.localPosition = pos;
		Vector3 ls = cachedTransform.localScale;
		cachedTransform.localScale = new Vector3(ls.x < 0f ? -1f : 1f, ls.y < 0f ? -1f : 1f, 1f);
	}

	/// <summary>
	/// Called each frame by the engine, and by callers that want the widget refreshed now: keeps
	/// anchored edges on their targets.
	/// </summary>
	public void Update()
	{
		if (isAnchored)
		{
			OnAnchor();
		}
		OnUpdate();
	}

	protected virtual void OnUpdate()
	{
	}

	protected override void OnAnchor()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		Vector3 scale = t.localScale;
		float sx = scale.x != 0f ? scale.x : 1f;
		float sy = scale.y != 0f ? scale.y : 1f;
		Vector2 po = pivotOffset;
		float left = pos.x - po.x * mWidth * sx;
		float bottom = pos.y - po.y * mHeight * sy;
		float right = left + mWidth * sx;
		float top = bottom + mHeight * sy;

		if (leftAnchor.target != null)
		{
			left = GetAnchorEdge(leftAnchor, t, true);
		}
		if (rightAnchor.target != null)
		{
			right = GetAnchorEdge(rightAnchor, t, true);
		}
		if (bottomAnchor.target != null)
		{
			bottom = GetAnchorEdge(bottomAnchor, t, false);
		}
		if (topAnchor.target != null)
		{
			top = GetAnchorEdge(topAnchor, t, false);
		}

		// An edge anchored alone moves the widget and keeps its size.
		if (leftAnchor.target != null && rightAnchor.target == null)
		{
			right = left + mWidth * sx;
		}
		else if (rightAnchor.target != null && leftAnchor.target == null)
		{
			left = right - mWidth * sx;
		}
		if (bottomAnchor.target != null && topAnchor.target == null)
		{
			top = bottom + mHeight * sy;
		}
		else if (topAnchor.target != null && bottomAnchor.target == null)
		{
			bottom = top - mHeight * sy;
		}

		mWidth = Mathf.Max(0, Mathf.RoundToInt((right - left) / sx));
		mHeight = Mathf.Max(0, Mathf.RoundToInt((top - bottom) / sy));
		pos.x = left + po.x * mWidth * sx;
		pos.y = bottom + po.y * mHeight * sy;
		t.localPosition = pos;
	}
}
