// Stand-in for NGUI (NGUIMath): pivot offsets, widget bounds and rectangle constraints, computed for real.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// (0,0) for bottom-left, (0.5,0.5) for centre, (1,1) for top-right.
	/// </summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		float x = 0.5f;
		float y = 0.5f;
		if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.BottomLeft)
		{
			x = 0f;
		}
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
		{
			x = 1f;
		}
		if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
		{
			y = 1f;
		}
		else if (pv == UIWidget.Pivot.BottomLeft || pv == UIWidget.Pivot.Bottom || pv == UIWidget.Pivot.BottomRight)
		{
			y = 0f;
		}
		return new Vector2(x, y);
	}

	/// <summary>
	/// Bounds of the widgets under `trans` (itself included) in its own space.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false, true);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive, true);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false, true);
	}

	/// <summary>
	/// Bounds of the widgets on `content` (and its children when considerChildren) in the space of
	/// `relativeTo`. No widget gives empty bounds at the origin.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		if (content == null || relativeTo == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		bool found = false;
		Collect(relativeTo, content, considerInactive, considerChildren, true, ref min, ref max, ref found);
		return MakeBounds(min, max, found);
	}

	/// <summary>
	/// Bounds of the widgets under `trans` (itself included) in world space.
	/// </summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		bool found = false;
		Collect(null, trans, false, true, true, ref min, ref max, ref found);
		return MakeBounds(min, max, found);
	}

	private static Bounds MakeBounds(Vector3 min, Vector3 max, bool found)
	{
		if (!found)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3 center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f);
		Vector3 size = new Vector3(max.x - min.x, max.y - min.y, max.z - min.z);
		return new Bounds(center, size);
	}

	private static void Collect(Transform relativeTo, Transform t, bool considerInactive, bool considerChildren, bool isRoot, ref Vector3 min, ref Vector3 max, ref bool found)
	{
		if (!considerInactive && !t.gameObject.activeSelf)
		{
			return;
		}
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null && (considerInactive || w.enabled))
		{
			Vector3[] corners = w.worldCorners;
			for (int i = 0; i < 4; ++i)
			{
				Vector3 v = relativeTo != null ? relativeTo.InverseTransformPoint(corners[i]) : corners[i];
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			found = true;
		}
		if (!considerChildren)
		{
			return;
		}
		for (int i = 0; i < t.childCount; ++i)
		{
			Collect(relativeTo, t.GetChild(i), considerInactive, considerChildren, false, ref min, ref max, ref found);
		}
	}

	/// <summary>
	/// The offset that moves the rectangle minRect..maxRect inside minArea..maxArea; a rectangle
	/// larger than the area is moved so that it covers the area instead.
	/// </summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		float ox = 0f;
		float oy = 0f;
		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;
		if (contentX > areaX)
		{
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}
		if (contentY > areaY)
		{
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}
		if (minRect.x < minArea.x)
		{
			ox += minArea.x - minRect.x;
		}
		if (maxRect.x > maxArea.x)
		{
			ox -= maxRect.x - maxArea.x;
		}
		if (minRect.y < minArea.y)
		{
			oy += minArea.y - minRect.y;
		}
		if (maxRect.y > maxArea.y)
		{
			oy -= maxRect.y - maxArea.y;
		}
		return new Vector2(ox, oy);
	}

	/// <summary>
	/// Frame-rate independent approach: the share of the remaining distance covered in deltaTime.
	/// </summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		return 1f - (float)System.Math.Exp(-strength * deltaTime);
	}
}
