// Stand-in for NGUI (UIAnchor): keeps its transform on a side of a container widget (or panel).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	/// <summary>
	/// The widget or panel to anchor to; none leaves the transform where it is.
	/// </summary>
	public GameObject container;
	public Side side = Side.Center;
	/// <summary>
	/// Extra offset as a share of the container's size.
	/// </summary>
	public Vector2 relativeOffset = Vector2.zero;
	/// <summary>
	/// Extra offset in the parent's units.
	/// </summary>
	public Vector2 pixelOffset = Vector2.zero;

	/// <summary>
	/// Puts the transform on the chosen side of the container now (also runs every frame).
	/// </summary>
	public void Update()
	{
		if (container == null)
		{
			return;
		}
		UIRect rect = container.GetComponent<UIRect>();
		if (rect == null)
		{
			return;
		}
		Transform t = transform;
		Transform parent = t.parent;
		Vector3[] corners = rect.worldCorners;
		for (int i = 0; i < 4; ++i)
		{
			if (parent != null)
			{
				corners[i] = parent.InverseTransformPoint(corners[i]);
			}
		}
		float x0 = corners[0].x;
		float y0 = corners[0].y;
		float x1 = corners[2].x;
		float y1 = corners[2].y;
		float fx = 0.5f;
		float fy = 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft)
		{
			fx = 0f;
		}
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight)
		{
			fx = 1f;
		}
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight)
		{
			fy = 0f;
		}
		else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight)
		{
			fy = 1f;
		}
		Vector3 pos = t.localPosition;
		pos.x = x0 + (x1 - x0) * (fx + relativeOffset.x) + pixelOffset.x;
		pos.y = y0 + (y1 - y0) * (fy + relativeOffset.y) + pixelOffset.y;
		t.localPosition = pos;
	}
}
