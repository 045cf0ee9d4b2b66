/*
 * An NGUI UIScrollView whose content bounds are computed only when explicitly requested. The
 * bounds getter measures children once after NeedRecalculateBounds and then returns the stored
 * bounds even after invalidation. Reinit can run at once or be deferred to the next Update through
 * NeedReinit; it invalidates and re-measures the bounds, resets the scroll to the content pivot
 * and restricts the content within bounds.
 */
using UnityEngine;

public class ManualBoundsScrollView : UIScrollView
{
    /// <summary>
    /// When true, the stored bounds are returned without measuring. NeedRecalculateBounds clears
    /// it.
    /// </summary>
    private bool forceCalculateBounds = false;
    private Transform cachedTransform;
    private bool needReinit = false;

    private void Update()
    {
        // A deferred request runs once, on the next Update after NeedReinit is set.
        if(needReinit)
        {
            needReinit = false;
            Reinit();
        }
    }

    public Transform CachedTransform
    {
        get{
            return cachedTransform ?? (cachedTransform = transform);
        }
    }

    public override Bounds bounds
    {
        get
        {
            // Invalidation alone only resets mCalculatedBounds. A new measurement also needs
            // forceCalculateBounds to be false, so moving children does not change the bounds
            // until NeedRecalculateBounds is called.
            if(!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                if(!forceCalculateBounds)
                {
                    mTrans = transform;
                    mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, true);
                    // The bounds are frozen until the next NeedRecalculateBounds call.
                    forceCalculateBounds = true;
                }
            }
            return mBounds;
        }
    }

    public bool NeedReinit
    {
        set { needReinit = value; }
    }

    /// <summary>
    /// The order matters: bounds are invalidated and unfrozen before the position reset and
    /// restriction read them.
    /// </summary>
    public void Reinit()
    {
        InvalidateBounds();
        NeedRecalculateBounds();
        ForceResetPosition();
        RestrictWithinBounds(true);
    }

    public void ForceResetPosition()
    {
        // Marks the bounds stale, then sets the drag amount to the pivot, once without and once
        // with scrollbar updates.
        mCalculatedBounds = false;
        Vector2 pivotOffset = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pivotOffset.x, 1f - pivotOffset.y, false);
        SetDragAmount(pivotOffset.x, 1f - pivotOffset.y, true);
    }

    public void UpdateScrolParams()
    {
        mCalculatedBounds = false;
        // Besides marking the bounds stale, this sets NGUI's pressed flag on the view.
        mPressed = true;
    }

    public void NeedRecalculateBounds()
    {
        // This only allows the next bounds read to measure again. It does not invalidate the
        // bounds by itself.
        forceCalculateBounds = false;
    }
}
