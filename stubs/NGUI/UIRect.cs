// Stand-in for NGUI (UIRect): base of widgets and panels; holds alpha, anchors and cached transform, draws nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// One edge of an anchored rectangle: the edge sits at `relative` (0 = target's left/bottom,
	/// 1 = right/top) of the target plus `absolute` units.
	/// </summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	private Transform mTrans;
	private GameObject mGo;

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	public GameObject cachedGameObject
	{
		get
		{
			if (mGo == null)
			{
				mGo = gameObject;
			}
			return mGo;
		}
	}

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	public abstract float alpha { get; set; }

	/// <summary>
	/// Corners in world space: bottom-left, top-left, top-right, bottom-right.
	/// </summary>
	public abstract Vector3[] worldCorners { get; }

	/// <summary>
	/// Moves the anchored edges to their targets now.
	/// </summary>
	public void ResetAndUpdateAnchors()
	{
		if (isAnchored)
		{
			OnAnchor();
		}
	}

	protected virtual void OnAnchor()
	{
	}

	/// <summary>
	/// The anchor's edge in the parent's space of `relativeTo` (x for horizontal edges, y for
	/// vertical ones).
	/// </summary>
	protected static float GetAnchorEdge(AnchorPoint ap, Transform relativeTo, bool horizontal)
	{
		Vector3[] corners;
		UIRect rect = ap.target.GetComponent<UIRect>();
		if (rect != null)
		{
			corners = rect.worldCorners;
		}
		else
		{
			Vector3 p = ap.target.position;
			corners = new Vector3[] { p, p, p, p };
		}
		Transform parent = relativeTo.parent;
		for (int i = 0; i < 4; ++i)
		{
			if (parent != null)
			{
				corners[i] = parent.InverseTransformPoint(corners[i]);
			}
		}
		float from = horizontal ? corners[0].x : corners[0].y;
		float to = horizontal ? corners[2].x : corners[2].y;
		return from + (to - from) * ap.relative + ap.absolute;
	}
}
