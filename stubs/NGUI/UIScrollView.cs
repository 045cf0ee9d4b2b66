// Stand-in for NGUI (UIScrollView): scrolls a clipped panel's content by moving the panel transform and its clip offset the other way.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public Movement movement = Movement.Horizontal;
	/// <summary>
	/// Which point of the content sits at the matching point of the clip area after ResetPosition.
	/// </summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	/// <summary>
	/// Whether content released out of the clip area springs back (else it jumps back).
	/// </summary>
	public bool restrictWithinPanel = true;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected bool mPressed = false;
	protected Bounds mBounds;
	protected bool mCalculatedBounds = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	/// <summary>
	/// Bounds of the content widgets in the scroll view's space, measured once until InvalidateBounds.
	/// </summary>
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mTrans = transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans, false, true);
			}
			return mBounds;
		}
	}

	public void InvalidateBounds()
	{
		mCalculatedBounds = false;
	}

	/// <summary>
	/// Moves the content back inside the clip area if it has left it: at once when instant, else
	/// with a spring. Returns whether it had to move.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		if (panel == null)
		{
			return false;
		}
		Bounds b = bounds;
		Vector3 constraint = mPanel.CalculateConstrainOffset(new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.max.y));
		if (!canMoveHorizontally)
		{
			constraint.x = 0f;
		}
		if (!canMoveVertically)
		{
			constraint.y = 0f;
		}
		if (constraint.sqrMagnitude > 0.1f)
		{
			if (!instant && restrictWithinPanel)
			{
				SpringPanel.Begin(mPanel.gameObject, mPanel.cachedTransform.localPosition + constraint, 13f).strength = 8f;
			}
			else
			{
				MoveRelative(constraint);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Scrolls so that the clip area shows the content at (x, y): (0, 0) is its top-left end,
	/// (1, 1) its bottom-right end. With updateScrollbars only the clip offset is set (the
	/// transform is left where it is).
	/// </summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null)
		{
			return;
		}
		if (mTrans == null)
		{
			mTrans = transform;
		}
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y)
		{
			return;
		}
		Vector4 clip = mPanel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;
		if (b.min.x + hx > b.max.x - hx)
		{
			left = (b.min.x + b.max.x) * 0.5f;
			right = left;
		}
		if (b.min.y + hy > b.max.y - hy)
		{
			bottom = (b.min.y + b.max.y) * 0.5f;
			top = bottom;
		}
		float ox = left + (right - left) * x;
		float oy = top + (bottom - top) * y;

		if (!updateScrollbars)
		{
			Vector3 pos = mTrans.localPosition;
			if (canMoveHorizontally)
			{
				pos.x += clip.x - ox;
			}
			if (canMoveVertically)
			{
				pos.y += clip.y - oy;
			}
			mTrans.localPosition = pos;
		}
		if (canMoveHorizontally)
		{
			clip.x = ox;
		}
		if (canMoveVertically)
		{
			clip.y = oy;
		}
		Vector4 cr = mPanel.baseClipRegion;
		mPanel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	/// <summary>
	/// Scrolls to the content's start as set by contentPivot.
	/// </summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	/// <summary>
	/// Moves the content by `relative` (the panel transform moves, the clip offset the other way).
	/// </summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		if (mTrans == null)
		{
			mTrans = transform;
		}
		mTrans.localPosition = mTrans.localPosition + relative;
		if (panel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			mPanel.clipOffset = co;
		}
	}

	/// <summary>
	/// Drag start and end (from UIDragScrollView); on release the content is kept within the clip area.
	/// </summary>
	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed)
		{
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null)
			{
				sp.enabled = false;
			}
		}
		else
		{
			RestrictWithinBounds(false);
		}
	}

	/// <summary>
	/// Moves the content by a drag delta along the allowed directions.
	/// </summary>
	public void Drag(Vector2 delta)
	{
		Vector3 move = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		if (move.sqrMagnitude > 0f)
		{
			MoveRelative(move);
		}
	}
}
